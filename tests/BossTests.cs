/*
 * Drives a boss stage through the Play helpers. A level is laid out from character rows and the
 * ship gets a large life. Scripted key presses and waits then advance time, and the assertions
 * inspect the scene's clones, the BulletEmitter's particles and the text that Play.Keys returns.
 * The second test counts BossAwake messages with a component added to the kernel clone.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
	/// <summary>Counts the BossAwake messages that reach the stage's objects.</summary>
	public class AwakeCounter : MonoBehaviour
	{
		public int count;
		void BossAwake() { count++; }
	}

	/// <summary>The craft at (2, 16), a shield at (8, 16), the kernel at (20, 16), a covering at
	/// (9, 13) and a sidekick at (14, 13).</summary>
	static void Start()
	{
		Play.Start();
		var aRows = new string[19];
		for (var i = 0; i < 19; i++) aRows[i] = "..............................";
		aRows[15] = "..0.....Y...........Z.........";
		aRows[18] = ".........X....W...............";
		Play.Stage(aRows);
		Play.ShipLife(100000);
		Play.ToPlay();
	}

	/// <summary>
	/// Looks only at particles still alive at the moment of the call, so a shot that has expired or
	/// hit something no longer counts.
	/// </summary>
	static bool Fired(Func<Vector3, bool> theKind) { return Play.Get<ParticleEmitter>("BulletEmitter").particles.Any(aShot => theKind(aShot.velocity)); }

	[Fact]
	public void ShieldWakesBossShellThenKernelFallAndStageClears()
	{
		Start();
		var aShell = GameObject.Find("BossShell(Clone)");
		Play.Keys("2.0");
		Assert.Equal(0f, aShell.rigidbody.velocity.y);
		Assert.Equal(0, Play.Get<ParticleEmitter>("BulletEmitter").particleCount);
		Play.Keys("space", "1.9");
		Assert.Null(GameObject.Find("BossShield(Clone)"));
		Assert.NotEqual(0f, aShell.rigidbody.velocity.y);
		Assert.True(Fired(aVelocity => aVelocity.x == -10 && aVelocity.y == 0));
		Assert.True(Fired(aVelocity => aVelocity.x == 0 && aVelocity.y == 5));
		Assert.True(Fired(aVelocity => Math.Abs(aVelocity.magnitude - 15) < 0.01f));
		var aKernel = GameObject.Find("BossKernelPrefab(Clone)").transform;
		Assert.True(aKernel.Find("FacePlane1").renderer.enabled);
		Play.ShootDown("BossShell(Clone)");
		Assert.False(aKernel.Find("FacePlane1").renderer.enabled);
		Assert.True(aKernel.Find("FacePlane2").renderer.enabled);
		Assert.NotNull(GameObject.Find("BossCovering(Clone)"));
		Play.ShootDown("BossKernelPrefab(Clone)");
		var aBlast = GameObject.Find("BossExplosion(Clone)").transform.position;
		Assert.Contains("Game cleard.", Play.Keys("1.0"));
		// Vector3.Equals compares exactly, so the aftershock must sit at the very position the
		// boss explosion had.
		Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(ExplosionAction)).Cast<ExplosionAction>(), aAfterShock => aAfterShock.gameObject.name == "Explosion(Clone)" && aAfterShock.transform.position.Equals(aBlast));
		Assert.Null(GameObject.Find("BossCovering(Clone)"));
		Assert.Null(GameObject.Find("BossSidekick(Clone)"));
		Assert.Contains("170,185 ◆", Play.Keys("1.5"));
	}

	[Fact]
	public void OnlyTheFirstShieldBrokenWakesTheBoss()
	{
		Play.Start();
		Play.Line("..0.....Y.Y.........Z.........");
		Play.ShipLife(100000);
		Play.ToPlay();
		var aCounter = GameObject.Find("BossKernelPrefab(Clone)").AddComponent<AwakeCounter>();
		Play.Keys("space", "1.0");
		Assert.Equal(1, aCounter.count);
		// Breaking the second shield must not send BossAwake again, so the count stays at one.
		Play.Keys("space", "1.0");
		Assert.Null(GameObject.Find("BossShield(Clone)"));
		Assert.Equal(1, aCounter.count);
	}
}
