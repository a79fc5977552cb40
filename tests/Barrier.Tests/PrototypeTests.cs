/*
 * Runs the _Stage_01 scene through Play and checks the bolide, the enemy car, the GUI texts, the
 * fades and the reloads. Stage loads the scene and lets one second of frames pass before returning
 * the Player object. Play.Load records the scene it builds, so when Play.loads reaches two entries
 * the game has built exactly one more scene by itself. Dispose then fails any test whose run
 * logged a script exception.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PrototypeTests : System.IDisposable
{
	/// <summary>
	/// xUnit disposes the instance after each test, so this check runs after every test in the
	/// class.
	/// </summary>
	public void Dispose() => Play.NoErrors();

	static GameObject Stage()
	{
		Play.Load("_Stage_01");
		Play.Wait(1);
		return GameObject.Find("Player");
	}

	[Fact]
	public void TheBolideFiresDiesOnARockShowsTheMetersAndStartsAgain()
	{
		var player = Stage();
		// Space and then Fire2 must leave exactly two RocketScript1 components parented to the
		// player.
		Play.Key(KeyCode.Space);
		Play.Button("Fire2");
		Assert.Equal(2, Play.All<RocketScript1>().Count(r => r.transform.parent == player.transform));
		Play.Key(KeyCode.LeftArrow);
		// After one left press the bolide must die within 3 s, by which time its x is below -10.
		Assert.True(Play.Until(() => BolideScript.dead, 3));
		Assert.True(player.transform.position.x < -10);
		var score = GameObject.Find("Score").GetComponent<TextMesh>().text.Split(' ');
		Assert.Equal("METERS", score[1]);
		// The score reads "N METERS", with N at most 5 below PerMeter.meters.
		Assert.InRange(float.Parse(score[0]), PerMeter.meters - 5, PerMeter.meters);
		Play.Wait(0.5f);
		// Half a second after the death the game is paused; Fire1 builds the next scene and
		// restores the time scale.
		Assert.Equal(0, Time.timeScale);
		Play.Button("Fire1");
		Assert.Equal(2, Play.loads.Count);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TheEnemyCarKeepsNearTheMotorAndItsRocketHitsTheBolide()
	{
		Stage();
		var enemy = GameObject.Find("Enemy").transform;
		var motor = GameObject.Find("Motor").transform;
		// Play.Wait sits in the loop's increment, so 20 checks run 0.1 s apart.
		for (int i = 0; i < 20; i++, Play.Wait(0.1f))
			Assert.True(Mathf.Abs(enemy.position.x - motor.position.x) <= 20 && enemy.position.z == 20);
		Assert.True(Play.Until(() => Play.logs.Contains("HIT PLAYER!"), 10));
		// Assert.False passes when Find returns null, as it does once the rocket object is no
		// longer found.
		Assert.False(GameObject.Find("EnemyRocket"));
	}

	[Fact]
	public void FallingOffLosesTheConnectionFadesOutAndReloads()
	{
		Stage();
		var gui = GameObject.Find("GUI").guiText;
		Assert.True(UnityEngine.GUI.color.a < 0.8f);
		Play.Key(KeyCode.RightArrow);
		Assert.True(Play.Until(() => gui.text != null && gui.text.StartsWith("РАЗРЫВ СВЯЗИ "), 5));
		Assert.True(Play.Until(() => gui.text == "СВЯЗЬ ПОТЕРЯНА", 6));
		Assert.False(CameraPlatformScript.canControl);
		// Alpha is sampled once the final text shows; it must then grow over 7 s as the screen
		// fades out.
		float alpha = UnityEngine.GUI.color.a;
		Play.Wait(7);
		Assert.True(UnityEngine.GUI.color.a > alpha);
		Assert.True(Play.Until(() => Play.loads.Count == 2, 30));
	}

	[Fact]
	public void FpsCountsFramesOrTurnsItselfOffWithoutAText()
	{
		Stage();
		Assert.Equal("60.00", GameObject.Find("FPS").guiText.text);
		var fps = new GameObject("Counter").AddComponent<FPS>();
		Play.Wait(0.1f);
		// The new FPS object has no text, so the script switches itself off.
		Assert.False(fps.enabled);
	}

	[Fact]
	public void TheGradientsFadeToTheirColours()
	{
		Stage();
		var colors = GameObject.Find("Gradient Plane").GetComponent<MeshFilter>().mesh.colors;
		Assert.True(colors[4].b > 0.5f);

		Play.Load("Bridge", 1, ("Tutorial", 1));
		Play.Get<BarrierScript>().spawnBarrier = false;
		var planes = Play.All<MeshFilter>().Where(f => f.name == "Gradient").Select(f => f.mesh).ToList();
		Play.Wait(3);
		// Each plane needs at least one vertex colour with a channel above 0.2 after the 3 s fade.
		Assert.All(planes, mesh => Assert.Contains(mesh.colors, c => c.b > 0.2f || c.r > 0.2f || c.g > 0.2f));
		Play.Button("Fire3");
		Assert.True(Play.Until(() => Play.loads.Count == 2, 2));
		Assert.NotNull(GameObject.Find("Player"));
	}
}
