/*
 * Eases the camera's local height and distance, the field of view and the damage object's depth
 * toward targets picked each frame from player state. Each uses Lerp with factor deltaTime × 5.
 * The default view sits 2.5 back at 110° with height taken from the look angle. Shooting pulls
 * back and narrows to 100°, and rolling moves in and narrows to 90°. easeOutTimer, in ticks of
 * 0.02 s, keeps a target for a while after an action. While isClipping the timer is zeroed and the
 * height target is fixed.
 */
using UnityEngine;

public class SpeedFeedback : MonoBehaviour 
{
	
	public CharacterMovement mPlayer;
	public Camera mPOV;
	private float povValue;
	public MouseLook mCamera;
	public Shooting mFight;
	public bool isClipping;
	float FinalCamDist= -2.5f;
	float FinalCamHeight=-2.5f;
	float FinalDamageDist=-0.9f;
	float tickScale;
	public float easeOutTimer;
	public bool isTop;
	public GameObject damageFeedBack;
		
	void Start () 
	{
		
	}

	void Update()
	{	
		tickScale = Time.deltaTime * 50;

		if(isClipping)
		{
			easeOutTimer = 0;
		}
		else
		{
			if(easeOutTimer>0)
			{
				easeOutTimer-=tickScale;	
			}
			else if(easeOutTimer<0)
			{
				easeOutTimer = 0;
			}
		}

		if(!isClipping && easeOutTimer == 0)
		{
			FinalCamDist= -2.5f;
			// Height follows the look angle: rotationY 30 gives 1.3, and shooting raises that to
			// 3.51.
			FinalCamHeight = mCamera.rotationY / 30 + 0.3f;
			povValue= 110;
			FinalDamageDist = -0.9f;

			if(mFight.mShooting)
			{
				FinalCamHeight *= 2.7f;
				FinalCamDist -= 1.5f;
				povValue = 100;
				easeOutTimer = 45;
			}

			// Roll is checked after shooting, so when both apply its FOV of 90 and timer of 10
			// win. Height and distance keep both adjustments.
			if(mPlayer.rollTimer > 0)
			{
				FinalCamHeight -= 0.2f;
				FinalCamDist += 0.2f;
				povValue = 90;
				easeOutTimer = 10;
			}

		}
		else
		{

			if(isClipping && easeOutTimer == 0)
			{
				if(isTop)
				{
					FinalCamHeight = -0.3f;
				}
				else
				{
					FinalCamHeight = 0;
				}
			}
			else
			{

				// While the timer runs, a roll or shot re-targets with shorter timers (2 or 20)
				// than the default branch's 10 or 45.
				if(mPlayer.rollTimer > 0)
				{
					FinalCamDist= -2.5f;
					FinalCamHeight = mCamera.rotationY / 30 + 0.3f;
					FinalCamDist += 0.2f;
					povValue = 90;
					easeOutTimer = 2;
				}
				else if(mFight.mShooting)
				{
					FinalCamDist= -2.5f;
					FinalCamHeight = mCamera.rotationY / 30 + 0.3f;
					FinalCamHeight *= 2.7f;
					FinalCamDist -= 1.5f;
					povValue = 100;
					easeOutTimer = 20;
				}
			}

		}

		// x is forced to 0. At 50 fps each Lerp closes a tenth of the remaining gap per frame.
		transform.localPosition = new Vector3(0,Mathf.Lerp(transform.localPosition.y,FinalCamHeight,Time.deltaTime * 5),Mathf.Lerp(transform.localPosition.z,FinalCamDist,Time.deltaTime * 5));
		
		damageFeedBack.transform.localPosition = new Vector3(0,0,Mathf.Lerp(damageFeedBack.transform.localPosition.z,FinalDamageDist,Time.deltaTime * 5));
		
		mPOV.fieldOfView = Mathf.Lerp(mPOV.fieldOfView,povValue,Time.deltaTime * 5);
	}
}
