/*
 * Tilts an object (typically the camera) with the mouse. On each physics tick it turns horizontal
 * and vertical mouse motion into yaw and pitch around a rest pose of yaw 30 and pitch 0, clamped
 * to the inspector limits. When the mouse is still, or the player is dead or in the outro, both
 * angles ease back to that rest pose. Start must first find the ScoreKeeper by tag, because
 * FixedUpdate reads the sensitivity, inversion and pause state from it on every tick.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour {

	public float sensitivityX;
	public float sensitivityY;
	public float sensitivityZ;
	public float minimumX;
	public float maximumX;
	public float minimumY;
	public float maximumY;
	public float camSpeed;
	/// <summary>
	/// Yaw starts at 30, the rest value every easing branch returns to; pitch (rotationY) rests at
	/// 0.
	/// </summary>
	public float rotationX = 30F;
	public float rotationY;
	public float rotationZ;
	float tickScale;
	public CharacterMovement mPlayer;


	public GameObject shipBody;
	public Shooting targetSystem;
	public ScoreKeeper score;
	float affectedSensitivity;
	bool invert;


	void Start ()
	{
		// Stops physics from turning the body, so only this script sets its rotation.
		if (rigidbody)
			rigidbody.freezeRotation = true;
		
		// Sets the global physics step, so Time.deltaTime in FixedUpdate is 0.02 and tickScale
		// works out to 1.
		Time.fixedDeltaTime = 0.02f;
		
		GameObject scoreGO = GameObject.FindWithTag("SCORE" );
		
		if (scoreGO != null)
		{
			score = scoreGO.GetComponent<ScoreKeeper>();
		}
		
		if (scoreGO == null)
		{
			Debug.Log ("Cannot find 'Player' script");
		}
	}

	void Update () {

	}
	

	void FixedUpdate() 
	{

				
		// The 0.1 offset means a saved sensitivity of 0 still gives a multiplier of 0.1.
		affectedSensitivity = score.SaveObject.sensitivity + 0.1f;
		invert = score.SaveObject.inverted;
	


		// While paused, nothing below runs and the view holds its angles.
		if (!score.paused)
		{
			// A faster ship gives slower easing: a speed of 25 gives 53 - 15 = 38, so centreStep =
			// 38 * 0.02 = 0.76 and the live easing moves 0.253 degrees per tick.
			camSpeed = 53 - (mPlayer.speed / 5)*3;

			tickScale = Time.deltaTime * 50;

			float centreStep = camSpeed * Time.deltaTime ;


			//Move the Camera with the mouse if the ship is alive

			if (mPlayer.dead == false && mPlayer.outro == false)
			{

			//If player is moving the mouse right
				if (Input.GetAxis ("Mouse X") > 0.02f)
				{
					float totalSensitivityX;
					
					// The 1.2 boost applies when the motion heads back toward the rest yaw of 30.
					// With sensitivityX 2 and affectedSensitivity 1.1 the factor is 4.4, or 5.28
					// toward the centre; the left and pitch branches use the same rule.
					if (rotationX < 30)
					{
						totalSensitivityX = sensitivityX * affectedSensitivity * 2 * 1.2f;
					}
					else
					{
						totalSensitivityX = sensitivityX * affectedSensitivity * 2;
					}

					// Starts from the transform's yaw, which the previous tick wrote from
					// rotationX, adds the scaled mouse delta and then clamps it.
					rotationX = transform.localEulerAngles.y + Input.GetAxis ("Mouse X") * totalSensitivityX * tickScale;
					rotationX = Mathf.Clamp (rotationX, minimumX, maximumX);
				}
	
			//If player is moving the mouse left
				else if (Input.GetAxis ("Mouse X") < -0.02f)
				{
					float totalSensitivityX;
	
					if (rotationX > 30)
					{
						totalSensitivityX = sensitivityX * affectedSensitivity * 2 * 1.2f;
					}
					else
					{
						totalSensitivityX = sensitivityX * affectedSensitivity * 2;
					}

					rotationX = transform.localEulerAngles.y + Input.GetAxis ("Mouse X") * totalSensitivityX * tickScale;
					rotationX = Mathf.Clamp (rotationX, minimumX, maximumX);
				}
	
			//Player not moving the Mouse
				else
				{
		
					// Easing stops 0.2 short of 30 and then snaps to it, so a step of
					// centreStep/3 cannot keep overshooting past the centre.
					if (rotationX > 30.2f) {
						rotationX -= centreStep / 3;
					} 
					else if (rotationX < 29.8f) {
						rotationX += centreStep / 3;
					} 
					else 
					{
						rotationX = 30;
					}
				}



				//If player is moving the mouse up
				if (invert==true)
				{
					// Inputs within ±0.02 count as no movement and fall through to easing.
					if (Input.GetAxis ("Mouse Yi") > 0.02f)
					{
						float totalSensitivityY;
						
						if (rotationY < 0)
						{
							totalSensitivityY = sensitivityY * affectedSensitivity * 2 * 1.2f;
						}
						else
						{
							totalSensitivityY = sensitivityY * affectedSensitivity * 2;
						}
						
						// Pitch accumulates in rotationY itself instead of being read back from
						// the transform.
						rotationY += Input.GetAxis ("Mouse Yi") * totalSensitivityY * tickScale;
						rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
					}
					
					//If player is moving the mouse down
					else if (Input.GetAxis ("Mouse Yi") < -0.02f)
					{
						float totalSensitivityY;
						
						if (rotationY > 0)
						{
							totalSensitivityY = sensitivityY * affectedSensitivity * 2 * 1.2f;
						}
						else
						{
							totalSensitivityY = sensitivityY * affectedSensitivity * 2;
						}
						
						rotationY += Input.GetAxis ("Mouse Yi") * totalSensitivityY * tickScale;
						rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
					}
					
					//Player not moving the mouse
					else
					{
						if (rotationY > 0.2f) {
							rotationY -= centreStep / 3;
						} 
						else if (rotationY < -0.2f) {
							rotationY += centreStep / 3;
						} 
						else 
						{
							rotationY = 0;
						}
					}
				}

				else
				{
					if (Input.GetAxis ("Mouse Y") > 0.02f)
					{
						float totalSensitivityY;
						
						if (rotationY < 0)
						{
							totalSensitivityY = sensitivityY * affectedSensitivity * 2 * 1.2f;
						}
						else
						{
							totalSensitivityY = sensitivityY * affectedSensitivity * 2;
						}
						
						rotationY += Input.GetAxis ("Mouse Y") * totalSensitivityY * tickScale;
						rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
					}
					
					//If player is moving the mouse down
					else if (Input.GetAxis ("Mouse Y") < -0.02f)
					{
						float totalSensitivityY;
						
						if (rotationY > 0)
						{
							totalSensitivityY = sensitivityY * affectedSensitivity * 2 * 1.2f;
						}
						else
						{
							totalSensitivityY = sensitivityY * affectedSensitivity * 2;
						}
						
						rotationY += Input.GetAxis ("Mouse Y") * totalSensitivityY * tickScale;
						rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
					}
					
					//Player not moving the mouse
					else
					{
						if (rotationY > 0.2f) {
							rotationY -= centreStep / 3;
						} 
						else if (rotationY < -0.2f) {
							rotationY += centreStep / 3;
						} 
						else 
						{
							rotationY = 0;
						}
					}
				}

				// Pitch is negated, so a positive rotationY tilts the view upward about the X
				// axis.
				transform.localEulerAngles = new Vector3 (-rotationY, rotationX, rotationZ);
			}

			//Ship is dead / exploding
			else
			{
				//shift back to normal view
				if (rotationX > 30.1f) {
					rotationX -= centreStep / 4;
				} 
				else if (rotationX < 29.9f) {
					rotationX += centreStep / 4;
				} 
				else 
				{
					rotationX = 30;
				}
				
				if (rotationY > 0.1f) {
					rotationY -= centreStep / 4;
				} 
				else if (rotationY < -0.1f) {
					rotationY += centreStep / 4;
				} 
				else 
				{
					rotationY = 0;
				}

				// Written back on every tick, so the easing shows even while the player is dead.
				transform.localEulerAngles = new Vector3 (-rotationY, rotationX, rotationZ);
			}
		}
	}
}
