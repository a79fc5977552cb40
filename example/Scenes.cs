/*
 * Creates each scene's objects in code. Build picks a builder by scene name, and each builder
 * makes GameObjects through Obj, adds the game's scripts, and fills their fields with the objects,
 * clips and materials they use. Objects that several scripts need, such as Bridge's Explode
 * transform, are made once and the same reference is handed to each. Bridge reads
 * TitleScript.levelIndex to decide whether to add the victory text.
 */
using System;
using System.Linq;
using UnityEngine;

// Builds the objects of each scene as the editor's scene files would hold them.
public static class Scenes
{
	/// <summary>
	/// The name _Stage_01 builds the stage. Bridge builds only while TitleScript.levelIndex is 0 or
	/// more. Any other name, and Bridge at levelIndex -1, builds the title.
	/// </summary>
	public static void Build(string name)
	{
		if (name == "_Stage_01") Stage();
		else if (name == "Bridge" && TitleScript.levelIndex >= 0) Bridge();
		else Title();
	}

	/// <summary>
	/// The constructor adds the components before the parent is set. The position is assigned after
	/// parenting, so it is a world position.
	/// </summary>
	static GameObject Obj(string name, Transform parent, Vector3 position, params Type[] types)
	{
		var go = new GameObject(name, types);
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	/// <summary>
	/// Letter i is named after the i-th character of BARRIER and placed at x = 0.9 - 0.3 i, so B
	/// sits at 0.9 and the last R at -0.9. MeshRenderer and BoxCollider are always appended to the
	/// given types. Face comes first because Show reads the colour of materials[0].
	/// </summary>
	static GameObject Letter(int i, float z, params Type[] types)
	{
		var letter = Obj("BARRIER".Substring(i, 1), null, new Vector3(0.9f - 0.3f * i, 0.5f, z), types.Concat(new[] { typeof(MeshRenderer), typeof(BoxCollider) }).ToArray());
		letter.transform.localScale = new Vector3(0.25f, 0.3f, 0.1f);
		letter.renderer.materials = new[] { new Material("Face"), new Material("Edge") };
		return letter;
	}

	/// <summary>
	/// Names the clips clip0 to clip(count-1); a count of 0 gives an empty array.
	/// </summary>
	static AudioClip[] Clips(int count) => Enumerable.Range(0, count).Select(i => new AudioClip { name = "clip" + i }).ToArray();

	/// <summary>
	/// Twenty vertices on the x axis, from -10 to 9.
	/// </summary>
	static Mesh Wave() => new Mesh { vertices = Enumerable.Range(0, 20).Select(i => new Vector3(i - 10, 0, 0)).ToArray() };

	/// <summary>
	/// Each call makes a new object, so Bridge calls it once and shares the result among its three
	/// enemies.
	/// </summary>
	static GameObject Explosion() => Engine.Asset(new GameObject("Explosion", typeof(ParticleSystem), typeof(AudioSource)));

	/// <summary>
	/// Seven colours, with green at indices 1 and 6. The car gets them in order, and the camera's
	/// centre colours get them reversed.
	/// </summary>
	static readonly Color[] levelColors = { Color.red, Color.green, Color.blue, Color.cyan, Color.magenta, Color.white, Color.green };

	static void Title()
	{
		// Tagged MainCamera so Camera.main finds it. TitleScript sits on this camera, and Show
		// projects the title letters through it.
		var cam = Obj("Main Camera", null, new Vector3(0, 1, 2), typeof(Camera), typeof(AudioSource));
		cam.tag = "MainCamera";
		cam.camera.isOrthoGraphic = true;
		Obj("MusicChild", cam.transform, Vector3.zero, typeof(AudioSource));
		Obj("Sparks", null, Vector3.zero, typeof(ParticleSystem), typeof(AudioSource));
		var title = cam.AddComponent<TitleScript>();
		// Seven letters at z 0, each with a Letter script besides the renderer and collider.
		title.letters = Enumerable.Range(0, 7).Select(i => Letter(i, 0, typeof(Letter))).ToArray();
		title.text = Obj("Text", null, new Vector3(0, 0.1f, 0), typeof(TextMesh)).GetComponent<TextMesh>();
		title.quad = Obj("Quad", null, new Vector3(0, 0, -5), typeof(ParticleSystem));
		title.backCam = Obj("BackCam", null, new Vector3(0, 1, 5), typeof(Camera), typeof(GradientScript)).camera;
		title.sounds = Clips(4);
		title.material = new Material("Particles/Additive");
		title.tip = Obj("Tip", null, new Vector3(0, -0.5f, 0), typeof(GetTip)).transform;
		Obj("Wave", null, new Vector3(0, -1, -3), typeof(MeshRenderer), typeof(MeshFilter), typeof(Horz)).GetComponent<MeshFilter>().mesh = Wave();
		Obj("Line", null, new Vector3(0, 0.2f, -1), typeof(MeshRenderer), typeof(MeshFilter), typeof(TitleLine)).GetComponent<MeshFilter>().mesh = Wave();
		for (int i = 0; i < 3; i++) Obj("TitleRocket", null, new Vector3(i - 1, 0, -5), typeof(TrailRenderer), typeof(TitleRocket));
		Obj("BackMusic", null, Vector3.zero, typeof(AudioSource));
		var intro = Obj("Intro", null, new Vector3(0.5f, 0.5f, 0), typeof(GUIText), typeof(AudioSource));
		// A second object named Tip, a child of Intro, holding the press start text. TitleScript
		// holds the earlier Tip, the one with GetTip.
		Obj("Tip", intro.transform, new Vector3(0.5f, 0.2f, 0), typeof(GUIText)).guiText.text = "press start";
		Obj("Logo", intro.transform, new Vector3(0.5f, 0.5f, 0), typeof(GUITexture), typeof(AudioSource)).guiTexture.enabled = false;
		intro.AddComponent<IntroGUI>();
	}

	static void Bridge()
	{
		// Read once here. The same value decides at the end whether Victory is added.
		int level = TitleScript.levelIndex;
		// The player sits at the origin with unit scale, so the world positions given to its
		// children equal their local ones.
		var player = Obj("Player", null, Vector3.zero, typeof(AudioSource), typeof(ParticleSystem));
		player.tag = "Player";
		var motor = Obj("Motor", player.transform, Vector3.zero, typeof(AudioSource));
		Obj("Sounds", motor.transform, Vector3.zero, typeof(AudioSource));
		var motorScript = motor.AddComponent<MotorScript>();
		motorScript.startSpeed = 10;
		motorScript.sSounds = Clips(2);
		// Spawn rides 30 ahead under the motor. The enemies take this transform, not the motor
		// itself, as their motor.
		var spawn = Obj("Spawn", motor.transform, new Vector3(0, 0, 30), typeof(SpawnScript));
		Obj("Health", player.transform, new Vector3(0, 2, 0), typeof(Health));
		Obj("Sign", player.transform, new Vector3(0, 1, 0), typeof(PlayerSign));
		var energy = Obj("Energy", player.transform, Vector3.zero);
		Obj("Left", energy.transform, Vector3.left);
		Obj("Right", energy.transform, Vector3.right);
		energy.AddComponent<Energy>().energyMat = new Material("Energy");
		Obj("Road", player.transform, new Vector3(0, -0.9f, 50), typeof(MeshRenderer), typeof(Scroll));
		Obj("Lines", player.transform, new Vector3(0, -0.8f, 50), typeof(MeshRenderer), typeof(Scroll)).GetComponent<Scroll>().fisrt = true;
		// One Explode transform is shared by the car, its rockets, the enemy rockets and the
		// timer.
		var explode = Obj("Explode", null, Vector3.zero, typeof(ParticleSystem), typeof(AudioSource)).transform;
		var car = player.AddComponent<CarScript>();
		car.motor = motor.transform;
		car.explode = explode;
		car.particle = Obj("Particle", player.transform, Vector3.zero, typeof(ParticleSystem)).particleSystem;
		car.colors = levelColors;
		// Three rockets start one unit above the player. Each is tagged Rocket, half scale in x
		// and y, and has a mass of 0.4.
		car.rockets = Enumerable.Range(0, 3).Select(i =>
		{
			var rocket = Obj("Rocket", player.transform, Vector3.up, typeof(Rigidbody), typeof(BoxCollider), typeof(TrailRenderer), typeof(AudioSource), typeof(ParticleSystem));
			rocket.tag = "Rocket";
			rocket.transform.localScale = new Vector3(0.5f, 0.5f, 1);
			rocket.rigidbody.mass = 0.4f;
			var script = rocket.AddComponent<RocketScript>();
			script.explode = explode;
			script.rocketSounds = Clips(2);
			return rocket.transform;
		}).ToArray();
		Obj("Ground", null, new Vector3(0, -1, 0), typeof(MeshRenderer), typeof(GroundScript));

		// The barrier controller sits 300 ahead. Its xs array has seven entries, as many as the
		// barriers built below.
		var barrier = Obj("Barrier", null, new Vector3(0, 0, 300), typeof(AudioSource));
		var barrierScript = barrier.AddComponent<BarrierScript>();
		barrierScript.motor = motor.transform;
		barrierScript.xs = new int[7];
		Obj("Spawner", barrier.transform, new Vector3(0, 0, 300), typeof(SpawnScript));
		var trapBroke = Obj("TrapBroke", null, Vector3.zero, typeof(ParticleSystem));
		// One TrapBroke object, inactive from the start, is shared by every barrier's Towards
		// script.
		trapBroke.SetActive(false);
		barrierScript.barriers = Enumerable.Range(0, 7).Select(i =>
		{
			// Indices 0 to 3 give Barrier, 4 and 5 SideBarrier, and 6 Trap. All are tagged Rock,
			// so Show lists the active ones. Each starts inactive at x 1000.
			var b = Obj(i < 4 ? "Barrier" : i < 6 ? "SideBarrier" : "Trap", null, new Vector3(1000, -1, 300), typeof(BoxCollider));
			b.tag = "Rock";
			Obj("Body", b.transform, new Vector3(1000, -1, 300), typeof(MeshRenderer), typeof(VertexColor));
			var towards = b.AddComponent<Towards>();
			towards.motor = motor;
			towards.sideBarrier = i == 4 || i == 5;
			towards.trap = i == 6;
			towards.trapBroke = trapBroke.transform;
			// Only the side barriers and the trap, indices 4 to 6, get a Choice mark.
			if (i >= 4) towards.mark = Obj("Choice", b.transform, new Vector3(1000, 1, 5), typeof(AudioSource)).transform;
			b.SetActive(false);
			return b.transform;
		}).ToArray();

		var explosion = Explosion();
		// Three enemies, each with a 4 by 2 by 4 collider, a shadow, a code texture and two
		// rockets.
		var enemies = Enumerable.Range(0, 3).Select(i =>
		{
			var e = Obj("Enemy", null, new Vector3(0, 0, 30), typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource));
			e.tag = "Enemy";
			e.collider.size = new Vector3(4, 2, 4);
			Obj("Shadow", e.transform, new Vector3(0, -1, 30), typeof(ShadowScript));
			Obj("Code", e.transform, new Vector3(0, 0.1f, 0), typeof(GUITexture), typeof(EnemyCode));
			var enemy = e.AddComponent<Enemy>();
			enemy.motor = spawn.transform;
			enemy.expPrefab = explosion;
			enemy.enemySounds = Clips(1);
			enemy.rockets = Enumerable.Range(0, 2).Select(j =>
			{
				var r = Obj("EnemyRocket", e.transform, new Vector3(0, 1, 30), typeof(Rigidbody), typeof(BoxCollider), typeof(TrailRenderer), typeof(AudioSource), typeof(ParticleSystem));
				var rocket = r.AddComponent<EnemyRocket>();
				rocket.explode = explode;
				// Each enemy rocket's Mark is a separate root object, inactive at first. Show
				// prints only the Marks that are active.
				rocket.mark = Obj("Mark", null, new Vector3(0, -1, 1), typeof(Animation)).transform;
				rocket.mark.gameObject.SetActive(false);
				rocket.rocketSounds = Clips(2);
				return r.transform;
			}).ToArray();
			return e;
		}).ToArray();

		// The main camera's rig starts 60 up and 10 ahead.
		var rig = Obj("CameraRig", null, new Vector3(0, 60, 10));
		var cam = Obj("Main Camera", rig.transform, new Vector3(0, 60, 10), typeof(Camera));
		cam.tag = "MainCamera";
		var camera = cam.AddComponent<CameraScript>();
		camera.topColors = levelColors;
		// Gives green, white, magenta, cyan, blue, green, red.
		camera.centerColors = levelColors.Reverse().ToArray();
		camera.material = new Material("Particles/Additive");
		var oldRig = Obj("OldCameraRig", null, new Vector3(0, 2, -10));
		var oldCam = Obj("Old Camera", oldRig.transform, new Vector3(0, 2, -10), typeof(Camera), typeof(AudioSource));
		oldCam.camera.enabled = false;
		oldCam.AddComponent<CameraScript1>();

		var timer = Obj("Timer", null, new Vector3(0, 1, 20), typeof(TextMesh), typeof(LineRenderer), typeof(AudioSource));
		var clock = Obj("Clock", timer.transform, new Vector3(0, 3, 20));
		clock.AddComponent<Timer15>().pieceObj = Engine.Asset(new GameObject("Piece", typeof(MeshRenderer)));
		var timerScript = timer.AddComponent<TimerScript>();
		timerScript.sounds = Clips(3);
		timerScript.kSounds = Clips(1);
		timerScript.lens = Obj("Lens", null, new Vector3(0, 5, 100), typeof(LensFlare)).GetComponent<LensFlare>();
		timerScript.kAudioSource = Obj("KAudio", null, Vector3.zero, typeof(AudioSource));
		timerScript.tut = Obj("Tut", null, new Vector3(0.5f, 0.7f, 0), typeof(GUIText)).guiText;
		// Seven tutorial lines; the fifth is empty.
		timerScript.tutText = new[] { "press left or right to change lanes", "again", "once more", "enter the arrows to fire at the enemy", "", "blocked: press X", "go!" };
		timerScript.creText = new[] { "BARRIER", "a game by the BARRIER team", "music: broke for free", "thank you for playing" };
		// The timer is given only the first of the three enemies.
		timerScript.enemy = enemies[0];
		timerScript.player = player;
		timerScript.explode = explode;

		// The crash screen is its own orthographic camera at z -500, far behind the road. Its
		// seven letters sit at z -502 and, unlike the title letters, carry no Letter script.
		var crash = Obj("Crashed", null, new Vector3(0, 0.9f, -500), typeof(Camera), typeof(AudioSource));
		crash.camera.isOrthoGraphic = true;
		var crashed = crash.AddComponent<Crashed>();
		crashed.letters = Enumerable.Range(0, 7).Select(i => Letter(i, -502)).ToArray();
		crashed.textMesh = Obj("CrashText", null, new Vector3(0, 0.1f, -502), typeof(TextMesh)).GetComponent<TextMesh>();
		crashed.cText = Obj("CrashHint", null, Vector3.zero, typeof(GUIText)).guiText;
		crashed.cText.text = "X or tap: again    Escape or swipe up: title";
		crashed.sounds = Clips(3);
		crashed.timerScript = timerScript;
		// The car holds the whole crash camera object as its GUICamera.
		car.GUICamera = crash;

		var menu = Obj("MenuCamera", null, new Vector3(1000, 0, 0), typeof(Camera));
		menu.camera.isOrthoGraphic = true;
		menu.camera.orthographicSize = 1;
		menu.camera.rect = new Rect(0, 0, 0, 1);
		var console = Obj("Console", menu.transform, new Vector3(1000, 0, -2));
		Obj("ConsoleText", console.transform, new Vector3(1000, 0.5f, -2), typeof(TextMesh)).GetComponent<TextMesh>().text = "code";
		var keys = Enumerable.Range(1, 3).Select(i =>
		{
			// Keys named 1, 2 and 3 sit at x 1000.5, 1000 and 999.5.
			var key = Obj(i.ToString(), console.transform, new Vector3(1000 + (2 - i) * 0.5f, 0, -2), typeof(MeshRenderer), typeof(BoxCollider));
			key.transform.localScale = new Vector3(0.4f, 0.4f, 0.1f);
			return key.transform;
		}).ToArray();
		var pause = Obj("Menu", menu.transform, new Vector3(1000, 0, -2));
		Obj("MenuText", pause.transform, new Vector3(1000, 0.5f, -2), typeof(TextMesh)).GetComponent<TextMesh>().text = "pause";
		var inGameMenu = menu.AddComponent<InGameMenu>();
		inGameMenu.cObj = console;
		inGameMenu.mObj = pause;
		inGameMenu.codeKeys = keys;
		// Two codes, 111 and 123, go to the menu together with the three keys.
		inGameMenu.codes = new[] { "111", "123" };

		var lockObject = Obj("Lock", null, Vector3.zero, typeof(AudioSource));
		var lockScript = lockObject.AddComponent<LockScript>();
		// The X, Y and Z texts sit at x 0.45, 0.50 and 0.55.
		lockScript.childs = new[] { "X", "Y", "Z" }.Select((n, i) => Obj(n, lockObject.transform, new Vector3(0.45f + i * 0.05f, 0.1f, 0), typeof(GUIText), typeof(XYZ)).transform).ToArray();
		lockScript.LockSounds = Clips(2);
		lockScript.player = player;

		var eye = Obj("Eye", null, Vector3.zero, typeof(LineRenderer));
		eye.AddComponent<EyeScript>().transforms = new[] { player.transform, motor.transform };
		Obj("Pickup", null, new Vector3(0, 0, 100), typeof(PickupScript));
		// Only level 6, the last index of the level colours, gets the Victory text.
		if (level == 6) Obj("Victory", null, new Vector3(0.5f, 0.6f, 0), typeof(GUIText), typeof(AudioSource), typeof(VictoryGUI));
	}

	/// <summary>
	/// Builds a gravity-free player with frozen rotation and a rocket prefab. It also builds camera
	/// rigs for the player and the enemy, the ground, one rock and the screen texts.
	/// </summary>
	static void Stage()
	{
		var player = Obj("Player", null, new Vector3(0, 0.5f, 0), typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(ParticleSystem));
		player.tag = "Player";
		player.rigidbody.useGravity = false;
		player.rigidbody.freezeRotation = true;
		Obj("Bolide", player.transform, new Vector3(0, 0.5f, 0), typeof(MeshRenderer), typeof(BoxCollider));
		var motor = Obj("Motor", player.transform, new Vector3(0, 0.5f, 0), typeof(AudioSource));
		Obj("Sounds", motor.transform, Vector3.zero, typeof(AudioSource));
		motor.AddComponent<MotorScript>().sSounds = Clips(2);
		var guiCamera = Obj("GUICamera", null, new Vector3(0, 100, 0), typeof(Camera));
		Obj("Score", guiCamera.transform, new Vector3(0, 100, 2), typeof(TextMesh));
		guiCamera.AddComponent<GUICamera>();
		// The score camera is built, then switched off; BolideScript holds it.
		guiCamera.SetActive(false);
		// Made through Engine.Asset and handed to BolideScript as its rocket prefab.
		var rocket = Engine.Asset(new GameObject("PlayerRocket", typeof(Rigidbody), typeof(RocketScript1)));
		var bolide = player.AddComponent<BolideScript>();
		bolide.rocketPrefab = rocket;
		bolide.GUICamera = guiCamera;

		var rig = Obj("CameraRig", null, new Vector3(0, 3, -10));
		var cam = Obj("Camera", rig.transform, new Vector3(0, 3, -10), typeof(Camera), typeof(Gradient));
		cam.GetComponent<Gradient>().lightOn = true;
		cam.tag = "MainCamera";
		var platform = rig.AddComponent<CameraPlatformScript>();
		platform.car1 = player.transform;
		platform.motor = motor.transform;

		var enemy = Obj("Enemy", null, new Vector3(0, 0.5f, 20));
		var enemyRocket = Obj("EnemyRocket", enemy.transform, new Vector3(0, 1.5f, 20), typeof(BoxCollider), typeof(TrailRenderer), typeof(AudioSource), typeof(ParticleSystem));
		var enemyRocket1 = enemyRocket.AddComponent<EnemyRocket1>();
		enemyRocket1.rocketSounds = Clips(2);
		enemyRocket1.expPrefab = Explosion();
		enemy.AddComponent<MotorEnemy>().motorY = 0.5f;
		var enemyRig = Obj("EnemyCameraRig", null, new Vector3(0, 3, 10));
		Obj("Camera", enemyRig.transform, new Vector3(0, 3, 10), typeof(Camera));
		enemyRig.AddComponent<CameraPlatformScript>().car1 = enemy.transform;

		// With its centre at y -0.5 and a height of 1, the ground's top lies at y 0.
		Obj("Ground", null, new Vector3(-5, -0.5f, 0), typeof(BoxCollider)).transform.localScale = new Vector3(40, 1, 200);
		var rock = Obj("Rock", null, new Vector3(-20, 1, 0), typeof(BoxCollider), typeof(RockScript));
		rock.tag = "Rock";
		rock.transform.localScale = new Vector3(2, 2, 2);

		var gui = Obj("GUI", null, new Vector3(0.5f, 0.5f, 0), typeof(GUIText), typeof(AudioSource));
		Obj("Back", gui.transform, Vector3.zero, typeof(GUITexture));
		gui.AddComponent<GUI>();
		Obj("Fade", null, Vector3.zero, typeof(Fade)).GetComponent<Fade>().fadeOutTexture = new Texture2D();
		Obj("Meters", null, new Vector3(0.1f, 0.9f, 0), typeof(GUIText), typeof(PerMeter));
		Obj("FPS", null, new Vector3(0.9f, 0.9f, 0), typeof(GUIText), typeof(FPS));
	}
}
