/*
 * Slides an object along its parent's x axis while the game is unpaused. It moves only when it
 * lies ahead of the player and a ray from it hits the player, and it stops after maxDist in total.
 * It is destroyed once it falls behind the player.
 */
using UnityEngine;

public class MovingObjects : MonoBehaviour 
{

	CharacterMovement gamePlayer;
	float step;
	public float speed;
	public float maxDist;
	float currentDist;
	public float rayDistance;
	public ScoreKeeper score;

	void Start () 
	{
		GameObject playerGO = GameObject.FindWithTag("Player");
		if(playerGO!=null)
			gamePlayer = playerGO.GetComponent<CharacterMovement>();
		if(playerGO==null)
			Debug.Log("Cannot find 'Player' script");
		
		GameObject scoreGO = GameObject.FindWithTag("SCORE");
		if(scoreGO!=null)
			score = scoreGO.GetComponent<ScoreKeeper>();
		if(scoreGO==null)
			Debug.Log("Cannot find 'Player' script");

	}
	
	void Update() 
	{

		if(!score.paused)
		{

			//Get the Dot of the Gameplayer and this object
			Vector3 forward = (transform.position - gamePlayer.transform.position).normalized;
			// This is the cosine between the player's facing and the direction from the player to
			// this object: positive in front, negative behind. At exactly 0 neither branch below
			// runs.
			float angCosine = Vector3.Dot(forward, gamePlayer.transform.forward);
			
			if(angCosine > 0 && currentDist< maxDist)
			{
				//Check if the player is within the cone with Raycasting
				Ray myRay;
				myRay = new Ray();
				myRay.origin = transform.position;
				myRay.direction = gamePlayer.transform.position-transform.position;
				
				RaycastHit hit;
				
				// The mask keeps every layer except EnvironmentMask, and adds layer 4 back in.
				int layerMask = ~(1 << LayerMask.NameToLayer("EnvironmentMask")) | (1 << 4);
				
				if (Physics.Raycast(myRay,out hit,rayDistance, layerMask))
				{
					//Check if its the player
					if(hit.collider.tag == "Player")
					{
						step = speed * Time.deltaTime;
						// currentDist adds up the distance moved. Once it reaches maxDist the
						// object stops moving, but it can still be destroyed when behind the
						// player.
						currentDist += step;
						// y and z are set to 0 on every move, so the object stays on its parent's
						// x axis.
						transform.localPosition = new Vector3(transform.localPosition.x + step, 0, 0);
						
					}
				}
			}
			else if (angCosine < 0)
			{
				Destroy(gameObject);
			}
		}
	}
}
