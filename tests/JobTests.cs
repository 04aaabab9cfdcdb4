/*
 * Plays the example scene through Engine.Step with a set mouse and set buttons, then checks the
 * state the scripts leave on its objects. Each test builds a new scene, most of them through
 * Still, and alternates Play with assertions, so a test's frame counts add up across calls. Play
 * replaces all input on each call, so a button is released by the next call that leaves it out.
 */
using UnityEngine;
using Xunit;

// The stand-in's scene is one for the process, so the tests run one at a time, each on a new scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job of shared/JOBS.md, on the example's scene with the real scripts.
/// </summary>
public class JobTests
{
	// Holds the input for that many frames and steps the engine.
	public static void Play(int frames, float mouseX = 0, float mouseY = 0, params string[] buttons)
	{
		// Input stays the same for every frame of the call. Zero frames changes the input without
		// stepping.
		Input.mouseX = mouseX;
		Input.mouseY = mouseY;
		Input.buttons.Clear();
		Input.buttons.UnionWith(buttons);
		for (int i = 0; i < frames; i++)
			Engine.Step();
	}

	// The scene past its intro, with a steerSpeed of 1.5 times the speed, so the ship holds still
	// at the origin.
	public static Scene Still()
	{
		Scene s = Scene.Build();
		s.player.steerSpeed = 45;
		// Flight sees the intro still on after 20 frames and over after 21.
		Play(21);
		return s;
	}

	public static GameObject Find(string tag)
	{
		// Inactive and destroyed objects are skipped, so hiding or retagging one shot lets Find
		// reach the next.
		return GameObject.FindWithTag(tag);
	}

	public static GameObject Spawn(GameObject prefab, Vector3 position)
	{
		return (GameObject)Object.Instantiate(prefab, position, Quaternion.identity);
	}

	// An angle as -180..180.
	public static float Signed(float degrees)
	{
		// For example, 355 gives -5; values of 180 or less pass unchanged.
		return degrees > 180 ? degrees - 360 : degrees;
	}

	[Fact]
	public void Flight()
	{
		Scene s = Scene.Build();
		Play(20);
		Assert.True(s.player.intro);
		Assert.Equal(7.5f * 3.5f, s.player.rigidbody.velocity.z, 3);
		Play(1);
		Assert.False(s.player.intro);
		Assert.False(s.score.intro);

		// Mouse X at 0.5 for three frames turns the view past its rest of 30, drifts the ship
		// right and rolls the model below -1 degree.
		Play(3, 0.5f);
		Assert.True(s.look.rotationX > 30);
		Assert.True(s.player.rigidbody.velocity.x > 0);
		Assert.True(Signed(s.steering.mObject.transform.localEulerAngles.z) < -1);
		Play(3, 0, 0.5f);
		Assert.True(s.look.rotationY > 0);
		Assert.True(s.player.rigidbody.velocity.y > 0);
		Assert.True(Signed(s.steering.mObject.transform.localEulerAngles.x) < -1);
		// At rest for 100 frames, roll and pitch return to zero at one decimal.
		Play(100);
		Assert.Equal(0, Signed(s.steering.mObject.transform.localEulerAngles.z), 1);
		Assert.Equal(0, Signed(s.steering.mObject.transform.localEulerAngles.x), 1);
		// Held down, the pitch stops at its limit of 5, and eases back once the mouse rests.
		Play(10, 0, -0.5f);
		Assert.Equal(5, Signed(s.steering.mObject.transform.localEulerAngles.x), 3);
		Play(100);
		Assert.Equal(0, Signed(s.steering.mObject.transform.localEulerAngles.x), 1);
	}

	[Fact]
	public void LookSettings()
	{
		Scene s = Still();
		s.score.SaveObject.sensitivity = 1.9f;
		Play(1, 0.1f);
		// 30 + 0.1 * sensitivityX 5 * (1.9 + 0.1) * 2
		Assert.Equal(32, s.look.rotationX, 2);
		s.score.SaveObject.inverted = true;
		Play(1, 0, 0.1f);
		Assert.True(s.look.rotationY < 0);
	}

	[Fact]
	public void Dash()
	{
		Scene s = Still();
		// CharacterMovement runs before MouseLook, so the dash sees the view one frame late.
		Play(2, 0.3f, 0, "Fire2");
		// The second Fire2 frame starts the dash, aimed almost along +x by the turn of the first
		// frame.
		Assert.Equal(10, s.player.rollTimer);
		Assert.True(s.player.dashDir.x > 0.99f);
		Play(1, 0, 0, "Fire2");
		Assert.True(s.player.rigidbody.velocity.x > 20);
		float rest = s.player.rollTimer;
		Play(1);
		Assert.Equal(0, s.player.dashBar.sliderValue);
		// One frame after release, rollTimer must be (rest - 1) / 3, so a rest of 7 would give 2.
		Assert.Equal((rest - 1) / 3, s.player.rollTimer, 3);
		Play(4);
		Assert.Equal(0, s.player.rollTimer);
		Assert.True(s.player.dashBar.sliderValue < 0.1f);
		// The bar is below 1 thirty-five frames after release and full ten frames later.
		Play(30);
		Assert.True(s.player.dashBar.sliderValue < 1);
		Play(10);
		Assert.Equal(1, s.player.dashBar.sliderValue);
	}

	[Fact]
	public void Shooting()
	{
		Scene s = Still();
		s.destructible.SetActive(false);
		Play(1, 0, 0, "Fire1");
		GameObject shot = Find("Bullet");
		Assert.Equal(s.guns.spawnPoint.position.z, shot.transform.position.z, 3);
		Ray centre = s.view.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
		// A dot product above 0.9999 means the shot points within about 0.8 degrees of the view's
		// centre ray.
		Assert.True(Vector3.Dot(shot.transform.forward, centre.direction) > 0.9999f);
		Play(1);
		Assert.Equal(0.75f, s.guns.overheatBar.sliderValue, 1);
		// The shot is alive after 176 steps, counting the one that fired it, and gone after the
		// 177th.
		Play(174);
		Assert.True(shot);
		Play(1);
		Assert.False(shot);
		// Above 50 frames a second, a burst still fires one shot.
		Time.fixedDeltaTime = 0.01f;
		Play(2, 0, 0, "Fire1");
		// Retagging the first shot hides it from Find, so null proves that two 0.01-second steps
		// fired only one.
		Find("Bullet").tag = "Untagged";
		Assert.Null(Find("Bullet"));
		// The step length is static and outlives the test, so it is put back.
		Time.fixedDeltaTime = 0.02f;
	}

	[Fact]
	public void ShotsHittingThings()
	{
		Scene s = Still();
		s.destructible.transform.position = new Vector3(0, 0, 30);
		s.enemy.transform.position = new Vector3(0, 0, 60);
		s.enemy.rayDistance = 10;
		Play(1, 0, 0, "Fire1");
		Play(30);
		Assert.False(s.destructible);
		Assert.NotNull(Find("Explosion"));
		// The destructible at z 30 gives 100 points. The enemy at z 60, hit by the second shot,
		// adds 5000 and is left at health 1.
		Assert.Equal(100, s.score.ScorePoints);
		Assert.Null(Find("Bullet"));

		Play(1, 0, 0, "Fire1");
		Play(40);
		Assert.Equal(5100, s.score.ScorePoints);
		Assert.Equal(1, s.enemy.health);
		Assert.Null(Find("Bullet"));
	}

	[Fact]
	public void Enemies()
	{
		Scene s = Still();
		s.enemy.transform.position = new Vector3(5, 0, 60);
		Play(1);
		GameObject shot = Find("Bullet");
		// The point (0, 0, 10) lies ten units ahead of the ship held at the origin.
		Vector3 aim = new Vector3(0, 0, 10) - s.enemy.spawnPoint.position;
		Assert.True(Vector3.Dot(shot.transform.forward, aim.normalized) > 0.9999f);
		Assert.True(s.enemy.gunBam.isPlaying);
		Assert.True(s.enemy.transform.forward.x < 0);
		Assert.Equal(8, (s.enemy.DangerMarker.positions[1] - s.enemy.DangerMarker.positions[0]).magnitude, 3);

		// Health 0 removes the enemy within a frame and leaves an explosion.
		s.enemy.health = 0;
		Play(1);
		Assert.False(s.enemy);
		Assert.NotNull(Find("Explosion"));
	}

	[Fact]
	public void PlayerDamage()
	{
		Scene s = Still();
		Spawn(s.enemyShot, Vector3.zero);
		Play(2);
		// Two frames with an enemy shot at the ship take 2 of 10 health, so the shield bar shows
		// 0.8.
		Assert.Equal(8, s.player.health);
		Assert.Equal(0.8f, s.player.shieldBar.sliderValue, 3);
		Assert.Equal(19, s.player.beinghitTimer);
		Assert.True(s.sounds.LaserHit01.isPlaying || s.sounds.LaserHit02.isPlaying);

		s.destructible.transform.position = Vector3.zero;
		Play(2);
		Assert.Equal(7, s.player.health);
	}

	[Fact]
	public void WallGrinding()
	{
		Scene s = Still();
		// Against the wall, frame 1 plays Crash and frames 1 to 3 cost 3 health. Nothing more is
		// lost until frame 15, which takes 3 more.
		s.leftWall.transform.position = new Vector3(-2.5f, 0, 0);
		Play(1);
		Assert.True(s.sounds.Crash.isPlaying);
		Play(2);
		Assert.Equal(7, s.player.health);
		Assert.NotNull(Find("Explosion"));
		Play(11);
		Assert.Equal(7, s.player.health);
		Play(1);
		Assert.Equal(4, s.player.health);
		s.leftWall.transform.position = new Vector3(-25, 0, 0);
		Play(1);
		Assert.Equal(0, s.grinding.GrindTimer);
	}

	[Fact]
	public void Death()
	{
		Scene s = Still();
		s.player.health = 1;
		Spawn(s.enemyShot, Vector3.zero);
		Play(2);
		Assert.True(s.player.dead);
		// The drift ends 100 ticks on, with deathTimer at 1 now.
		Play(98);
		Assert.Null(Find("DeathExplosion"));
		Play(1);
		Assert.NotNull(Find("DeathExplosion"));
		// Game over shows 180 frames after the death explosion appears.
		Play(179);
		Assert.False(s.player.gameOver.activeSelf);
		Play(1);
		Assert.True(s.player.gameOver.activeSelf);
		Assert.True(s.score.gameOver);
	}

	[Fact]
	public void Collectibles()
	{
		Scene s = Still();
		Play(5);
		Assert.NotEqual(0, s.collectible.rigidbody.angularVelocity.magnitude);
		s.collectible.transform.position = Vector3.zero;
		Play(2);
		Assert.False(s.collectible);
		// The collectible gives 10000 points and leaves health at 10. It does not start the outro;
		// the outro collectible does.
		Assert.Equal(10000, s.score.ScorePoints);
		Assert.Equal(10, s.player.health);
		Assert.NotNull(Find("Explosion"));
		Assert.False(s.player.outro);
		s.outroCollectible.transform.position = Vector3.zero;
		Play(1);
		Assert.True(s.player.outro);
	}

	[Fact]
	public void OutroAndWin()
	{
		Scene s = Scene.Build();
		Play(21);
		s.score.ScorePoints = 800000;
		s.player.transform.position = new Vector3(0, 0, 4151);
		Play(4);
		Assert.True(s.player.outro);
		// After the four frames that start the outro, speed reads 35, 40 and 50 once 20, 44 and
		// 194 more frames have passed.
		Play(20);
		Assert.Equal(35, s.player.speed);
		Play(24);
		Assert.Equal(40, s.player.speed);
		Play(150);
		Assert.Equal(50, s.player.speed);
		Assert.Equal(s.player.transform.position.z, Find("Collection").transform.position.z, 3);
		Assert.False(s.player.win.activeSelf);
		Play(73);
		// The win screen comes 73 frames after speed 50, and 800000 points earns no star.
		Assert.True(s.player.win.activeSelf);
		Assert.Equal("Score\n800000", s.player.winText.GetComponent<UILabel>().text);
		Assert.True(s.player.starOneBlank.activeSelf && s.player.starTwoBlank.activeSelf && s.player.starThreeBlank.activeSelf);
		Assert.False(s.player.starOne.activeSelf);
	}

	[Fact]
	public void Checkpoints()
	{
		Vector3[] places = { new Vector3(0, 0, 1190), new Vector3(0, 0, 2560), new Vector3(66.39426f, 22.20891f, 3458) };
		for (int n = 1; n <= 3; n++)
		{
			Scene s = Scene.Build();
			s.player.steerSpeed = 45;
			s.score.checkPointNumber = n;
			Play(1);
			// The ship starts at places[n - 1]. Put back at the origin, it stays at z 0 on the
			// next frame.
			Assert.Equal(0, (s.player.transform.position - places[n - 1]).magnitude, 3);
			s.player.transform.position = Vector3.zero;
			Play(1);
			Assert.Equal(0, s.player.transform.position.z, 3);
		}
	}

	[Fact]
	public void Pause()
	{
		Scene s = Scene.Build();
		// Cancel during the intro does not pause. After the intro, one Cancel frame pauses and the
		// next one resumes.
		Play(5, 0, 0, "Cancel");
		Assert.False(s.score.paused);
		Play(16);
		Play(1, 0, 0, "Cancel");
		Assert.True(s.score.paused);
		Vector3 held = s.player.transform.position;
		Vector3 spin = s.rotating.transform.eulerAngles;
		// While paused, 20 frames of mouse input leave the ship's z, the view and the spinning
		// prop unchanged.
		Play(20, 0.5f);
		Assert.Equal(held.z, s.player.transform.position.z);
		Assert.Equal(30, s.look.rotationX);
		Assert.Equal(spin.z, s.rotating.transform.eulerAngles.z);
		Play(1, 0, 0, "Cancel");
		Assert.False(s.score.paused);
		Play(1);
		Assert.True(s.player.transform.position.z > held.z);
		s.score.gameOver = true;
		Play(1, 0, 0, "Cancel");
		Assert.False(s.score.paused);
	}

	[Fact]
	public void ScoreDisplay()
	{
		Scene s = Still();
		s.score.ScorePoints = 300;
		s.score.scoreChanged = true;
		Play(1);
		Assert.Equal("300", s.score.scoreLabel.text);
		Assert.False(s.score.scoreChanged);
	}

	[Fact]
	public void CameraFeedback()
	{
		Scene s = Still();
		Play(80);
		// Eighty idle frames settle the view at 110 with no shake. Sixty frames of fire then bring
		// it to 100, with a feedback lift of 0.3 * 2.7 = 0.81 and shake of at most 0.035.
		Assert.Equal(110, s.view.fieldOfView, 0);
		Assert.Equal(Vector3.zero, s.shake.transform.localPosition);
		Play(60, 0, 0, "Fire1");
		Assert.Equal(100, s.view.fieldOfView, 0);
		Assert.Equal(0.3f * 2.7f, s.feedback.transform.localPosition.y, 2);
		Assert.True(s.shake.transform.localPosition.magnitude <= 0.035f);
		Play(100);
		Play(2, 0.3f, 0, "Fire2");
		Play(10, 0, 0, "Fire2");
		Assert.InRange(s.view.fieldOfView, 90, 98);
		Play(60);

		// A box 2 high and 1.3 above the camera makes the feedback report clipping from the top
		// and sink below 0.3.
		s.leftWall.transform.position = s.view.transform.position + new Vector3(0, 1.3f, 0);
		s.leftWall.transform.localScale = new Vector3(1, 2, 1);
		Play(2);
		Assert.True(s.feedback.isClipping);
		Assert.True(s.feedback.isTop);
		Play(3);
		Assert.True(s.feedback.transform.localPosition.y < 0.3f);

		s.hiDamage.transform.position = s.player.transform.position;
		float shake = 0;
		for (int i = 0; i < 10; i++)
		{
			Play(1);
			Vector3 p = s.shake.transform.localPosition;
			// Shake is measured as the largest absolute axis of the offset over ten frames.
			shake = System.Math.Max(shake, System.Math.Max(System.Math.Abs(p.x), System.Math.Max(System.Math.Abs(p.y), System.Math.Abs(p.z))));
		}
		Assert.InRange(shake, 0.1f, 0.5f);
	}

	[Fact]
	public void DamageFlashAndParticles()
	{
		Scene s = Still();
		Play(1);
		Assert.False(s.damageParticles.particleSystem.enableEmission);
		Assert.False(s.dyingParticles.particleSystem.enableEmission);
		s.destructible.transform.position = Vector3.zero;
		Play(8);
		// Eight frames after the destructible hits, the flash is red, the HUD is low in green and
		// damage particles are on. Thirty frames later all are back.
		Assert.Equal(new Color(1, 0, 0), s.damageFlash.renderer.material.color);
		Assert.True(s.hudFlash.GetComponent<UIWidget>().color.g < 0.5f);
		Assert.True(s.damageParticles.particleSystem.enableEmission);
		Play(30);
		Assert.Equal(new Color(1, 1, 1), s.damageFlash.renderer.material.color);
		Assert.True(s.hudFlash.GetComponent<UIWidget>().color.g > 0.9f);
		Assert.False(s.damageParticles.particleSystem.enableEmission);

		s.player.health = 1.5f;
		Play(2, 0.3f, 0, "Fire1", "Fire2");
		// At health 1.5 the dying particles start. Dash and shooting particles stop 20 frames
		// after release.
		Assert.True(s.dyingParticles.particleSystem.enableEmission);
		Assert.True(s.dashParticles.particleSystem.enableEmission);
		Assert.True(s.shootingParticles.particleSystem.enableEmission);
		Play(20);
		Assert.False(s.dashParticles.particleSystem.enableEmission);
		Assert.False(s.shootingParticles.particleSystem.enableEmission);
	}

	static bool AnyPlaying(params AudioSource[] sources)
	{
		return System.Array.Exists(sources, a => a.isPlaying);
	}

	[Fact]
	public void Sounds()
	{
		Scene s = Still();
		PlaneSounds p = s.sounds;
		Play(2, 0.3f, 0, "Fire1", "Fire2");
		Assert.True(AnyPlaying(p.Dash01, p.Dash02, p.Dash03, p.Dash04));
		Assert.True(AnyPlaying(p.LaserShoot01, p.LaserShoot02, p.LaserShoot03, p.LaserShoot04, p.LaserShoot05, p.LaserShoot06));
		Spawn(s.rocket, Vector3.zero);
		Spawn(s.damageExplosion, Vector3.zero);
		Play(1);
		Assert.True(AnyPlaying(p.RocketHit01, p.RocketHit02));
		Assert.True(AnyPlaying(p.ShrapnelHit01, p.ShrapnelHit02, p.ShrapnelHit03));
		// The hit sounds play, while rocketDMG, shredded and later headOn read false after the
		// frame.
		Assert.False(s.player.rocketDMG || s.player.shredded);
		s.hiDamage.transform.position = Vector3.zero;
		Play(1);
		Assert.True(AnyPlaying(p.HeadOn01, p.HeadOn02));
		Assert.False(s.player.headOn);
		RandomSoundExplosion bang = Find("Explosion").GetComponent<RandomSoundExplosion>();
		Play(1);
		// Exactly one of the explosion's four sounds is playing.
		Assert.Single(new[] { bang.sound01, bang.sound02, bang.sound03, bang.sound04 }, a => a.isPlaying);
	}

	[Fact]
	public void LevelProps()
	{
		Scene s = Still();
		Assert.Equal(-2, s.rotating.rigidbody.angularVelocity.z);
		Color c = s.colour.renderer.material.color;
		Assert.True(c.r >= 0.1f && c.r <= 1 && c.g >= 0.1f && c.g <= 1 && c.b == 1);

		// With its parent 100 ahead, the mover's local x is 2 after 20 frames and about 4 after
		// 50. A parent 100 behind removes it.
		s.mover.transform.parent.position = new Vector3(-10, 0, 100);
		Play(20);
		Assert.Equal(2, s.mover.transform.localPosition.x, 3);
		Play(30);
		Assert.Equal(4, s.mover.transform.localPosition.x, 0);
		s.mover.transform.parent.position = new Vector3(-10, 0, -100);
		Play(1);
		Assert.False(s.mover);

		Spawn(s.damageExplosion, new Vector3(0, 50, 0));
		GameObject bang = Spawn(s.explosion, new Vector3(0, 50, 0));
		Play(40);
		// No Damager is left after 40 frames. The explosion survives 599 frames and goes on the
		// 600th.
		Assert.Null(Find("Damager"));
		Play(559);
		Assert.True(bang);
		Play(1);
		Assert.False(bang);
	}
}
