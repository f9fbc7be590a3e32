/*
 * Checks deployment, flight and view follow, wall contact damage, both shot kinds, craft loss and
 * redeploy, esc abort and the damage-line toggle. Every test runs on the small stage built by the
 * local Start.
 */
using UnityEngine;
using Xunit;

public class PlayTests
{
	/// <summary>The craft starts at (1, 28) over a floor whose top is at y 24.5.</summary>
	static void Start()
	{
		Play.Start();
		// The '0' cell at row 3, column 1 is the start. The bottom row of '1' cells is the floor.
		Play.Stage("..........", "..........", "..........", ".0........", "..........", "..........", "..........", "1111111111");
	}

	[Fact]
	public void SpaceInMenuBuildsStageAndDeploysCraftAtStartCell()
	{
		Start();
		var aScreen = Play.ToPlay();
		Assert.Equal(new Vector3(1, 28, 0), Play.ship.transform.position);
		// Grid lines of the screen print: the craft's cell and the floor row below it.
		Assert.Contains("......B.S........\n", aScreen);
		Assert.Contains("......BBBBBBBBBBB\n", aScreen);
		Assert.False(Play.Get<Renderer>("MaskPlane").enabled);
		Assert.Contains("35,35 矢印キーで移動", aScreen);
		Assert.Contains("25,525 Test", aScreen);
		// The control hint is gone 10 s later.
		Assert.DoesNotContain("矢印キーで移動", Play.Keys("10.0"));
	}

	[Fact]
	public void ArrowsFlyTheCraftAndTheViewFollows()
	{
		Start();
		Play.ToPlay();
		Play.Keys("0.5 right", "0.5 up");
		var aPosition = Play.ship.transform.position;
		Assert.InRange(aPosition.x, 3.5f, 4.2f);
		Assert.InRange(aPosition.y, 30.7f, 31.2f);
		// The player object moves with the ship, which keeps the view centred on it.
		Assert.Equal(aPosition, Game.player.transform.position);
		// Between two cells the craft's box covers none whole; the view still shows it at its centre.
		Play.Keys("0.1 down");
		Assert.InRange(Play.ship.transform.position.y, 30.3f, 30.5f);
		Assert.Equal('S', Game.Screen().Split('\n')[6][8]);
	}

	[Fact]
	public void WallStopsCraftAndCostsOnePerQuarterSecondOfContact()
	{
		Start();
		Play.ToPlay();
		// One second down lands the craft on the floor and starts contact damage.
		Play.Keys("1.0 down");
		Assert.Equal(24.75f, Play.ship.transform.position.y, 3);
		var aScore = Play.Score();
		Assert.InRange(aScore, 1, 3);
		Play.Keys("1.0 down");
		// Another full second of contact adds exactly 4, one per 0.25 s.
		Assert.Equal(aScore + 4, Play.Score());
		Play.Keys("0.3 up", "1.0 down");
		// The range allows for time spent flying back down to the floor.
		Assert.InRange(Play.Score(), aScore + 6, aScore + 8);
	}

	[Fact]
	public void SpaceFiresThreeWayOnceAndCtrlFiresCluster()
	{
		Start();
		Play.ToPlay();
		var aBullets = Play.Get<ParticleEmitter>("BulletEmitter");
		// A single 0.5 s step with space held fires one three-way volley, not one per frame.
		Play.Keys("0.5 space");
		Assert.Equal(3, aBullets.particleCount);
		Assert.Contains("25,525 Test", Play.Keys("0.6"));
		// After 0.6 s all three have expired.
		Assert.Equal(0, aBullets.particleCount);
		Play.Keys("ctrl", "0.1");
		Assert.Equal(16, aBullets.particleCount);
	}

	[Fact]
	public void LostCraftExplodesAddsFinalLossAndRedeploys()
	{
		Start();
		Play.ToPlay();
		Play.Keys("31.0");
		var aSlave = Play.ship.GetComponent<CollisionActionB>();
		var aDamage = new[] { 1, 0, 7, 3, 5, 9 };
		var aScore = 0;
		for (var aType = 0; aType < 6; aType++) {
			// Calling the collision handler directly adds 1, 0, 7, 3, 5 and 9 for types 0 to 5.
			aSlave.CollisionOccured(aType);
			Play.Keys("");
			aScore += aDamage[aType];
			Assert.Equal(aScore, Play.Score());
		}
		aSlave.CollisionOccured(6);
		Play.Keys("");
		// 145 more, then the final loss: 100 life + 70 overkill - 30 for the time alive.
		Assert.Equal(aScore + 145 + 140, Play.Score());
		Assert.Null(Play.ship);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		// The craft is still gone after 1.5 s and is back at the start cell 1 s later.
		Play.Keys("1.5");
		Assert.Null(Play.ship);
		Play.Keys("1.0");
		Assert.Equal(new Vector3(1, 28, 0), Play.ship.transform.position);
	}

	[Fact]
	public void EscAbortsToMenuWithoutRecord()
	{
		Start();
		Play.ToPlay();
		Play.Keys("1.0 down");
		var aScreen = Play.Keys("esc", "0.3");
		Assert.Contains("25,525 Game aborted.", aScreen);
		Assert.True(Play.Get<Renderer>("MaskPlane").enabled);
		aScreen = Play.Keys("2.0");
		Assert.Contains("170,185 ◆", aScreen);
		Assert.DoesNotContain("Records", aScreen);
		Assert.Null(Play.ship);
		// The aborted game leaves only an empty record under the stage's header.
		Assert.Equal("01Test 99999999 99999999 99999999 99999999 99999999 99999999 99999999", PlayerPrefs.GetString("UserPrefs_Record1", ""));
	}

	[Fact]
	public void ZeroKeyTogglesDamageLine()
	{
		Start();
		Play.ToPlay();
		Play.Keys("1.0 down");
		// The first press hides the damage line and the second shows it again.
		Assert.DoesNotContain("damage >", Play.Keys("0"));
		Assert.Contains("damage >", Play.Keys("0"));
	}
}
