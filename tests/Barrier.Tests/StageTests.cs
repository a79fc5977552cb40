/*
 * Plays the Bridge scene at chosen levels and checks lanes, speed, the timer text, barriers,
 * traps, enemies and their rockets, the arrow lock, the menu and console, the tutorial and the
 * credits. Most tests start through Stage, which saves Tutorial = 1, turns barrier spawning off
 * before the first frame and enemy spawning off after half a second; a test that needs either
 * turns it back on. Pass places one pooled barrier by hand and activates it, and Fire answers the
 * lock's arrows until a car rocket is active. Results are read from static fields such as
 * CarScript.dead and MotorScript.blocked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests : System.IDisposable
{
	public void Dispose() => Play.NoErrors();

	/// <summary>
	/// Both look the object up on every access, so they follow whichever scene was loaded last.
	/// </summary>
	static Transform player => GameObject.Find("Player").transform;
	static Transform motor => GameObject.Find("Motor").transform;

	// A stage without barriers or enemies, unless a test brings them.
	static BarrierScript Stage(int level, params (string, object)[] prefs)
	{
		// Tutorial is appended after the caller's prefs, and Play.Load writes them in order, so it
		// always ends up 1; the cast makes the tuple match (string, object).
		Play.Load("Bridge", level, prefs.Append(("Tutorial", (object)1)).ToArray());
		var barrier = Play.Get<BarrierScript>();
		barrier.spawnBarrier = false;
		Play.Wait(0.5f);
		// Enemy spawning is switched off only after the half-second wait.
		barrier.spawnEnemy = false;
		return barrier;
	}

	static void Pass(Transform barrier, float x)
	{
		// Only x is chosen by the caller; y is -1 and z is 20.
		barrier.position = new Vector3(x, -1, 20);
		barrier.gameObject.SetActive(true);
	}

	// Enters the arrows the lock shows until it fires: one more arrow after the three.
	static void Fire()
	{
		var arrows = Play.Get<LockScript>().childs;
		var rockets = Play.Get<CarScript>().rockets;
		while (!rockets.Any(r => r.gameObject.activeSelf))
		{
			// The first arrow not yet showing "+" is the one to answer: ">" means right, any other
			// text left. Once all show "+", next is null and a left arrow is pressed, the extra
			// arrow that fires.
			var next = arrows.FirstOrDefault(a => a.guiText.text != "+");
			Play.Key(next != null && next.guiText.text == ">" ? KeyCode.RightArrow : KeyCode.LeftArrow);
			// The loop ends only when one of the car's rockets is active.
			Play.Wait(0.4f);
		}
	}

	[Fact]
	public void ThePlayerFollowsEachLaneChangeAndTheSpeedGrows()
	{
		Stage(2);
		Assert.Equal(20, MotorScript.speed);
		Play.Key(KeyCode.LeftArrow);
		Play.Wait(1);
		Play.Key(KeyCode.LeftArrow);
		Play.Wait(1);
		// Two left lane changes put the motor at exactly -20 (checked to 3 decimals); the player
		// only has to reach it to the nearest unit.
		Assert.Equal(-20, motor.position.x, 3);
		Assert.Equal(-20, player.position.x, 0);
		// A touch on the right quarter of the screen moves one lane right, back to -10, and sets
		// the tablet flag.
		Play.Touch(TouchPhase.Began, Screen.width * 0.75f);
		Play.Wait(1);
		Assert.True(CarScript.tablet);
		Assert.Equal(-10, player.position.x, 0);
		// Setting the level timer to 15 s must raise the speed from 20 to 30 within 0.2 s.
		TimerScript.lvlTimer = 15;
		Play.Wait(0.2f);
		Assert.Equal(30, MotorScript.speed, 0);
	}

	[Fact]
	public void TheTimerShowsEachStageStartsInSlowMotionAnd30SecondsUnlockTheNextLevel()
	{
		Stage(1, ("Progress Int", 1));
		var timer = Play.Get<TimerScript>();
		Assert.True(CameraScript.on);
		Assert.Matches(@"^00:\d\d$", timer.tMesh.text);
		TimerScript.lvlTimer = 14.99f;
		// Crossing 15 s must drop the time scale below 0.1 within half a second.
		Assert.True(Play.Until(() => Time.timeScale < 0.1f, 0.5f));
		TimerScript.lvlTimer = 29.99f;
		// Crossing 30 s raises the saved progress from 1 to 2.
		Assert.True(Play.Until(() => PlayerPrefs.GetInt("Progress Int") == 2, 5));
	}

	[Fact]
	public void TheTimerWritesSecondsAndHundredths()
	{
		Stage(1);
		var timer = Play.Get<TimerScript>();
		TimerScript.lvlTimer = 3.0625f;
		Play.Wait(0.01f);
		// 3.0625 s prints as seconds "03", then the hundredths 6.25 cut to "06".
		Assert.Equal("03:06", timer.tMesh.text);
		TimerScript.lvlTimer = 12.5f;
		Play.Wait(0.01f);
		// 12.5 s gives "12" and hundredths 50, so "12:50".
		Assert.Equal("12:50", timer.tMesh.text);
	}

	[Fact]
	public void BarriersKillInTheLaneShakeNearByAndSideBarriersAndTrapsBlock()
	{
		var barriers = Stage(1).barriers;
		var timer = Play.Get<TimerScript>();
		// A barrier 8 units to the side only shakes the camera past 0.5 and leaves the player
		// alive.
		Pass(barriers[0], player.position.x + 8);
		Assert.True(Play.Until(() => CameraScript.shakeMgt > 0.5f, 1));
		Assert.False(CarScript.dead);

		// Barrier 6 placed 20 units aside must block the motor, and the timer text then shows
		// "blocked".
		Pass(barriers[6], player.position.x + 20);
		Assert.True(Play.Until(() => MotorScript.blocked, 1));
		Play.Wait(0.1f);
		Assert.Equal("blocked", timer.tMesh.text);
		Play.Key(KeyCode.X);
		// The X key clears the block on the frame it is pressed.
		Assert.False(MotorScript.blocked);

		Pass(barriers[4], 0);
		// Barrier 4 is placed at 7 times its x scale beside the player; Fire2 then clears the
		// block it causes.
		Pass(barriers[4], player.position.x + 7 * barriers[4].localScale.x);
		Assert.True(Play.Until(() => MotorScript.blocked, 1));
		Play.Button("Fire2");
		Assert.False(MotorScript.blocked);
		Assert.False(CarScript.dead);

		Pass(barriers[1], player.position.x);
		// Barrier 1 placed at the player's own x kills within a second.
		Assert.True(Play.Until(() => CarScript.dead, 1));
	}

	[Fact]
	public void ATrapInThePlayersLaneBreaks()
	{
		var barriers = Stage(2).barriers;
		Pass(barriers[6], player.position.x + 5);
		// On level 2 barrier 6 placed 5 units from the player breaks, creating a TrapBroke object,
		// without blocking or killing.
		Assert.True(Play.Until(() => GameObject.Find("TrapBroke"), 1));
		Assert.False(MotorScript.blocked);
		Assert.False(CarScript.dead);
	}

	[Fact]
	public void EachLevelSpawnsItsOwnBarriers()
	{
		// Levels 0 and 3, 1 and 4, 2, 5 and 6 share their patterns.
		for (int level = 0; level < 3; level++)
		{
			var barrier = Stage(level);
			// The spawner is moved to z = 100000 and each active barrier is switched off after it
			// is recorded, so the same barriers can spawn again during the 40 s run.
			barrier.transform.position = new Vector3(0, 0, 100000);
			barrier.spawnBarrier = true;
			var seen = new bool[7];
			for (int i = 0; i < 80; i++)
			{
				Play.Wait(0.5f);
				foreach (var b in barrier.barriers.Where(b => b.gameObject.activeSelf))
				{
					seen[System.Array.IndexOf(barrier.barriers, b)] = true;
					b.gameObject.SetActive(false);
				}
			}
			Assert.False(CarScript.dead);
			// Barrier 6 must appear only on level 2, barrier 5 on levels 1 and 2, and barrier 0 on
			// every level.
			Assert.Equal(level == 2, seen[6]);
			Assert.Equal(level != 0, seen[5]);
			Assert.True(seen[0]);
		}
	}

	[Fact]
	public void EnemiesComeAfterOneSecondOnLevels3To6Only()
	{
		// Barriers stay on here; after 2 s level 2 has no active enemy and level 3 has at least
		// one.
		Play.Load("Bridge", 2, ("Tutorial", 1));
		Play.Wait(2);
		Assert.DoesNotContain(BarrierScript.enemies, e => e.activeSelf);
		Play.Load("Bridge", 3, ("Tutorial", 1));
		Play.Get<BarrierScript>().spawnBarrier = false;
		Play.Wait(2);
		Assert.Contains(BarrierScript.enemies, e => e.activeSelf);
	}

	[Fact]
	public void EnemyRocketsMissAfterALaneChangeAndKillWhereThePlayerStayed()
	{
		Play.Load("Bridge", 3, ("Tutorial", 1));
		Play.Get<BarrierScript>().spawnBarrier = false;
		var rockets = Play.All<EnemyRocket>().ToList();
		// An aimed rocket shows its mark; a left lane change must make that rocket disappear
		// without a kill.
		Assert.True(Play.Until(() => rockets.Any(r => r.mark.gameObject.activeSelf), 10));
		var aimed = rockets.First(r => r.mark.gameObject.activeSelf);
		Play.Key(KeyCode.LeftArrow);
		Assert.True(Play.Until(() => !aimed.gameObject.activeSelf, 3));
		Assert.False(CarScript.dead);
		// Without further keys, a later rocket must kill the player within 20 s.
		Assert.True(Play.Until(() => CarScript.dead, 20));
	}

	[Fact]
	public void AnEnemyOnLevel0FiresAgainAfterItsFirstVolley()
	{
		Stage(0);
		var enemy = BarrierScript.enemies[0];
		enemy.SetActive(true);
		var rockets = enemy.GetComponent<Enemy>().rockets.Select(r => r.GetComponent<EnemyRocket>()).ToList();
		int volleys = 0;
		bool firing = false;
		// Steps out of each lane a rocket marks, as a player would.
		Assert.True(Play.Until(() =>
		{
			// Input.Press inside the predicate takes effect on the next frame: the player steps
			// left from a lane with x above 0 and right otherwise.
			if (rockets.Any(r => r.mark.gameObject.activeSelf && Mathf.Abs(r.mark.position.x - motor.position.x) < 5))
				Input.Press(motor.position.x > 0 ? KeyCode.LeftArrow : KeyCode.RightArrow);
			bool now = rockets.Any(r => r.gameObject.activeSelf);
			// A volley is counted on each change from no active rocket to some active rocket, so
			// the wait ends at the start of the second.
			if (now && !firing) volleys++;
			firing = now;
			return volleys == 2;
		}, 15));
		Assert.False(CarScript.dead);
	}

	[Fact]
	public void ARockKillsAnEnemy()
	{
		var barrier = Stage(3);
		barrier.spawnEnemy = true;
		Assert.True(Play.Until(() => BarrierScript.enemies.Any(e => e.activeSelf), 3));
		var enemy = BarrierScript.enemies.First(e => e.activeSelf);
		barrier.barriers[0].gameObject.SetActive(true);
		// Barrier 0 placed 5 units ahead of the enemy must kill it within 0.1 s.
		barrier.barriers[0].position = enemy.transform.position + Vector3.forward * 5;
		Play.Wait(0.1f);
		Assert.True(enemy.GetComponent<Enemy>().dead);
	}

	[Fact]
	public void TheLockFiresARocketThatKillsTheNearestEnemyAhead()
	{
		var barrier = Stage(3);
		barrier.spawnEnemy = true;
		Assert.True(Play.Until(() => BarrierScript.enemies.Any(e => e.activeSelf && e.transform.position.z > 5), 5));
		Fire();
		// Exactly one car rocket is active after the lock fires, and its target is an enemy beyond
		// z = 5.
		var rocket = Play.Get<CarScript>().rockets.Single(r => r.gameObject.activeSelf).GetComponent<RocketScript>();
		var target = rocket.target.GetComponent<Enemy>();
		Assert.True(target.transform.position.z > 5);
		Assert.True(Play.Until(() => target.dead, 3));
	}

	[Fact]
	public void AWrongArrowClearsTheLock()
	{
		Stage(1);
		var arrows = Play.Get<LockScript>().childs;
		var first = arrows[0].guiText.text;
		Play.Key(first == "<" ? KeyCode.LeftArrow : KeyCode.RightArrow);
		Assert.Equal("+", arrows[0].guiText.text);
		Play.Wait(0.5f);
		// Pressing the opposite of the second arrow must restore the first arrow's text and fire
		// nothing.
		Play.Key(arrows[1].guiText.text == "<" ? KeyCode.RightArrow : KeyCode.LeftArrow);
		Assert.Equal(first, arrows[0].guiText.text);
		Assert.DoesNotContain(Play.Get<CarScript>().rockets, r => r.gameObject.activeSelf);
	}

	[Fact]
	public void FindTargetTakesTheNearestActiveEnemyBeyondZ5()
	{
		Stage(3);
		var enemies = BarrierScript.enemies;
		enemies[0].SetActive(true);
		enemies[1].SetActive(true);
		enemies[0].transform.position = new Vector3(30, 0, 30);
		enemies[1].transform.position = new Vector3(2, 0, 4);
		// enemies[2] is nearest but stays inactive, and enemies[1] at z = 4 is not beyond 5, so
		// the first lookup must return enemies[0].
		enemies[2].transform.position = new Vector3(1, 0, 30);
		var car = Play.Get<CarScript>();
		Assert.Same(enemies[0], car.FindTarget());
		enemies[1].transform.position = new Vector3(2, 0, 6);
		// At z = 6 enemies[1] qualifies and is nearer than enemies[0] at (30, 0, 30).
		Assert.Same(enemies[1], car.FindTarget());
	}

	[Fact]
	public void MenuAndConsoleSlideInAndTheSecondCodeUnblocks()
	{
		Stage(1);
		var menu = Play.Get<InGameMenu>();
		Play.Key(KeyCode.M);
		Assert.True(InGameMenu.menu);
		// The menu slows time below 0.2 at once; its camera widens past 0.75 of the screen within
		// a second.
		Assert.True(Time.timeScale < 0.2f);
		Play.Wait(1);
		Assert.True(menu.camera.rect.width > 0.75f);
		Assert.True(menu.mObj.activeSelf);
		Play.Key(KeyCode.M);
		Assert.False(InGameMenu.menu);

		Play.Wait(1);
		// The block is set by message; clicking every code key 0.3 s apart must clear it and close
		// the menu.
		motor.SendMessage("Blocked", true);
		Play.Key(KeyCode.C);
		Play.Wait(1);
		Assert.True(menu.cObj.activeSelf);
		foreach (var key in menu.codeKeys)
		{
			Play.Click(menu.camera, key.position);
			Play.Wait(0.3f);
		}
		Assert.False(MotorScript.blocked);
		Assert.False(InGameMenu.menu);
	}

	[Fact]
	public void TheFirstRunOfLevel0WalksThroughTheTutorial()
	{
		// Without a saved Tutorial flag, level 0 starts the tutorial with the camera flag off.
		Play.Load("Bridge", 0);
		var timer = Play.Get<TimerScript>();
		Play.Wait(1);
		Assert.Equal(timer.tutText[0], timer.tut.text);
		Assert.False(CameraScript.on);
		foreach (var key in new[] { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.LeftArrow })
		{
			Play.Key(key);
			Play.Wait(1);
		}
		// Three arrows reach tutorial step 3, where the enemy is shown and the level timer stays
		// at 0.
		Assert.Equal(timer.tutText[3], timer.tut.text);
		Assert.True(timer.enemy.activeSelf);
		Assert.Equal(0, TimerScript.lvlTimer);
		Fire();
		// Firing at the enemy moves the tutorial to step 5, which blocks the motor until X is
		// pressed.
		Assert.True(Play.Until(() => TimerScript.tutStep == 5, 3));
		Assert.True(MotorScript.blocked);
		Play.Wait(0.5f);
		Assert.Equal(timer.tutText[5], timer.tut.text);
		Play.Key(KeyCode.X);
		Assert.False(MotorScript.blocked);
		// Finishing the tutorial saves Tutorial = 1, clears its text and starts the timer.
		Assert.True(Play.Until(() => PlayerPrefs.GetInt("Tutorial") == 1, 2));
		Assert.Null(timer.tut.text);
		Play.Wait(0.5f);
		Assert.True(TimerScript.lvlTimer > 0);
		Assert.True(CameraScript.on);
	}

	[Fact]
	public void Level6EndsWithTheCreditsAndReturnsToTheTitle()
	{
		Play.Load("Bridge", 6, ("Tutorial", 1));
		var timer = Play.Get<TimerScript>();
		Play.Wait(0.1f);
		// Passing 30 s on level 6 starts the credits, with the camera flag off and no active
		// barriers.
		TimerScript.lvlTimer = 30.5f;
		Assert.True(Play.Until(() => timer.tut.text == timer.creText[0], 5));
		Assert.False(CameraScript.on);
		Assert.DoesNotContain(Play.Get<BarrierScript>().barriers, b => b.gameObject.activeSelf);
		float time = TimerScript.lvlTimer;
		Assert.True(Play.Until(() => timer.tut.text == timer.creText[3], 15));
		// The level timer must not move while the credits run.
		Assert.Equal(time, TimerScript.lvlTimer);
		Assert.True(Play.Until(() => Play.loads.Count == 2, 5));
		// After the credits the Title scene is built, with TitleScript on the main camera.
		Assert.NotNull(Camera.main.GetComponent<TitleScript>());
	}

	[Fact]
	public void VictoryRunsToFriendshipOnLevel6()
	{
		Play.Load("Bridge", 6, ("Tutorial", 1));
		var victory = GameObject.Find("Victory");
		Assert.True(Play.Until(() => victory.guiText.text == "FRIENDSHIP", 25));
	}
}
