/*
 * Removes a spawned effect once its timer runs out, and the timer only advances while the game is
 * unpaused. Ordinary effects last 600 ticks (12 s) and damaging ones 40 ticks (0.8 s). Collection
 * effects follow the player until they are removed.
 */
using UnityEngine;

public class ExplosionRemove : MonoBehaviour {

	float timer = 0;

	public bool DamagingParticles;
	public bool collection;

	public CharacterMovement mPlayer;
	
	public ScoreKeeper score;
	
	void Start () {
		
		GameObject playerGO = GameObject.FindWithTag("Player");
		if(playerGO!=null)
			mPlayer = playerGO.GetComponent<CharacterMovement>();
		
		GameObject scoreGO = GameObject.FindWithTag("SCORE");
		if(scoreGO!=null)
			score = scoreGO.GetComponent<ScoreKeeper>();
		if(scoreGO==null)
			Debug.Log("Cannot find 'Player' script");
	}
	
	void Update () {
		
		if(!score.paused)
		{
			// The timer is scaled by 50, so one unit is 0.02 s.
			timer+=Time.deltaTime * 50;

			if(!DamagingParticles)
			{
				if(collection)
				{
					transform.position = mPlayer.transform.position;
				}
				
				if(timer >= 600)
				{
					
					Destroy(gameObject);
					
				}
			}
			else
			{
				if(timer >= 40)
				{
					
					Destroy(gameObject);
					
				}
			}
		}
	}
}
