/*
 * Fires rockets from spawnPoint toward whatever the screen-centre ray hits, or along the ray if
 * nothing is hit within 10000 units. Each shot adds 25 charge and 15 heat, and both drain at 65
 * per second. A shot needs heat at 0 and charge at most 100, so rapid fire builds charge faster
 * than it drains. The shot that brings charge to 100 sets 120 heat and overHeat. firing stays true
 * for a short burst that other components read.
 */
using UnityEngine;

public class Shooting : MonoBehaviour 
{
	public Transform rocketPrefab;
	public Transform spawnPoint;
	public CharacterMovement mPlayer;
	public Transform NewRocketPrefab;
	public GameObject CurrentTarget;
	public float RocketCoolDown;
	public GUIText MissileText;
	public GUIText MissileText2;
	public bool missilesFlying;

	private float weaponCharge;
	private float weaponHeat;

	public bool overHeat;
	public bool firing;
	public bool mShooting;
	float bulletCount = 0;

	public UISlider overheatBar;

	Vector3 dir;
	public ScoreKeeper score;
	
	void Start()
	{
		GameObject scoreGO = GameObject.FindWithTag("SCORE");
		if(scoreGO!=null)
			score = scoreGO.GetComponent<ScoreKeeper>();
		if(scoreGO==null)
			Debug.Log("Cannot find 'Player' script");
	}
		
	void Update ()
	{ 
		
		if(!score.paused)
		{
			if(weaponCharge>0)
			{
				weaponCharge -= Time.deltaTime * 65;
			}
			else
			{
				weaponCharge = 0;
			}
			
			if(weaponHeat>0)
			{
				weaponHeat -= Time.deltaTime * 65;
			}
			else
			{
				weaponHeat = 0;
				overHeat = false;
				
			}
			
			
			
			if(overHeat)
			{
				overheatBar.sliderValue = 0;
			}
			else
			{
				// The bar shows the charge left: 0 charge fills it, and 40 charge gives 0.6.
				overheatBar.sliderValue = (100-weaponCharge)/100;
			}
			
			if(Input.GetButton("Fire1"))
			{
				mShooting = true;
			}
			else
			{
				mShooting = false;
			}
			
			
			Ray ray = Camera.main.ViewportPointToRay (new Vector3(0.5f,0.5f,0));
			
			RaycastHit hit;
			// The mask keeps every layer except PlayerMask, and adds layer 4 back in.
			int layerMask = ~(1 << LayerMask.NameToLayer("PlayerMask")) | (1 << 4);
				
			
			if (Physics.Raycast(ray,out hit, 10000, layerMask)) {
				
				// Requiring heat to be 0 spaces shots at least 15/65 ≈ 0.23 s apart.
				if(Input.GetButton("Fire1") && mPlayer.health > 0 && weaponCharge<=100 && weaponHeat==0 && !firing)
				{
					
					weaponCharge += 25;
					weaponHeat = 15;
					
					// Aiming from spawnPoint at the hit point makes the rocket meet the crosshair
					// target, not fly parallel to the camera ray.
					dir = (hit.point - spawnPoint.position).normalized;
					
					firing = true;
					
					
					if(weaponCharge>=100)
					{
						// 120 heat takes about 1.85 s to drain. Until then overHeat holds the bar
						// at 0 and blocks fire.
						weaponHeat = 120;
						overHeat = true;
					}
					
					
				}
				
			}
			else
			{
				
				if(Input.GetButton("Fire1") && mPlayer.health > 0 && weaponCharge<=100 && weaponHeat==0 && !firing && !mPlayer.outro)
				{
					
					weaponCharge += 25;
					weaponHeat = 15;
					
					dir = ray.direction;
					
					firing = true;
				

					if(weaponCharge>=100)
					{
						weaponHeat = 120;
						overHeat = true;
					}
					
					
				}
			
			}
			
			if(firing)
			{
				// bulletCount grows 50 per second and the burst ends at 3 (0.06 s). The count is
				// only 0 on the burst's first frame, so each burst spawns one rocket.
				if(bulletCount==0)
				{
				
					// Turns the prefab's forward axis onto dir.
					Quaternion rotation = Quaternion.FromToRotation(rocketPrefab.forward , dir);
				
					Instantiate(rocketPrefab,spawnPoint.position, rotation);
					
				}
				bulletCount += Time.deltaTime * 50;
				if(bulletCount>=3)
				{
					firing = false;
					bulletCount = 0;
				}
			}
		}
		
		
	} 
}
