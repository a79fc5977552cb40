/*
 * Runs a level's clock and its feedback. Update advances the static lvlTimer while no tutorial or
 * credits run, shows it on the TextMesh and calls Next on each new 15-second stage. Next drops
 * Time.timeScale to 0.01 and plays a pitched sound, flash and camera shake, and Update ramps the
 * scale back to 1. Start must run first to cache components and find the Motor object. Reaching 30
 * seconds saves progress, and on level 6 it starts the Credits coroutine.
 */
using System;
using UnityEngine;

[Serializable]
public partial class TimerScript : MonoBehaviour
{
	[NonSerialized]
	public static float lvlTimer;

	[NonSerialized]
	public static int oldM;

	public AudioClip[] sounds;

	public Transform motor;

	public TextMesh tMesh;

	public LineRenderer line;

	/// <summary>
	/// Set while the time scale is at or below 0.75, so the first frame above it can add one extra
	/// shake.
	/// </summary>
	private bool timeWarp;

	public LensFlare lens;

	private int fSize;

	private bool openNewLevel;

	private int index;

	private float newRecord;

	private int sWidth;

	private int sHeight;

	private int stageInt;

	private float timer;

	[NonSerialized]
	public static bool slowDown;

	private int minutes;

	private int seconds;

	private string s;

	private string m;

	private string text;

	private Vector3 screenPos;

	public AudioClip[] kSounds;

	public GameObject kAudioSource;

	private bool tutorial;

	[NonSerialized]
	public static int tutStep;

	public GUIText tut;

	public string[] tutText;

	public string[] creText;

	public GameObject enemy;

	public GameObject player;

	/// <summary>
	/// Stage number from the previous frame; Next fires when stageInt differs from it.
	/// </summary>
	private int times;

	public Transform explode;

	private float blockedTimer;

	public virtual void Music()
	{
		// If the roll repeats the last clip it steps to the next index, wrapping to 0; with 3
		// clips and oldM 2, a roll of 2 becomes 0.
		int num = UnityEngine.Random.Range(0, sounds.Length);
		if (num == oldM)
			if (num + 1 == sounds.Length)
				num = 0;
			else
				num += 1;
		audio.clip = sounds[num];
		audio.Play();
		oldM = num;
	}

	public virtual void Start()
	{
		index = TitleScript.levelIndex;
		if (index == 0 && PlayerPrefs.GetInt("Tutorial") == 0) 
		{
			tutorial = true;
			StartCoroutine(Tut());
		}
		else
		{
			tutorial = false;
		}
		tutStep = 0;
		line = (LineRenderer)GetComponent(typeof(LineRenderer));
		tMesh = (TextMesh)GetComponent(typeof(TextMesh));
		motor = GameObject.Find("Motor").transform;
		Music();
		// Volume starts silent and Update fades it toward 1.
		audio.volume = 0f;
		lvlTimer = 0f;
		openNewLevel = false;
		times = 0;
		sWidth = Screen.width;
		sHeight = Screen.height;
		fSize = sWidth / 20;
		tut.fontSize = sWidth / 20;
	}

	public virtual void Next()
	{
		slowDown = false;
		audio.pitch = 0.5f;
		lens.brightness = 1.5f;
		explode.position = transform.position;
		explode.gameObject.SetActive(false);
		explode.gameObject.SetActive(true);
		// Near-frozen time; Update raises it each frame until it is back at 1.
		Time.timeScale = 0.01f;
		int num;
		// Stage number, so lvlTimer 30 gives 2 and a pitch of 0.6 + 0.2 = 0.8; times of 1 or less
		// give 0.
		if (!(lvlTimer <= 1f))
			num = Mathf.FloorToInt(lvlTimer / 15f);
		else
			num = 0;
		if (index == 6 && num == 1)
			audio.Stop();
		kAudioSource.audio.pitch = 0.6f + num / 10f;
		kAudioSource.audio.Play();
		CameraScript.tc = Color.black;
		CameraScript.bc = Color.green;
		CameraScript.shakeMgt = 0.25f;
		CameraScript.player.gameObject.particleSystem.Play();
	}

	public virtual void Text()
	{
		// Whole seconds and hundredths, so 12.345 gives 12 and floor(1234.5) - 1200 = 34, shown as
		// "12:34"; the "0" strings pad values below 10.
		minutes = Mathf.FloorToInt(lvlTimer);
		seconds = Mathf.FloorToInt(lvlTimer * 100f) - minutes * 100;
		if (seconds < 10)
			s = "0";
		else
			s = null;
		if (minutes < 10)
			m = "0";
		else
			m = null;
		text = m + minutes + ":" + s + seconds;
	}

	public virtual void Shake()
	{
		explode.position = motor.position;
		explode.gameObject.SetActive(false);
		explode.gameObject.SetActive(true);
		CameraScript.shakeMgt = 2f;
		CameraScript.bc = Color.blue;
	}

	public virtual void Update()
	{
		// Escape ends the tutorial or credits by stopping every coroutine and clearing their text.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			StopAllCoroutines();
			tutorial = false;
			tut.text = null;
			Debug.Log("WOW");
		}
		if (!CarScript.dead)
		{
			if (index == 6 && !(lvlTimer <= 30f) && Time.timeScale == 1f && CameraScript.on && !CarScript.dead)
			{
				tutorial = true;
				CameraScript.on = false;
				StartCoroutine(Credits());
			}
			// Runs once per level at 30 seconds, raising the saved Progress Int to index + 1 but
			// never lowering it or setting it above 6.
			if (!(lvlTimer < 30f) && !openNewLevel)
			{
				openNewLevel = true;
				if (PlayerPrefs.GetInt("Progress Int") < index + 1 && PlayerPrefs.GetInt("Progress Int") < 6)
					PlayerPrefs.SetInt("Progress Int", index + 1);
			}
			// Turns the camera and clock display on once the tutorial is over and time has
			// started.
			if (!tutorial && !(lvlTimer <= 0f) && !CameraScript.on)
				CameraScript.on = true;
			Text();
			if (MotorScript.blocked || CarScript.dead || Time.timeScale < 1f || !CameraScript.on)
				audio.pitch = Mathf.Lerp(audio.pitch, 0.5f, Time.deltaTime);
			else
				audio.pitch = 1;
			if (CameraScript.on)
				if (!MotorScript.blocked)
				{
					if (blockedTimer != 0f)
						blockedTimer = 0f;
					tMesh.text = text;
				}
				else
				{
					tMesh.text = "blocked";
				}
			else if (tMesh.text != null)
				tMesh.text = null;
			// The clock holds still while the tutorial or credits run.
			if (!tutorial)
				lvlTimer += Time.deltaTime;
			stageInt = Mathf.FloorToInt(lvlTimer / 15f);
			// Position within the current 15-second stage scaled to screen width, so 22.5 s gives
			// 1.5w - 1w = half the width.
			timer = lvlTimer / 15f * sWidth - Mathf.Floor(lvlTimer / 15f) * sWidth;
			// Next fires on each new nonzero stage, on every frame while slowDown holds, or when Q
			// is pressed.
			if (stageInt != 0 && times != stageInt || slowDown || Input.GetKeyDown(KeyCode.Q))
				Next();
			times = stageInt;
			if (!(Time.timeScale <= 0.75f))
			{
				line.SetPosition(0, transform.position);
				line.SetPosition(1, new Vector3(transform.position.x, 0f, transform.position.z + 100f));
				line.SetWidth(10f, !CameraScript.on ? 10 : 0);
				// Eases this object's x toward the motor's x.
				float num = Mathf.Lerp(transform.position.x, motor.position.x, Time.deltaTime * 5f);
				var position = transform.position;
				position.x = num;
				transform.position = position;
				if (timeWarp)
				{
					timeWarp = false;
					CameraScript.shakeMgt += 1.5f;
					CameraScript.bc = Color.blue;
				}
			}
			else if (!timeWarp)
			{
				timeWarp = true;
			}
		}
		else
		{
			if (times != 0)
				times = 0;
			audio.pitch = 0.5f;
			StopCoroutine("Tut");
			line.SetWidth(0, 0);
		}
		// Runs whether or not the car is dead, raising the scale by twice the scaled deltaTime
		// until it reaches 1.
		if (!(Time.timeScale >= 1f))
			Time.timeScale = Time.timeScale + Time.deltaTime * 2f;
		else
			Time.timeScale = 1f;
		audio.volume = !CarScript.dead ? Mathf.Lerp(audio.volume, 1f, Time.deltaTime * 10f) : 0.25f;
		lens.brightness = !CameraScript.on ? 0 : Mathf.Lerp(lens.brightness, 0.75f, Time.deltaTime);
	}

	public virtual System.Collections.IEnumerator Tut()
	{
		yield return null;
		// The loop ends only when tutStep reaches 6; this coroutine itself only moves it from 4 to
		// 5, after blocking the motor.
		while (tutStep < 6)
		{
			tut.text = tutText[tutStep];
			if (tutStep == 3 && !enemy.activeInHierarchy)
				enemy.SetActive(true);
			if (tutStep == 4)
			{
				motor.SendMessage("Blocked", true);
				tutStep = 5;
			}
			yield return null;
		}
		tut.text = tutText[tutStep];
		// Shows the final line for one second, then saves that the tutorial is done.
		yield return new WaitForSeconds(1);
		tut.text = null;
		PlayerPrefs.SetInt("Tutorial", 1);
		tutorial = false;
	}

	public virtual System.Collections.IEnumerator Credits()
	{
		// Each credit line stays for 3 seconds, then the level index becomes -1 and the main
		// camera gets the Ending message.
		for (int i = 0; i < creText.Length; i++)
		{
			tut.text = creText[i];
			yield return new WaitForSeconds(3);
		}
		tut.text = null;
		TitleScript.levelIndex = -1;
		Camera.main.SendMessage("Ending");
	}
}
