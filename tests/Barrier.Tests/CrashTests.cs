/*
 * Plays the Bridge scene until the player dies, then checks the crash screen's text, saved
 * records, letter colours and exits. Crash loads a level with the given prefs plus Tutorial 1. It
 * stops barrier spawning at once and enemy spawning after half a second. Die then sets the level
 * time and presses Escape, which must leave the crash screen active. Each test ends with Dispose
 * calling Play.NoErrors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CrashTests : System.IDisposable
{
	public void Dispose() => Play.NoErrors();

	static Crashed Crash(int level, float time, params (string, object)[] prefs)
	{
		Play.Load("Bridge", level, prefs.Append(("Tutorial", (object)1)).ToArray());
		var barrier = Play.Get<BarrierScript>();
		barrier.spawnBarrier = false;
		Play.Wait(0.5f);
		barrier.spawnEnemy = false;
		return Die(time);
	}

	static Crashed Die(float time)
	{
		TimerScript.lvlTimer = time;
		Play.Key(KeyCode.Escape);
		var crashed = Play.Get<Crashed>();
		Assert.True(crashed.gameObject.activeSelf);
		Play.Wait(1);
		return crashed;
	}

	[Fact]
	public void DeathSavesTheRecordAndXRestartsTheLevel()
	{
		// A time of 3.0625 replaces the stored 3. The second death at 2.5 keeps 3.0625 and shows
		// both times.
		var crashed = Crash(1, 3.0625f, ("NewRecord1", 3f));
		Assert.Equal(3.0625f, PlayerPrefs.GetFloat("NewRecord1"));
		Assert.Equal("new record 03:06", crashed.textMesh.text);
		Play.Key(KeyCode.X);
		Assert.True(Play.Until(() => !crashed.gameObject.activeSelf, 1));
		Assert.False(CarScript.dead);
		Play.Wait(0.5f);
		Assert.True(TimerScript.lvlTimer > 0);

		Die(2.5f);
		Assert.Equal("time 02:50/03:06", crashed.textMesh.text);
		Assert.Equal(3.0625f, PlayerPrefs.GetFloat("NewRecord1"));
	}

	[Fact]
	public void AnEarlyDeathOnLevel0AsksToTapOnBlack()
	{
		Assert.Equal("tap on black", Crash(0, 14.5f).textMesh.text);
	}

	[Fact]
	public void TheCrashScreenColoursTheLettersByProgress()
	{
		var crashed = Crash(2, 1, ("Progress Int", 2), ("NewRecord0", 61f), ("NewRecord1", 31f));
		var faces = crashed.letters.Select(Play.Face).ToArray();
		Assert.Equal(Color.magenta, faces[0]);
		Assert.Equal(Color.cyan, faces[1]);
		Assert.All(faces.Skip(3), face => Assert.Equal(Color.black, face));
	}

	[Fact]
	public void EscapeGoesBackToTheTitle()
	{
		Crash(1, 2);
		Play.Key(KeyCode.Escape);
		Assert.True(Play.Until(() => Play.loads.Count == 2, 2));
		Assert.Equal(-1, TitleScript.levelIndex);
		Assert.NotNull(Camera.main.GetComponent<TitleScript>());
	}

	[Fact]
	public void ALetterIsChosenAndStartedFromTheCrashScreen()
	{
		// Letter 2 shows as a new level and letter 4 as locked. Clicking letter 2 twice more loads
		// level 2.
		var crashed = Crash(1, 2, ("Progress Int", 2), ("NewRecord1", 5f));
		Play.Click(crashed.camera, crashed.letters[2].transform.position);
		Play.Wait(0.5f);
		Assert.Equal("^\nnew level", crashed.textMesh.text);
		Assert.Equal(Color.green, Play.Face(crashed.letters[2]));
		Play.Click(crashed.camera, crashed.letters[4].transform.position);
		Play.Wait(0.5f);
		Assert.Equal("^\nlocked", crashed.textMesh.text);
		Play.Click(crashed.camera, crashed.letters[2].transform.position);
		Play.Wait(0.5f);
		Play.Click(crashed.camera, crashed.letters[2].transform.position);
		Assert.True(Play.Until(() => Play.loads.Count == 2, 2));
		Assert.Equal(2, TitleScript.levelIndex);
	}
}
