/*
 * Loads the Title scene with level index -1 and given saved PlayerPrefs, then checks letter
 * colours, the caption under them, clicks on letters, the Q refresh, the intro credits and the
 * moving backgrounds. Title waits 3 s before returning the TitleScript, and Click aims through the
 * main camera at a letter's world position. A first click on a letter selects it and changes the
 * caption; a second click on the selected green letter builds its level.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests : System.IDisposable
{
	public void Dispose() => Play.NoErrors();

	static TitleScript Title(params (string, object)[] prefs)
	{
		Play.Load("Title", -1, prefs);
		Play.Wait(3);
		return Play.Get<TitleScript>();
	}

	static void Click(GameObject letter) => Play.Click(Camera.main, letter.transform.position);

	[Fact]
	public void IntroColoursTheLettersFromProgressAndRecords()
	{
		var title = Title(("Progress Int", 2), ("NewRecord0", 65f), ("NewRecord1", 20f));
		Assert.Equal("super fast avoid-‘em-up", title.text.text);
		// With progress 2, letters 0 and 1 (records 65 and 20) are magenta and cyan, and letters
		// from 3 on are black.
		Assert.Equal(Color.magenta, Play.Face(title.letters[0]));
		Assert.Equal(Color.cyan, Play.Face(title.letters[1]));
		Assert.All(title.letters.Skip(3), letter => Assert.Equal(Color.black, Play.Face(letter)));
		var blinks = new HashSet<Color>();
		// Thirty samples 0.01 s apart must show letter 2 in more than one colour.
		for (int i = 0; i < 30; i++, Play.Wait(0.01f)) blinks.Add(Play.Face(title.letters[2]));
		Assert.True(blinks.Count > 1);
	}

	[Fact]
	public void QRefreshesAndUnlocksTheLevelAfterARecordOver30Seconds()
	{
		var title = Title(("Progress Int", 1), ("NewRecord1", 31f));
		// Q with a record of 31 s on level 1 raises progress to 2 and turns letter 1 cyan.
		Play.Key(KeyCode.Q);
		Play.Wait(1);
		Assert.Equal(2, PlayerPrefs.GetInt("Progress Int"));
		Assert.Equal(Color.cyan, Play.Face(title.letters[1]));

		Title(("Progress Int", 1), ("NewRecord1", 30f));
		Play.Key(KeyCode.Q);
		Play.Wait(1);
		// A record of exactly 30 s does not unlock, so the record must be over 30.
		Assert.Equal(1, PlayerPrefs.GetInt("Progress Int"));
	}

	[Fact]
	public void ALetterShowsItsBestTimeAndTheSelectedGreenOneStartsItsLevel()
	{
		var title = Title(("Progress Int", 2), ("NewRecord0", 40f), ("NewRecord1", 3.0625f));
		Click(title.letters[1]);
		Play.Wait(0.5f);
		// The record 3.0625 shows as whole seconds and two-digit hundredths, "3:06", and the
		// selected letter turns green.
		Assert.Equal("^\nbest 3:06", title.text.text);
		Assert.Equal(Color.green, Play.Face(title.letters[1]));
		Click(title.letters[2]);
		Play.Wait(0.5f);
		// Letter 2 has no record yet, so its caption is "new level".
		Assert.Equal("^\nnew level", title.text.text);
		Click(title.letters[2]);
		Assert.True(Play.Until(() => Play.loads.Count == 2, 3));
		// The second click on letter 2 builds its level with levelIndex 2.
		Assert.Equal(2, TitleScript.levelIndex);
		Assert.NotNull(GameObject.Find("Player"));
	}

	[Fact]
	public void TheFirstLetterOfANewGameSaysAndAgain()
	{
		var title = Title();
		Click(title.letters[0]);
		Play.Wait(0.5f);
		Assert.Equal("^\nand again", title.text.text);
	}

	[Fact]
	public void ALockedLetterOrEmptySpaceOnlyGoesBack()
	{
		var title = Title(("Progress Int", 1), ("NewRecord0", 40f));
		Click(title.letters[4]);
		Play.Wait(0.5f);
		// With progress 1, letter 4 is locked: it turns gray, and a second click only brings back
		// the first caption and black.
		Assert.Equal("^\nlocked", title.text.text);
		Assert.Equal(Color.gray, Play.Face(title.letters[4]));
		Click(title.letters[4]);
		Play.Wait(1);
		Assert.Equal("super fast avoid-‘em-up", title.text.text);
		Assert.Equal(Color.black, Play.Face(title.letters[4]));

		Click(title.letters[0]);
		Play.Wait(0.5f);
		// A click on empty space at (0, 1.6, 0) drops the selection without building a scene, so
		// loads stays at 1.
		Play.Click(Camera.main, new Vector3(0, 1.6f, 0));
		Play.Wait(1);
		Assert.Equal("super fast avoid-‘em-up", title.text.text);
		Assert.Equal(1, Play.loads.Count);
	}

	[Fact]
	public void IntroCreditsRunOnceToBarrierAndRemoveTheirObject()
	{
		Play.Load("Title", -1);
		var intro = GameObject.Find("Intro");
		// The uninterrupted intro reaches "BARRIER" at font size 128 and its object is destroyed
		// within 11 s more.
		Assert.True(Play.Until(() => intro.guiText.text == "BARRIER", 30));
		Assert.Equal(128, intro.guiText.fontSize);
		Assert.True(Play.Until(() => !intro, 11));

		Play.Load("Title", -1);
		intro = GameObject.Find("Intro");
		Play.Wait(3.5f);
		Input.mousePosition = new Vector3(10, Screen.height - 10, 0);
		// After a Fire1 click near the top-left corner 3.5 s in, the intro must show the given
		// text 1.05 s later.
		Play.Button("Fire1");
		Play.Wait(1.05f);
		Assert.Equal("DRANERIO", intro.guiText.text);
	}

	[Fact]
	public void TheTitleBackgroundsMove()
	{
		Play.Load("Title", -1);
		Play.Wait(0.5f);
		var wave = GameObject.Find("Wave").GetComponent<MeshFilter>().mesh;
		var line = GameObject.Find("Line").GetComponent<MeshFilter>().mesh;
		// The gradient is the mesh with exactly 10 vertex colours.
		var gradient = Play.All<MeshFilter>().Select(f => f.mesh).First(m => m.colors.Length == 10);
		var rocket = GameObject.Find("TitleRocket").transform;
		var before = (wave.vertices.Select(v => v.y).ToArray(), line.vertices.Select(v => v.y).ToArray(), rocket.position);
		Play.Wait(3);
		Assert.NotEqual(before.Item1, wave.vertices.Select(v => v.y).ToArray());
		Assert.NotEqual(before.Item2, line.vertices.Select(v => v.y).ToArray());
		Assert.NotEqual(before.position, rocket.position);
		Assert.True(gradient.colors[4].b > 0.5f);
		Play.Key(KeyCode.B);
		Play.Wait(2);
		// The B key fades vertex 4 of the gradient from blue above 0.5 to below 0.1 within 2 s.
		Assert.True(gradient.colors[4].b < 0.1f);
	}
}
