/*
 * Jitters the camera's local position. Damage shakes from hits or head-on collisions win over
 * small shooting shakes, and with neither active the position returns to zero. Each shake has a
 * timer that counts down at 50 ticks per second and is refreshed while its trigger flag is set.
 */
using UnityEngine;

public class ScreenShake : MonoBehaviour {

	public Shooting mGuns;
	public CharacterMovement mPlayer;

	bool dmgShake;
	float dmgMagnitude;
	float dmgShakeTimer;

	bool shootShake;
	float shootMagnitude;
	float shootShakeTimer;
	
	void Start () {
		
	}
	
	void Update () {
		
		
		// The timer is counted down before the triggers are checked, so a trigger set this frame
		// refreshes it.
		if(dmgShakeTimer > 0)
		{
			dmgShakeTimer -= Time.deltaTime * 50;
		}
		else
		{
			dmgShakeTimer = 0;
			dmgShake = false;
		}
		
		if(mPlayer.beingHit)
		{
			dmgShake = true;
			// 20 ticks is 0.4 s at magnitude 0.1.
			dmgShakeTimer = 20;
			dmgMagnitude = 0.1f;
		}
		if(mPlayer.headOn)
		{
			// Head-on is checked after beingHit, so when both are set it wins: 10 ticks (0.2 s) at
			// magnitude 0.5.
			dmgShake = true;
			dmgShakeTimer = 10;
			dmgMagnitude = 0.5f;
		}
		
		if(shootShakeTimer > 0)
		{
			shootShakeTimer -= Time.deltaTime * 50;
		}
		else
		{
			shootShakeTimer = 0;
			shootShake = false;
		}
		
		if(mGuns.firing)
		{
			shootShake = true;
			// 2 ticks, about 0.04 s, so the shake is renewed on each frame that firing stays true.
			shootShakeTimer = 2;
			shootMagnitude = 0.02f;
		}
		
		
		if(dmgShake)
		{
			transform.localPosition = new Vector3(Random.Range(-dmgMagnitude,dmgMagnitude),Random.Range(-dmgMagnitude,dmgMagnitude),Random.Range(-dmgMagnitude,dmgMagnitude));
		}
		else if(shootShake)
		{
			transform.localPosition = new Vector3(Random.Range(-shootMagnitude,shootMagnitude),Random.Range(-shootMagnitude,shootMagnitude),Random.Range(-shootMagnitude,shootMagnitude));
		}
		else if(!dmgShake && !shootShake)
		{
			transform.localPosition = new Vector3(0,0,0);
		}
		
	}
	
}
