/*
 * Pins the thresholds, limits and timings behind JobTests' jobs, using its helpers through using
 * static. Every test starts from Still, places one object or sets one value, steps a counted
 * number of frames and compares exact values or narrow ranges.
 */
using UnityEngine;
using Xunit;
using static JobTests;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests
{
	[Fact]
	public void OverheatLocksTheGunsAbout185Seconds()
	{
		Scene s = Still();
		s.destructible.SetActive(false);
		int frames = 0;
		// Fire is held until the guns overheat, for at most 300 frames.
		while (!s.guns.overHeat && frames++ < 300)
			Play(1, 0, 0, "Fire1");
		// The burst that overheats ends, then no shot until 120 heat drains at 65 a second.
		Play(3, 0, 0, "Fire1");
		Assert.Equal(0, s.guns.overheatBar.sliderValue);
		int locked = 3;
		for (; s.guns.overHeat; locked++)
		{
			Assert.False(s.guns.firing);
			Play(1, 0, 0, "Fire1");
		}
		// locked starts at 3 for the burst frames already played. 120 / 65 is about 1.85 seconds,
		// some 92 steps of 0.02, hence 90 to 94.
		Assert.InRange(locked, 90, 94);
		Play(1, 0, 0, "Fire1");
		Assert.True(s.guns.firing);
	}

	[Theory]
	[InlineData(1200000, "*oo")]
	[InlineData(1400001, "***")]
	public void EachStarNeedsMoreThanItsThreshold(int points, string stars)
	{
		Scene s = Still();
		s.score.ScorePoints = points;
		s.player.transform.position = new Vector3(0, 0, 4151);
		// 280 frames cover the outro and the win screen, which OutroAndWin sees after 271.
		Play(280);
		CharacterMovement p = s.player;
		Assert.Equal(stars, Star(p.starOne, p.starOneBlank) + Star(p.starTwo, p.starTwoBlank) + Star(p.starThree, p.starThreeBlank));
	}

	static string Star(GameObject star, GameObject blank)
	{
		// A star reads "?" when both or neither of it and its blank are shown.
		return star.activeSelf && !blank.activeSelf ? "*" : blank.activeSelf && !star.activeSelf ? "o" : "?";
	}

	[Fact]
	public void AHeadOnDeathExplodesAtOnceAndHidesTheBody()
	{
		Scene s = Still();
		s.leftWall.transform.position = Vector3.zero;
		// A wall on the ship kills it in one frame, with the death explosion at once and the body
		// hidden.
		Play(1);
		Assert.Equal(0, s.player.health);
		Assert.NotNull(Find("DeathExplosion"));
		Assert.False(s.player.renderer.enabled);
		Assert.False(s.player.hideBody.activeSelf);
		// Game over comes 180 ticks after the death.
		Play(179);
		Assert.False(s.player.gameOver.activeSelf);
		Play(1);
		Assert.True(s.player.gameOver.activeSelf);
	}

	[Fact]
	public void PauseStopsTheTimers()
	{
		Scene s = Still();
		s.player.health = 1;
		Spawn(s.enemyShot, Vector3.zero);
		Play(5);
		Play(1, 0, 0, "Cancel");
		float hit = s.player.beinghitTimer;
		float death = s.player.deathTimer;
		Play(30);
		Assert.Equal(hit, s.player.beinghitTimer);
		Assert.Equal(death, s.player.deathTimer);
	}

	[Fact]
	public void DamageRules()
	{
		Scene s = Still();
		// A wall shot costs nothing and starts no hit timer. After that, hiDamage takes 1.5 and a
		// damage explosion takes 1.
		Spawn(s.wallShot, Vector3.zero);
		Play(2);
		Assert.Equal(10, s.player.health);
		Assert.Equal(0, s.player.beinghitTimer);
		s.hiDamage.transform.position = Vector3.zero;
		Play(1);
		Assert.Equal(8.5f, s.player.health);
		Spawn(s.damageExplosion, Vector3.zero);
		Play(1);
		Assert.Equal(7.5f, s.player.health);
		// At health 3 nothing changes over 50 frames; at 2, health climbs to 2.25.
		s.player.health = 3;
		Play(50);
		Assert.Equal(3, s.player.health);
		s.player.health = 2;
		Play(50);
		Assert.Equal(2.25f, s.player.health, 3);
	}

	[Fact]
	public void ABreakableWallReddensWithEachHitAndBreaksAtZero()
	{
		Scene s = Still();
		s.breakable.transform.position = new Vector3(0, 0, 20);
		Play(1, 0, 0, "Fire1");
		Play(14);
		Assert.Equal(200, s.score.ScorePoints);
		// Each hit gives 200 points and takes 1/15 off green. The third hit breaks the wall, for
		// 1600 in all, and its explosion takes the wall's scale.
		Assert.Equal(1 - 1f / 15, s.breakable.renderer.material.color.g, 4);
		Play(1, 0, 0, "Fire1");
		Play(14);
		Play(1, 0, 0, "Fire1");
		Play(14);
		Assert.False(s.breakable);
		Assert.Equal(1600, s.score.ScorePoints);
		Assert.Equal(s.breakable.transform.localScale, Find("Explosion").transform.localScale);
	}

	[Fact]
	public void HiDamageStopsAShotWithAnExplosionThreeUnitsBack()
	{
		Scene s = Still();
		s.hiDamage.transform.position = new Vector3(0, 0, 20);
		Play(1, 0, 0, "Fire1");
		GameObject shot = Find("Bullet");
		Play(20);
		Assert.False(shot);
		// The removed shot keeps its last transform, so the explosion is checked against a point 3
		// units back along its forward.
		Vector3 back = shot.transform.position - shot.transform.forward * 3;
		Assert.Equal(0, (Find("Explosion").transform.position - back).magnitude, 3);
	}

	[Fact]
	public void ADamageWallShipSeesEightTimesFartherAndItsShotTurnsDamaging()
	{
		Scene s = Still();
		s.enemy.transform.position = new Vector3(3, 10, 700);
		s.wallEnemy.transform.position = new Vector3(-3, 10, 700);
		// At z 700 only the wall ship fires. Its shot moves at 25 and becomes a Damager on the
		// 31st frame.
		Play(1);
		Assert.False(s.enemy.gunBam.isPlaying);
		Assert.True(s.wallEnemy.gunBam.isPlaying);
		GameObject shot = Find("Bullet");
		Assert.True(shot.GetComponent<BulletMove>().DamageWall);
		Play(30);
		Assert.Equal(25, shot.rigidbody.velocity.magnitude, 3);
		Assert.Null(Find("Damager"));
		Play(1);
		Assert.False(shot);
		Assert.NotNull(Find("Damager"));
	}

	[Fact]
	public void ATrackingShipFiresTwoRocketsThatTurnTowardThePlayer()
	{
		Scene s = Still();
		s.rocketEnemy.transform.position = new Vector3(0, 0, 60);
		Play(1);
		Assert.True(s.rocketEnemy.gunBam2.isPlaying);
		// Hiding the first tagged shot lets Find return the rocket.
		Find("Bullet").SetActive(false);
		GameObject rocket = Find("Bullet");
		Play(1);
		float before = rocket.transform.forward.x;
		// Moving the ship 20 to the right turns the rocket's forward x up by more than 0.03 in one
		// frame.
		s.player.transform.position = new Vector3(20, 0, 0);
		Play(1);
		Assert.True(rocket.transform.forward.x > before + 0.03f);
	}

	[Fact]
	public void ShipsAndShotsBehindThePlayerAreRemoved()
	{
		Scene s = Still();
		s.enemy.transform.position = new Vector3(0, 0, -20);
		GameObject far = Spawn(s.enemyShot, new Vector3(0, 0, -11));
		GameObject near = Spawn(s.enemyShot, new Vector3(0, 0, -9));
		Play(1);
		// The cutoff for shots lies between 9 and 11 units behind the ship, and an enemy 20 behind
		// is removed too.
		Assert.False(s.enemy);
		Assert.False(far);
		Assert.True(near);
	}

	[Fact]
	public void TheViewStopsAtItsLimitsAndRecentres()
	{
		Scene s = Still();
		Play(20, 1, 1);
		// Full mouse for 20 frames stops the view at 60 and 30. Then 200 frames at rest bring it
		// back exactly to 30 and 0.
		Assert.Equal(60, s.look.rotationX, 3);
		Assert.Equal(30, s.look.rotationY, 3);
		Play(200);
		Assert.Equal(30, s.look.rotationX);
		Assert.Equal(0, s.look.rotationY);
	}
}
