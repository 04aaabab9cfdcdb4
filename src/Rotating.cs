/*
 * While the game is unpaused, sets the rigidbody's z spin to torqueValue × deltaTime × 50 each
 * frame, so the rate follows frame time. Pausing zeroes the spin.
 */
using UnityEngine;

public class Rotating : MonoBehaviour {

	float tickScale = 0;
	public float torqueValue;
	public ScoreKeeper score;


	void Start () {
		
		
		GameObject scoreGO = GameObject.FindWithTag("SCORE");
		if(scoreGO!=null)
			score = scoreGO.GetComponent<ScoreKeeper>();
		if(scoreGO==null)
			Debug.Log("Cannot find 'Player' script");

	}
	
	void Update () {
	
		if(!score.paused)
		{

			tickScale=Time.deltaTime * 50;

			rigidbody.angularVelocity = new Vector3(0, 0, -tickScale*torqueValue);

		}
		else
		{
			rigidbody.angularVelocity = new Vector3(0, 0, 0);
		}

	}
}
