/*
 * Builds the game's whole scene in code before the first frame. Build clears the engine, then
 * makes each object through the helpers Make, Box, Hidden, Shot, Emitter, Enemy and Pickup, adds
 * the game's components and fills their public references to each other and to shared prefabs. The
 * returned Scene keeps those references so that the host can read the game's state between steps.
 * Engine.Step gathers scripts in the order of Engine.objects, so the order of creation here can
 * matter, as the camera rig's comment relies on. Calling Build again wipes the earlier scene and
 * input through Engine.Clear.
 */
using UnityEngine;

/// <summary>
/// The host's part, as the engine would load the scene: makes the game's objects with the real
/// scripts and wires their public fields as the inspector would. Prefabs are inactive objects that
/// Instantiate clones. Collider boxes are as large as the objects' scale; the level runs along z to
/// its end at z 4150.
/// </summary>
public class Scene
{
	/// <summary>
	/// These are the layer numbers LayerMask.NameToLayer gives for PlayerMask, EnvironmentMask and
	/// Ignore Raycast. Physics.Raycast's default mask, ~(1 &lt;&lt; 2), leaves out layer 2, so
	/// objects put there are skipped unless a caller passes a mask that includes it.
	/// </summary>
	const int PlayerMask = 8;
	const int EnvironmentMask = 9;
	const int IgnoreRaycast = 2;

	public ScoreKeeper score;
	public CharacterMovement player;
	public MouseLook look;
	public ShipSteering steering;
	public Shooting guns;
	public PlaneSounds sounds;
	public SpeedFeedback feedback;
	public ScreenShake shake;
	public Camera view;
	public DamageFlash damageFlash;
	public DamageFlash hudFlash;
	public SpeedParticleShow damageParticles;
	public SpeedParticleShow dyingParticles;
	public SpeedParticleShow dashParticles;
	public SpeedParticleShow shootingParticles;
	public Grinding grinding;

	public GameObject explosion;
	public GameObject damageExplosion;
	public GameObject enemyShot;
	public GameObject wallShot;
	public GameObject rocket;

	public GameObject leftWall;
	public BreakableWall breakable;
	public GameObject destructible;
	public GameObject hiDamage;
	public EnemyShip enemy;
	public EnemyShip wallEnemy;
	public EnemyShip rocketEnemy;
	public Collectible collectible;
	public Collectible outroCollectible;
	public MovingObjects mover;
	public Rotating rotating;
	public RandomColour colour;

	public static Scene Build()
	{
		// Clearing first drops the objects, started scripts, trigger pairs and input left by any
		// earlier Build.
		Engine.Clear();
		Scene s = new Scene();

		GameObject scoreGO = Make("Score", "SCORE", 0, null, Vector3.zero);
		s.score = scoreGO.AddComponent<ScoreKeeper>();
		s.score.scoreLabel = scoreGO.AddComponent<UILabel>();
		// SaveObject is created along with the keeper, so only its sensitivity is set here, and
		// inverted keeps its default of false.
		s.score.SaveObject.sensitivity = 0.9f;

		// The player's ship, and what it carries.
		GameObject ship = Box("Player", "Player", PlayerMask, Vector3.zero, new Vector3(1, 1, 3));
		ship.AddComponent<Rigidbody>();
		ship.AddComponent<Renderer>();
		s.player = ship.AddComponent<CharacterMovement>();
		s.player.steerSpeed = 220;
		s.player.health = 10;
		s.player.maxHealth = 10;
		s.player.maxRollTimer = 40;

		GameObject model = Make("Model", "Untagged", 0, ship.transform, Vector3.zero);
		s.steering = model.AddComponent<ShipSteering>();
		s.steering.steerSpeed = 100;
		s.steering.mCharacter = s.player;
		s.steering.mObject = model;
		s.player.hideBody = Make("Body", "Untagged", 0, model.transform, Vector3.zero);
		s.player.hideBody.AddComponent<Renderer>();

		GameObject gunsGO = Make("Guns", "Untagged", 0, ship.transform, Vector3.zero);
		s.guns = gunsGO.AddComponent<Shooting>();
		s.guns.mPlayer = s.player;
		s.guns.spawnPoint = Make("SpawnPoint", "Untagged", 0, gunsGO.transform, new Vector3(0, 0, 2)).transform;

		// The camera rig rests at a yaw of 30 (MouseLook's centre), so its base turns it back to
		// look ahead. It comes before PlaneSounds, which clears headOn after ScreenShake reads it.
		GameObject rigBase = Make("CameraBase", "Untagged", 0, ship.transform, Vector3.zero);
		rigBase.transform.rotation = Quaternion.Euler(0, -30, 0);
		GameObject lookGO = Make("CameraRig", "Untagged", 0, rigBase.transform, Vector3.zero);
		s.look = lookGO.AddComponent<MouseLook>();
		s.look.sensitivityX = 5;
		s.look.sensitivityY = 5;
		s.look.minimumX = 0;
		s.look.maximumX = 60;
		s.look.minimumY = -30;
		s.look.maximumY = 30;
		s.look.mPlayer = s.player;
		s.look.shipBody = model;
		s.look.targetSystem = s.guns;
		s.player.mCamera = s.look;
		s.steering.mCamera = lookGO;

		GameObject feedbackGO = Make("CameraOffset", "Untagged", 0, lookGO.transform, new Vector3(0, 0.3f, -2.5f));
		s.feedback = feedbackGO.AddComponent<SpeedFeedback>();
		s.feedback.mPlayer = s.player;
		s.feedback.mCamera = s.look;
		s.feedback.mFight = s.guns;
		s.feedback.damageFeedBack = Make("DamageFeedback", "Untagged", 0, feedbackGO.transform, new Vector3(0, 0, -0.9f));
		s.feedback.damageFeedBack.AddComponent<Renderer>();
		s.damageFlash = s.feedback.damageFeedBack.AddComponent<DamageFlash>();
		s.damageFlash.mPlayer = s.player;

		GameObject cameraGO = Make("Camera", "MainCamera", 0, feedbackGO.transform, Vector3.zero);
		s.view = cameraGO.AddComponent<Camera>();
		s.feedback.mPOV = s.view;
		s.shake = cameraGO.AddComponent<ScreenShake>();
		s.shake.mGuns = s.guns;
		s.shake.mPlayer = s.player;

		GameObject soundsGO = Make("Sounds", "Untagged", 0, ship.transform, Vector3.zero);
		s.sounds = soundsGO.AddComponent<PlaneSounds>();
		AddSounds(s.sounds);
		s.sounds.mPlayer = s.player;
		s.sounds.mShooting = s.guns;

		// The ship gets four copies of one emitter, which differ only in the one flag set after
		// each.
		s.damageParticles = Emitter(s, ship);
		s.damageParticles.damage = true;
		s.dyingParticles = Emitter(s, ship);
		s.dyingParticles.dying = true;
		s.dashParticles = Emitter(s, ship);
		s.dashParticles.dash = true;
		s.shootingParticles = Emitter(s, ship);
		s.shootingParticles.shooting = true;

		// Wider than the ship, so it meets a wall first, and shallower, so a shot from ahead meets
		// the ship.
		s.grinding = Box("Grinding", "Untagged", PlayerMask, Vector3.zero, new Vector3(4, 4, 1)).AddComponent<Grinding>();
		s.grinding.mPlayer = s.player;
		// Like Grinding, this box has no parent and starts at the world origin, so neither follows
		// the ship through the transform hierarchy. Both sit on the player's layer.
		CameraClip cameraClip = Box("CameraClip", "Untagged", PlayerMask, Vector3.zero, new Vector3(1, 1, 1)).AddComponent<CameraClip>();
		cameraClip.mCamera = s.feedback;

		// The HUD.
		GameObject hud = Make("HUD", "Untagged", 0, null, Vector3.zero);
		// These are three separate slider components on one HUD object. UISlider starts each at 1
		// and clamps it to 0..1, so the bars begin full.
		s.player.shieldBar = hud.AddComponent<UISlider>();
		s.player.dashBar = hud.AddComponent<UISlider>();
		s.guns.overheatBar = hud.AddComponent<UISlider>();
		GameObject hudFlashGO = Make("DamageOverlay", "Untagged", 0, null, Vector3.zero);
		hudFlashGO.AddComponent<UIWidget>();
		s.hudFlash = hudFlashGO.AddComponent<DamageFlash>();
		s.hudFlash.mPlayer = s.player;
		s.hudFlash.NGUI = true;
		// Hidden objects start inactive, and the host reports game over, win and stars by
		// activeSelf, so each shows only once a script activates it.
		s.player.gameOver = Hidden("GameOver");
		s.player.win = Hidden("Win");
		// As a child of win, the text is inactive in the hierarchy while win is hidden, even
		// though its own flag is on.
		s.player.winText = Make("WinText", "Untagged", 0, s.player.win.transform, Vector3.zero);
		s.player.winText.AddComponent<UILabel>();
		s.player.starOneBlank = Hidden("StarOneBlank");
		s.player.starOne = Hidden("StarOne");
		s.player.starTwoBlank = Hidden("StarTwoBlank");
		s.player.starTwo = Hidden("StarTwo");
		s.player.starThreeBlank = Hidden("StarThreeBlank");
		s.player.starThree = Hidden("StarThree");

		// Prefabs.
		// Each effect carries a tag of its own, so that it can be found.
		s.explosion = Hidden("Explosion");
		s.explosion.tag = "Explosion";
		s.explosion.AddComponent<ExplosionRemove>();
		RandomSoundExplosion bang = s.explosion.AddComponent<RandomSoundExplosion>();
		bang.sound01 = s.explosion.AddComponent<AudioSource>();
		bang.sound02 = s.explosion.AddComponent<AudioSource>();
		bang.sound03 = s.explosion.AddComponent<AudioSource>();
		bang.sound04 = s.explosion.AddComponent<AudioSource>();
		// Unlike the other effects, the damaging explosion is a 4-unit collider box tagged
		// Damager. It is made inactive so that it serves as a prefab, and an active clone's box
		// can overlap others and raise trigger messages.
		s.damageExplosion = Box("DamageExplosion", "Damager", 0, Vector3.zero, new Vector3(4, 4, 4));
		s.damageExplosion.SetActive(false);
		s.damageExplosion.AddComponent<ExplosionRemove>().DamagingParticles = true;
		GameObject deathExplosion = Hidden("DeathExplosion");
		deathExplosion.tag = "DeathExplosion";
		deathExplosion.AddComponent<ExplosionRemove>();
		GameObject collect = Hidden("CollectionEffect");
		collect.tag = "Collection";
		collect.AddComponent<ExplosionRemove>().collection = true;
		s.player.explosion = s.explosion;
		s.player.DeathExplosion = deathExplosion;
		s.player.collect = collect;

		// Only the player's shot is on PlayerMask. The enemy, wall and rocket shots go on layer 2,
		// outside default raycasts, and the enemy shot keeps none of the three BulletMove flags.
		GameObject playerShot = Shot(s, PlayerMask).gameObject;
		playerShot.GetComponent<BulletMove>().mPlayer = true;
		s.guns.rocketPrefab = playerShot.transform;
		s.enemyShot = Shot(s, IgnoreRaycast).gameObject;
		s.wallShot = Shot(s, IgnoreRaycast).gameObject;
		s.wallShot.GetComponent<BulletMove>().DamageWall = true;
		s.rocket = Shot(s, IgnoreRaycast).gameObject;
		s.rocket.GetComponent<BulletMove>().tracking = true;

		// The level, ahead of the player.
		s.leftWall = Box("LeftWall", "Level", EnvironmentMask, new Vector3(-25, 0, 2150), new Vector3(2, 40, 4400));
		Box("RightWall", "Level", EnvironmentMask, new Vector3(25, 0, 2150), new Vector3(2, 40, 4400));
		// Obstacles stand along z in this order: the destructible at 300, the breakable wall with
		// 3 health at 600, the high-damage block off centre at x 8, z 800, then the enemies at
		// 1200, 1800 and 2600 and the pickups at 3200 and 4000.
		s.destructible = Box("Destructible", "Destructible", 0, new Vector3(0, 0, 300), new Vector3(2, 2, 2));
		GameObject wallGO = Box("BreakableWall", "Untagged", 0, new Vector3(0, 0, 600), new Vector3(6, 6, 1));
		wallGO.AddComponent<Renderer>();
		s.breakable = wallGO.AddComponent<BreakableWall>();
		s.breakable.Health = 3;
		s.breakable.explosion = s.explosion.transform;
		s.hiDamage = Box("HiDamage", "HiDamage", 0, new Vector3(8, 0, 800), new Vector3(3, 3, 3));
		// All enemies share the inactive enemyShot or rocket as their prefab. The wall enemy also
		// swaps its damage prefab for the wall-damaging shot, and the third fires tracking
		// rockets.
		s.enemy = Enemy(s, new Vector3(0, 0, 1200), s.enemyShot);
		s.wallEnemy = Enemy(s, new Vector3(0, 0, 1800), s.enemyShot);
		s.wallEnemy.DamageWall = true;
		s.wallEnemy.damagePrefab = s.wallShot.transform;
		s.rocketEnemy = Enemy(s, new Vector3(0, 0, 2600), s.rocket);
		s.rocketEnemy.Tracking = true;
		s.collectible = Pickup(s, new Vector3(0, 0, 3200));
		// The outro pickup lies 150 short of the level end at z 4150.
		s.outroCollectible = Pickup(s, new Vector3(0, 0, 4000));
		s.outroCollectible.outro = true;

		// MovingObjects slides along its parent's x.
		GameObject track = Make("MoverTrack", "Untagged", 0, null, new Vector3(-10, 0, 2000));
		// Box makes the mover with no parent at the origin. Its localPosition is set again after
		// parenting so that it sits at the track's origin, (-10, 0, 2000).
		GameObject moverGO = Box("Mover", "Level", EnvironmentMask, Vector3.zero, new Vector3(2, 2, 2));
		moverGO.transform.parent = track.transform;
		moverGO.transform.localPosition = Vector3.zero;
		s.mover = moverGO.AddComponent<MovingObjects>();
		s.mover.speed = 5;
		s.mover.maxDist = 4;
		s.mover.rayDistance = 300;
		// Engine.Step moves and turns only objects that carry a Rigidbody, using its velocity and
		// angularVelocity, and it turns none whose freezeRotation is set.
		GameObject spinner = Box("Rotating", "Untagged", 0, new Vector3(6, 6, 2200), new Vector3(2, 2, 2));
		spinner.AddComponent<Rigidbody>();
		s.rotating = spinner.AddComponent<Rotating>();
		s.rotating.torqueValue = 2;
		// This object is made with Make rather than Box, so it has no collider, and raycasts and
		// triggers pass it by.
		GameObject coloured = Make("RandomColour", "Untagged", 0, null, new Vector3(-6, 6, 2400));
		coloured.AddComponent<Renderer>();
		s.colour = coloured.AddComponent<RandomColour>();
		return s;
	}

	/// <summary>
	/// The parent is set before the position, so localPosition is relative to that parent, or is
	/// the world position when parent is null.
	/// </summary>
	static GameObject Make(string name, string tag, int layer, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.layer = layer;
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>
	/// The box's scale is also its collider's extent around its position. For example, the 6 by 6
	/// by 1 breakable wall at z 600 spans x -3 to 3 and z 599.5 to 600.5.
	/// </summary>
	static GameObject Box(string name, string tag, int layer, Vector3 position, Vector3 size)
	{
		GameObject go = Make(name, tag, layer, null, position);
		go.transform.localScale = size;
		go.AddComponent<Collider>();
		return go;
	}

	/// <summary>
	/// The object is inactive from creation, so Engine.Step runs none of its scripts, and raycasts
	/// and triggers skip it.
	/// </summary>
	static GameObject Hidden(string name)
	{
		GameObject go = Make(name, "Untagged", 0, null, Vector3.zero);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Reflection fills each public field of type AudioSource with a new AudioSource on the sounds
	/// object, so every such field gets a source of its own. Fields of other types, arrays
	/// included, are left as they are.
	/// </summary>
	static void AddSounds(PlaneSounds sounds)
	{
		foreach (System.Reflection.FieldInfo field in typeof(PlaneSounds).GetFields())
		{
			if (field.FieldType == typeof(AudioSource))
				field.SetValue(sounds, sounds.gameObject.AddComponent<AudioSource>());
		}
	}

	static SpeedParticleShow Emitter(Scene s, GameObject ship)
	{
		GameObject go = Make("Particles", "Untagged", 0, ship.transform, Vector3.zero);
		go.AddComponent<ParticleSystem>();
		SpeedParticleShow show = go.AddComponent<SpeedParticleShow>();
		show.mPlayer = s.player;
		show.mShooting = s.guns;
		return show;
	}

	/// <summary>
	/// The shot is made inactive so that it lies as a prefab, and only active clones move and
	/// collide. Every shot shares the scene's explosion and damage explosion.
	/// </summary>
	static BulletMove Shot(Scene s, int layer)
	{
		GameObject go = Box("Shot", "Bullet", layer, Vector3.zero, new Vector3(0.5f, 0.5f, 1.5f));
		go.SetActive(false);
		go.AddComponent<Rigidbody>();
		BulletMove move = go.AddComponent<BulletMove>();
		move.explosion = s.explosion;
		move.DamageExplosion = s.damageExplosion;
		return move;
	}

	// Faces the player, with its gun particles, spawn points and danger line.
	static EnemyShip Enemy(Scene s, Vector3 position, GameObject shot)
	{
		GameObject go = Box("Enemy", "Enemy", 0, position, new Vector3(3, 3, 3));
		// A yaw of 180 turns the enemy's forward from +z to -z, toward the player, who comes from
		// z 0.
		go.transform.rotation = Quaternion.Euler(0, 180, 0);
		go.AddComponent<Rigidbody>();
		EnemyShip ship = go.AddComponent<EnemyShip>();
		ship.speed = 1;
		ship.rayDistance = 150;
		ship.health = 2;
		ship.explosion = s.explosion;
		ship.rocketPrefab = shot.transform;
		ship.spawnPoint = Make("SpawnPoint", "Untagged", 0, go.transform, new Vector3(-1, 0, 2)).transform;
		ship.spawnPoint2 = Make("SpawnPoint2", "Untagged", 0, go.transform, new Vector3(1, 0, 2)).transform;
		ship.gunBam = Make("GunParticles", "Untagged", 0, go.transform, Vector3.zero).AddComponent<ParticleSystem>();
		ship.gunBam2 = Make("GunParticles2", "Untagged", 0, go.transform, Vector3.zero).AddComponent<ParticleSystem>();
		ship.DangerMarker = Make("DangerLine", "Untagged", 0, go.transform, Vector3.zero).AddComponent<LineRenderer>();
		return ship;
	}

	static Collectible Pickup(Scene s, Vector3 position)
	{
		// Pickups carry a Rigidbody, so Engine.Step moves them by any velocity set on it. They
		// share the scene's explosion.
		GameObject go = Box("Collectible", "Untagged", 0, position, new Vector3(2, 2, 2));
		go.AddComponent<Rigidbody>();
		Collectible pickup = go.AddComponent<Collectible>();
		pickup.explosion = s.explosion;
		return pickup;
	}
}
