/*
 * Moves a marker in 10-unit sideways hops and shares speed and steering through statics. Start
 * resets the statics and raises startSpeed by level. It then detaches from the hierarchy and
 * remembers the former root as player. FixedUpdate recomputes speed. Update handles Fire2/X, which
 * releases a blocked state. It allows hops only near the player and decays engine. It then rolls
 * the transform by h and reads either screen-half touches or the arrow keys. Each hop changes
 * engine, camera shake and angle, and the tutorial step.
 */
using System;
using UnityEngine;

[Serializable]
public class MotorScript : MonoBehaviour
{
	public bool car1 = false;
	public Transform spawn;
	public GameObject prefab;
	public float strafe = 25.0f;
	public bool startGame;
	private int sWidth;
	private int sHeight;
	public int startSpeed = 0;
	[NonSerialized]
	public static float speed = 0f;
	private Transform player;
	private Transform s;
	public float newSmooth = 15;
	public int newH = 0;
	private bool canMove;
	[NonSerialized]
	public static float engine;
	public GameObject menuCam;
	[NonSerialized]
	public static bool blocked = false;
	private float bTimer;
	public AudioClip[] sSounds;
	[NonSerialized]
	public static float h;
	
	public virtual void Start ()
	{
		newH = 0;
		h = 0;
		s = transform.Find ("Sounds");
		// For example, levelIndex 2 adds 10 to startSpeed.
		startSpeed += TitleScript.levelIndex * 5;
		speed = startSpeed;
		engine = 0;
		blocked = false;
		// The root is read before unparenting, so player still refers to the former top object.
		player = transform.root;
		transform.parent = null;
		sWidth = Screen.width;
		sHeight = Screen.height;
	}
	
	public virtual void PlaySound (int index)
	{
		audio.volume = 0;
		audio.pitch = UnityEngine.Random.Range (0.85f, 1.0f);
		audio.Play ();
	}
	
	public virtual void Blocked (bool on)
	{
		// A false argument changes nothing.
		if (on) {
			blocked = true;
			CameraScript.shakeMgt = 3.5f;
			s.audio.pitch = 1;
			s.audio.clip = sSounds [0];
			s.audio.loop = true;
			s.audio.Play ();
			player.particleSystem.Play ();
			audio.pitch = 3;
			CameraScript.bColor = Color.blue;
		}
	}
	
	public virtual void FixedUpdate ()
	{
		// Example: startSpeed 10, lvlTimer 47 and engine 0.5 give 10 + 3*10 + 7.5 = 47.5.
		speed = startSpeed + Mathf.FloorToInt (TimerScript.lvlTimer / 15) * 10 + Mathf.Abs (engine) * 15;
	}
	
	public virtual void Update ()
	{
		// The looping block sound stops once blocked is cleared elsewhere.
		if (!blocked && s.audio.loop) {
			s.audio.Stop ();
		}
		if (Input.GetButtonDown ("Fire2") || Input.GetKeyDown (KeyCode.X)) {
			if (blocked) {
				if (CameraScript.on) {
					blocked = false;
					player.particleSystem.Play ();
					CameraScript.bc = Color.blue;
					CameraScript.tc = Color.blue;
					CameraScript.shakeMgt += 2;
					s.audio.loop = false;
					s.audio.clip = sSounds [1];
					s.audio.Play ();
				} else { 
					// With CameraScript.on false, release is allowed only at tutorial step 5,
					// which then advances to 6.
					if (TimerScript.tutStep == 5) {
						TimerScript.tutStep++;
						blocked = false;
						player.particleSystem.Play ();
						CameraScript.bc = Color.blue;
						CameraScript.tc = Color.blue;
						CameraScript.shakeMgt += 2;
						s.audio.loop = false;
						s.audio.clip = sSounds [1];
						s.audio.Play ();
					}
				}
			}
		}
		if (blocked && CarScript.dead) {
			blocked = false;
		}
		// Each hop moves 10 units, which takes this object out of range until the player closes to
		// within 5.
		if (Mathf.Abs (transform.position.x - player.position.x) < 5) {
			canMove = true;
		} else {
			canMove = false;
		}
		// Mathf.Sign returns 1 for 0, so a negative engine is also cleared when h is exactly 0.
		if (Mathf.Sign (engine) != Mathf.Sign (h) && engine != 0) {
			engine = 0;
			Debug.Log ("Change");
		}
		if (Mathf.Abs (engine) > 0) {
			// At 60 fps each frame keeps about 92%, so after a hop engine drops below the 0.5 hop
			// limit in roughly eight frames.
			engine = Mathf.Lerp (engine, 0, Time.deltaTime * 5);
		} else {
			engine = 0;
		}
		Vector2 pos;
		Vector3 localAngles = transform.localEulerAngles;
		// A value of h=±1 gives a ±90° roll.
		localAngles.z = h * 90;
		transform.localEulerAngles = localAngles;
		if (BolideScript.tablet || CarScript.tablet) {
			h = Mathf.Lerp (h, newH, Time.deltaTime * 5);
			if (Input.touchCount == 1) {
				pos = Input.GetTouch (0).position;
				if (!CarScript.dead && !blocked) {
					if (Input.GetTouch (0).phase == TouchPhase.Began) {
						if (canMove && !blocked && Mathf.Abs (engine) < 0.5f) {
							// A touch on the left half of the screen hops left; the right half
							// hops right.
							if (pos.x <= sWidth / 2) {
								transform.Translate (Vector3.left * 10, Space.World);
								CameraScript.zAngle = -75;
								h = -1;
								if (engine > 0 && CameraScript.shakeMgt > 1) {
									CameraScript.shakeMgt -= 0.25f;
								}
								engine += -1;
							} else {
								transform.Translate (Vector3.right * 10, Space.World);
								CameraScript.zAngle = 75;
								h = 1;
								if (engine < 0 && CameraScript.shakeMgt > 1) {
									CameraScript.shakeMgt -= 0.25f;
								}
								engine += 1;
							}
							// Tutorial steps 0 to 2 advance one per hop.
							if (TimerScript.tutStep < 3 && TimerScript.tutStep > -1) {
								TimerScript.tutStep++;
							}
							
						}
					}
				}
			} else {
				newH = 0;
			}
		} else {
			h = Mathf.Lerp (h, newH, Time.deltaTime * 5);
			if (canMove && !blocked && Mathf.Abs (engine) < 0.5f) {
				if (Input.GetKeyDown (KeyCode.LeftArrow)) {
					// The keyboard adds ±1 to h rather than setting it, and uses a camera angle of
					// ±45.
					h += -1;
					if (engine > 0 && CameraScript.shakeMgt > 1) {
						CameraScript.shakeMgt -= 0.25f;
					}
					engine += -1;
					CameraScript.zAngle = 45;
					transform.Translate (Vector3.left * 10, Space.World);
					if (TimerScript.tutStep < 3 && TimerScript.tutStep > -1) {
						TimerScript.tutStep++;
					}
				}
				if (Input.GetKeyDown (KeyCode.RightArrow)) {
					h += 1;
					if (engine < 0 && CameraScript.shakeMgt > 1) {
						CameraScript.shakeMgt -= 0.25f;
					}
					engine += 1;
					CameraScript.zAngle = -45;
					transform.Translate (-Vector3.left * 10, Space.World);
					if (TimerScript.tutStep < 3 && TimerScript.tutStep > -1) {
						TimerScript.tutStep++;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Draws a unit wire cube at the position in the editor.
	/// </summary>
	public virtual void OnDrawGizmos ()
	{
		Gizmos.color = Color.black;
		Gizmos.DrawWireCube (transform.position, Vector3.one);
	}
	
}
