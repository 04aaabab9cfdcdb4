/*
 * In FixedUpdate, while the game is unpaused, tilts a ship model with the mouse. Vertical motion
 * pitches it within ±5°, and horizontal motion yaws it within ±5° and banks it within ±30°. With
 * no input each angle decays and snaps to 0 once within 0.00001. While the character is dead, in
 * its outro or dashing, input is ignored and all three angles only decay. The angles are kept in
 * fields and written to mObject's local Euler angles each step.
 */
using UnityEngine;

public class ShipSteering : MonoBehaviour
{

	float tickScale;
	public float steerSpeed;
	public GameObject mCamera;
	public CharacterMovement mCharacter;
	public GameObject mObject;
	float rotX, rotY, rotZ;
	public ScoreKeeper score;

	void Start ()
	{
		GameObject scoreGO = GameObject.FindWithTag("SCORE");
		if(scoreGO!=null)
			score = scoreGO.GetComponent<ScoreKeeper>();
		if(scoreGO==null)
			Debug.Log("Cannot find 'Player' script");
	}

	void Update ()
	{		
	}

	/// <summary>
	/// Time.deltaTime returns the fixed step inside FixedUpdate, so tickScale is 1 at a 0.02 s
	/// step.
	/// </summary>
	void FixedUpdate()
	{

		if(!score.paused)
		{
			// With steerSpeed 100 and a 0.02 s step, playerSpeed is 2, so pitch moves 2/2 × 1 = 1°
			// per step.
			float playerSpeed = steerSpeed * Time.deltaTime;
			tickScale = Time.deltaTime * 50;

			if(!mCharacter.dead && !mCharacter.outro && mCharacter.dashTime ==0)
			{
				if(Input.GetAxis("Mouse Y") > 0.01f)
				{
					// The limit is checked before the change, so one step can pass -5: from -4.5
					// it reaches -5.5, and the next step clamps it to -5.
					if(rotX>-5)
					{
						rotX-= playerSpeed/2 * tickScale;
					}
					else
					{
						rotX = -5;
					}
				}
				else if(Input.GetAxis("Mouse Y") < -0.01f)
				{
					if(rotX<5)
					{
						rotX += playerSpeed/2 * tickScale;
					}
					else
					{
						rotX = 5;
					}
				}
				else if(rotX>0.00001f || rotX<-0.00001f)
				{
					// The multiplier is 0.9 × tickScale, so at tickScale 1 the pitch shrinks
					// 10% per step.
					rotX *=0.9f * tickScale;		
				}
				else
				{
					rotX = 0;
				}
				
				if(Input.GetAxis("Mouse X") > 0.01f)
				{
					if(rotY<5 )
					{
						rotY += playerSpeed/4 * tickScale;
					}
					else
					{
						rotY = 5;
					}
					
					// Turning right first unwinds a left bank at half playerSpeed, then always
					// adds a quarter more. A bank therefore reverses at 3/4 of playerSpeed per
					// step, against 1/4 when deepening.
					if(rotZ>0)
					{
						rotZ -= playerSpeed/2 * tickScale;
					}
					
					if(rotZ>-30 )
					{
						rotZ-= playerSpeed/4 * tickScale;
					}
					else
					{
						rotZ = -30;
					}
				}
				else if(Input.GetAxis("Mouse X") < -0.01f)
				{	
					if(rotZ<0 )
					{
						rotZ += playerSpeed/2 * tickScale;
					}
					
					if(rotZ<30)
					{
						rotZ += playerSpeed/4 * tickScale;
					}
					else
					{
						rotZ = 30;
					}
					
					if(rotY>-5 )
					{
						rotY -= playerSpeed/4 * tickScale;
					}
					else
					{
						rotY = -5;
					}
				}
				else 
				{		
					if(rotY>0.00001f || rotY<-0.00001f )
					{
						// At tickScale 1, yaw shrinks 4% per step and bank shrinks 5%.
						rotY *= 0.96f * tickScale;		
					}
					else
					{
						rotY = 0;
					}
					
					if(rotZ == 360)
					{
						rotZ = 0;
					}
					
					if(rotZ>0.00001f || rotZ<-0.00001f )
					{
						rotZ*= 0.95f * tickScale;		
					}
					else
					{
						rotZ = 0;
					}
				}

				mObject.transform.localEulerAngles = new Vector3(rotX,rotY,rotZ);
			}
			else
			{
				// Without control, the same decay as the no-input case applies to all three
				// angles.
				if(rotX>0.00001f || rotX<-0.00001f )
				{
					rotX *=0.9f * tickScale;		
				}
				else
				{
					rotX = 0;
				}
				
				if(rotY>0.00001f || rotY<-0.00001f )
				{
					rotY *= 0.96f * tickScale;		
				}
				else
				{
					rotY = 0;
				}
				
				if(rotZ == 360)
				{
					rotZ = 0;
				}
				
				if(rotZ>0.00001f || rotZ<-0.00001f )
				{
					rotZ*= 0.95f * tickScale;		
				}
				else
				{
					rotZ = 0;
				}
				
				mObject.transform.localEulerAngles = new Vector3(rotX,rotY,rotZ);
			}
		}
	}

}
