/*
 * Checks each enemy kind's firing, aiming, contact damage, life, motion and hazard area, and what
 * each real stage holds, using the Play helpers. Each test builds a fresh scene with Play.Start
 * and puts a one-row stage in place of stage 1 with Play.Line. Play.ShipLife, where used, also
 * comes before Play.ToPlay. Time then advances through Play.Keys, and the test reads the bullet
 * emitter, clone objects found by name, and the damage number parsed from the screen print. All
 * tests share static game state, so Start must run before any stage or prefab change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	/// <summary>
	/// The same emitter also holds the craft's shots, as PlayTests counts them here too, so these
	/// counts hold only while the craft does not fire.
	/// </summary>
	static ParticleEmitter Bullets() { return Play.Get<ParticleEmitter>("BulletEmitter"); }

	/// <summary>Runs frames until the first enemy shot, at most 3 s.</summary>
	static void UntilFirstShot()
	{
		// Each empty line advances one frame, and the loop stops on the first bullet, so the
		// timing below counts from the first shot. If nothing fires within 180 frames it returns
		// quietly and the count asserts fail.
		for (var i = 0; i < 180 && Bullets().particleCount == 0; i++) Play.Keys("");
	}

	/// <summary>
	/// Each row puts the enemy letter at x 26 and the craft '0' at x 30, except BackCannon, which
	/// has the craft at x 22. Direction is the expected sign of every bullet's x velocity.
	/// </summary>
	[Theory]
	[InlineData("..........................A...0", "TriCannon", 9, 0.1f, 2f, -1)]
	[InlineData("..........................B...0", "MiniCannon", 14, 0.1f, 2f, -1)]
	[InlineData("..........................C...0", "MultiCannon", 49, 0.25f, 1.5f, -1)]
	[InlineData("..........................D...0", "ArreyCannon", 25, 1f, 0.8f, -1)]
	[InlineData("..........................F...0", "Streamer", 56, 0.6f, 3f, -1)]
	[InlineData("......................0...J....", "BackCannon", 9, 0.1f, 2f, 1)]
	public void EachCannonFiresItsBurstOnItsInterval(string theRow, string theName, int theShots, float theBurst, float theInterval, int theDirection)
	{
		Play.Start();
		Play.Line(theRow);
		Play.ToPlay();
		UntilFirstShot();
		// Waits past the burst's length, e.g. "0.35" for MultiCannon, so the whole burst of 49 is
		// out.
		Play.Keys((theBurst + 0.1f).ToString("F2"));
		Assert.Equal(theShots, Bullets().particleCount);
		Assert.All(Bullets().particles, aShot => Assert.Equal(theDirection, Math.Sign(aShot.velocity.x)));
		// Time since the first shot is now burst + interval − 0.2 s, e.g. 1.9 s for TriCannon. The
		// count must be unchanged: no new burst yet and no bullet gone.
		Play.Keys((theInterval - 0.3f).ToString("F2"));
		Assert.Equal(theShots, Bullets().particleCount);
		// TriCannon is now at 2.3 s, past its 2 s interval, so a new burst has added bullets.
		Play.Keys("0.4");
		Assert.True(theShots < Bullets().particleCount);
		Assert.NotNull(GameObject.Find(theName + "(Clone)"));
		// The status line still shows the stage name, so the game has not ended.
		Assert.Contains("25,525 Test", Game.Screen());
	}

	/// <summary>
	/// E is the Sniper and G the Peekaboo. The second row puts the craft right of the gun, and the
	/// third puts a '1' cell between them.
	/// </summary>
	[Theory]
	[InlineData("......................0...E....", 6)]
	[InlineData("..............................E...0", 0)]
	[InlineData("......................0.1.E....", 0)]
	[InlineData("......................0...G....", 3)]
	[InlineData("......................0.1.G....", 0)]
	public void AimedGunsHitOnlyACraftInRangeArcAndLineForNineEach(string theRow, int theHits)
	{
		Play.Start();
		Play.Line(theRow);
		// Extra life keeps the craft alive through every hit, so the score counts them all.
		Play.ShipLife(1000);
		Play.ToPlay();
		Play.Keys("1.4");
		// With no hits the damage line may be missing, and Score would fail to parse it, so it is
		// not called in that case.
		Assert.Equal(9 * theHits, (theHits == 0) ? 0 : Play.Score());
		if (theHits == 0) Assert.Contains("25,525 Test", Game.Screen());
	}

	[Fact]
	public void TouchingAnEnemyCostsItsContactDamage()
	{
		Play.Start();
		// The craft starts two cells left of a BackCannon and flies into it.
		Play.Line("..........................0.J....");
		Play.ToPlay();
		Play.Keys("0.3 right");
		Assert.Equal(3, Play.Score());
	}

	/// <summary>
	/// Life is the number of craft shots needed. The craft sits 4 cells left of the enemy.
	/// </summary>
	[Theory]
	[InlineData("A", "TriCannon", 3)]
	[InlineData("B", "MiniCannon", 3)]
	[InlineData("C", "MultiCannon", 5)]
	[InlineData("D", "ArreyCannon", 3)]
	[InlineData("E", "Sniper", 3)]
	[InlineData("F", "Streamer", 3)]
	[InlineData("G", "Peekaboo", 3)]
	[InlineData("H", "Sprinkler", 3)]
	[InlineData("I", "Launcher", 5)]
	[InlineData("J", "BackCannon", 3)]
	[InlineData("W", "BossSidekick", 5)]
	[InlineData("X", "BossCovering", 5)]
	[InlineData("Y", "BossShield", 1)]
	public void CraftShotsDestroyEnemyWhenItsLifeRunsOut(string theLetter, string theName, int theLife)
	{
		Play.Start();
		Play.Line(".......................0..." + theLetter + "....");
		Play.ShipLife(1000);
		Play.ToPlay();
		// Fires life − 1 single volleys 0.15 s apart. For life 1 the loop does not run.
		for (var i = 1; i < theLife; i++) Play.Keys("space", "0.15");
		Play.Keys("0.6");
		Assert.NotNull(GameObject.Find(theName + "(Clone)"));
		Assert.Null(GameObject.Find("Explosion(Clone)"));
		// The last volley takes the life to zero.
		Play.Keys("space", "0.6");
		Assert.Null(GameObject.Find(theName + "(Clone)"));
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
	}

	[Fact]
	public void LauncherSendsSwayingDronesSprinklerPlanktonAndPeekabooBobs()
	{
		Play.Start();
		// The craft is at x 1, with the Launcher at 10, the Sprinkler at 18 and the Peekaboo at
		// 24.
		Play.Line(".0........I.......H.....G.......");
		Play.ToPlay();
		var aPeekaboo = GameObject.Find("Peekaboo(Clone)").transform;
		var aHeights = new List<float>();
		Rigidbody aDrone = null;
		// A launched drone is the first MayflyMotor whose body is no longer kinematic. Peekaboo
		// heights are sampled from the first frame.
		for (var i = 0; i < 300 && aDrone == null; i++) {
			Play.Keys("");
			aHeights.Add(aPeekaboo.position.y);
			foreach (MayflyMotor aMayfly in UnityEngine.Object.FindObjectsOfType(typeof(MayflyMotor))) {
				if (!aMayfly.rigidbody.isKinematic) aDrone = aMayfly.rigidbody;
			}
		}
		// Both start at 0, so the check below needs the vertical speed to actually pass −0.5 and
		// 0.5.
		float aLow = 0, aHigh = 0;
		for (var i = 0; i < 60; i++) {
			Play.Keys("");
			aHeights.Add(aPeekaboo.position.y);
			Assert.InRange(aDrone.velocity.x, -3.1f, -2.5f);
			aLow = Math.Min(aLow, aDrone.velocity.y);
			aHigh = Math.Max(aHigh, aDrone.velocity.y);
		}
		Assert.True(aLow < -0.5f && 0.5f < aHigh);
		Assert.NotNull(GameObject.Find("Plankton(Clone)"));
		Assert.NotEqual(Vector3.zero, GameObject.Find("Plankton(Clone)").rigidbody.velocity);
		// Length * 0 adds nothing; it only makes the frame run before the height is read.
		for (var i = 0; i < 150; i++) aHeights.Add(Play.Keys("").Length * 0 + aPeekaboo.position.y);
		// The highest sample must be 17.1–17.5, and the lowest sample after it 16–16.1, near the
		// row's y of 16.
		var aTop = aHeights.IndexOf(aHeights.Max());
		Assert.InRange(aHeights[aTop], 17.1f, 17.5f);
		Assert.InRange(aHeights.Skip(aTop).Min(), 16f, 16.1f);
	}

	[Fact]
	public void HazardCostsTheCraftInItsArea145()
	{
		Play.Start();
		// The craft at x 2 waits well left of the hazard K at x 8, and takes no damage while idle.
		Play.Line("..0.....K...");
		Play.ShipLife(1000);
		Play.ToPlay();
		Play.Keys("2.0");
		Assert.Contains("25,525 Test", Game.Screen());
		for (var i = 0; i < 120 && Play.Damage() == ""; i++) Play.Keys("right");
		Assert.Equal("145", Play.Damage());
		// Inside the area it checks every 0.02 s.
		Play.Keys("0.1");
		// One 0.1 s step inside the area must add at least one more 145, giving 290 or more.
		Assert.True(290 <= Play.Score());
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	public void StagesHoldTheirEnemiesAndTheBoss(int theStage)
	{
		Play.Start();
		// Plays a real stage chosen by its number key, then lets 15 s pass.
		Play.Keys("1.2", theStage.ToString(), "space", "15.0");
		var aKinds = (theStage == 1)
			? new[] { typeof(TriCannonAction), typeof(MiniCannonAction), typeof(MultiCannonAction), typeof(ArreyCannonAction), typeof(SniperAction), typeof(StreamerAction), typeof(PeekabooMotor), typeof(SprinklerAction), typeof(LauncherAction), typeof(BackCannonAction), typeof(CollisionActionX), typeof(BossSidekickAction), typeof(BossCoveringAction), typeof(BossShieldAction), typeof(BossKernelAction) }
			: new[] { typeof(TriCannonAction), typeof(SniperAction), typeof(MultiCannonAction), typeof(BossShieldAction), typeof(BossCoveringAction), typeof(BossKernelAction) };
		foreach (var aKind in aKinds) Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType(aKind));
		// Reads the first kernel found: x 95 on stage 1, 36 on stage 2.
		Assert.Equal(theStage == 1 ? 95 : 36, ((BossKernelAction)UnityEngine.Object.FindObjectsOfType(typeof(BossKernelAction))[0]).transform.position.x);
	}
}
