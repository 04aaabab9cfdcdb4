/*
 * Plays the ship's sounds by reading flags from the player's movement and shooting components each
 * frame. Event flags are cleared as they are read, so each event plays one clip. firing is left
 * untouched, and the dash sound is keyed to the rollTimer value. Each helper picks one clip with
 * Random.Range, whose integer upper bound is exclusive.
 */
using UnityEngine;

public class PlaneSounds : MonoBehaviour {

	public AudioSource LaserHit01;
	public AudioSource LaserHit02;
	
	public AudioSource ShrapnelHit01;
	public AudioSource ShrapnelHit02;
	public AudioSource ShrapnelHit03;

	public AudioSource LaserShoot01;
	public AudioSource LaserShoot02;
	public AudioSource LaserShoot03;
	public AudioSource LaserShoot04;
	public AudioSource LaserShoot05;
	public AudioSource LaserShoot06;

	public AudioSource Dash01;
	public AudioSource Dash02;
	public AudioSource Dash03;
	public AudioSource Dash04;

	public AudioSource HeadOn01;
	public AudioSource HeadOn02;
	
	public AudioSource DeathExplosion01;
	public AudioSource Crash;
	public AudioSource Engine;

	public AudioSource RocketHit01;
	public AudioSource RocketHit02;
	
	public CharacterMovement mPlayer;
	public Shooting mShooting;
	
	void Start () {
		
	}
	
	void Update () {

		// The cast truncates, so the dash sound fires on every frame whose rollTimer lies in [10,
		// 11), not just one.
		if((int)mPlayer.rollTimer == 10)
		{
			callDash();
		}

		// Shooting keeps firing true for a short burst, so a shot sound can start on each frame of
		// it.
		if(mShooting.firing) {
			callShooting();
		}
		if(mPlayer.headOn) {
			// Clearing the flag here means ScreenShake sees headOn only if it updates before this
			// component in the same frame.
			mPlayer.headOn = false;
			callHeadOn();
		}
		if(mPlayer.shredded) {
			mPlayer.shredded = false;
			callShrap();
		}
		if(mPlayer.bullet) {
			mPlayer.bullet = false;
			callHit();
		}
		if(mPlayer.crash){
			mPlayer.crash = false;
			Crash.Play();
		}
		if(mPlayer.rocketDMG) {
			mPlayer.rocketDMG = false;
			callExplode();
		}
		
	}
	
	void callDash() {
		// Random.Range(1,5) returns 1 to 4, one value per dash clip.
		int irands = Random.Range(1,5);
		if(irands == 1)
		{
			Dash01.Play();
		}
		else if(irands == 2)
		{
			Dash02.Play();
		}
		else if(irands == 3)
		{
			Dash03.Play();
		}
		else if(irands == 4)
		{
			Dash04.Play();
		}
	}
	
	void callShooting() {
		// Random.Range(1,7) returns 1 to 6, matching the six shooting clips.
		int irands = Random.Range(1,7);
		if (irands == 1)
		{
			LaserShoot01.Play();
		}
		else if (irands == 2)
		{
			LaserShoot02.Play();
		}
		else if (irands == 3)
		{
			LaserShoot03.Play();
		}
		else if (irands == 4)
		{
			LaserShoot04.Play();
		}
		else if (irands == 5)
		{
			LaserShoot05.Play();
		}
		else if (irands == 6)
		{
			LaserShoot06.Play();
		}
	}

	void callHeadOn() {
		// Random.Range(1,3) returns 1 or 2. The hit and explode helpers use the same range.
		int irands = Random.Range(1,3);
		if (irands == 1)
		{
			HeadOn01.Play();
		}
		else if (irands == 2)
		{
			HeadOn02.Play();
		}
	}

	void callShrap() {
		int irands = Random.Range(1,4);
		if (irands == 1)
		{
			ShrapnelHit01.Play();
		}
		else if (irands == 2)
		{
			ShrapnelHit02.Play();
		}
		else if (irands == 3)
		{
			ShrapnelHit03.Play();
		}
	}

	void callHit() {
		int irands = Random.Range(1,3);
		if (irands == 1)
		{
			LaserHit01.Play();
		}
		else if (irands == 2)
		{
			LaserHit02.Play();
		}
	}

	void callExplode() {
		int irands = Random.Range(1, 3);
		if(irands == 1)
		{
			RocketHit01.Play();
		}
		else if(irands == 2)
		{
			RocketHit02.Play();
		}

	}

}
