/*
 * A spinning pickup. When the player touches it, it spawns an effect, adds 10000 points and raises
 * the player's health by one. An outro pickup does not spin and also sets the player's outro flag.
 */
using UnityEngine;

public class Collectible : MonoBehaviour {

	public ScoreKeeper score;
	public bool outro;

	void Start () {
	
		GameObject scoreGO = GameObject.FindWithTag("SCORE");
		if(scoreGO!=null)
			score = scoreGO.GetComponent<ScoreKeeper>();
		if(scoreGO==null)
			Debug.Log("Cannot find 'Player' script");
	
	}
	
	void Update () {

		if(!outro)
		{
			rigidbody.AddTorque(new Vector3(0.2f,0.2f,-0.2f));
		}


	}

	public GameObject explosion;
	void OnTriggerEnter(Collider other)
	{
		if(other.tag=="Player")
		{
			// Unity destroys the object only after the current update, so the lines below still
			// run.
			Destroy(gameObject);
			Instantiate(explosion,transform.position,transform.rotation);
			score.ScorePoints+=10000;
			score.scoreChanged = true;
			other.gameObject.GetComponent<CharacterMovement>().health++;
			if(outro)
			{
				other.gameObject.GetComponent<CharacterMovement>().outro = true;
			}
		}

	}
}
