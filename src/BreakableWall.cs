/*
 * Tracks player bullet hits on a wall. It awards points for each hit and for the wall's
 * destruction, and tints the wall redder as its health falls. OnTriggerEnter lowers Health, and
 * Update checks for destruction and recolours the wall every frame.
 */
using UnityEngine;

public class BreakableWall : MonoBehaviour {

	public int Health;
	int maxHealth;
	public ScoreKeeper score;

	public GameObject BreakPoints;
	public Transform explosion;

	void Start () 
	{
		GameObject scoreGO = GameObject.FindWithTag("SCORE");
		if(scoreGO!=null)
			score = scoreGO.GetComponent<ScoreKeeper>();
		if(scoreGO==null)
			Debug.Log("Cannot find 'Player' script");

		// Start keeps the inspector value of Health, so Update can count hits taken as maxHealth
		// minus Health.
		maxHealth = Health;

	}
	
	void Update () {

		if(Health <= 0)
		{

			score.ScorePoints+=1000;
			score.scoreChanged = true;

			explosion.transform.localScale = transform.localScale;
			Instantiate(explosion,transform.position,transform.rotation);

			Destroy(gameObject);


		}

		float hitsTaken = maxHealth - Health;
		// After 3 hits, hitsTaken is 3 and the colour is (1.1, 0.8, 0.8). Green and blue reach 0
		// after 15 hits.
		gameObject.renderer.material.color = new Color(1+hitsTaken/30, 1-hitsTaken/15, 1-hitsTaken/15);
	
	}

	void OnTriggerEnter(Collider other)
	{
		// Only trigger hits from bullets whose BulletMove.mPlayer is true count.
		if(other.tag == "Bullet" && other.gameObject.GetComponent<BulletMove>().mPlayer)
		{
			Health -= 1;

			score.ScorePoints+=200;
			score.scoreChanged = true;
		}
	}

}
