/*
 * Switches a particle system's emission off at the start of each Update. It turns back on only
 * when an enabled role flag matches player state: damage while beinghitTimer is nonzero, dying at
 * health 2 or less, dash while rolling, shooting while firing.
 */
using UnityEngine;

public class SpeedParticleShow : MonoBehaviour {
	public CharacterMovement mPlayer;
	public Shooting mShooting;
	
	public bool damage;
	public bool dying;
	public bool shooting;
	public bool dash;

	
	void Start () {
		
	}
	
	void Update () {
		particleSystem.enableEmission = false;
		
		if(damage && mPlayer.beinghitTimer != 0)
		{
			particleSystem.enableEmission = true;
		}
		
		if(dying && mPlayer.health <= 2)
		{
			particleSystem.enableEmission = true;
		}
		
		if(dash && mPlayer.rollTimer>0)
		{
			particleSystem.enableEmission = true;
			// Dash and shooting also call Play, so the system runs even if it had stopped.
			particleSystem.Play();
		}
		
		if(shooting && mShooting.firing)
		{
			particleSystem.enableEmission = true;
			particleSystem.Play();
		}
		
		
	}
}
