/*
 * Runs a timed text intro on this GUIText. During each load phase Update shows a random percentage
 * and the object's sound plays. Text phases then jitter the text sideways and stop the sound. The
 * intro shows a logo near the middle, ends on a large title and destroys the object. Start already
 * begins Intro and sets startGame, so the START button, Space and Q paths act only while startGame
 * is false.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class IntroGUI : MonoBehaviour
{
	public bool load = true;
	public GameObject tip;
	public bool startGame;
	public float dist;
	public virtual void Start ()
	{
		StartCoroutine (Intro ());
		startGame = true;
		// FindChild returns null when there is no "Tip" child, and .gameObject would then throw.
		tip = transform.FindChild ("Tip").gameObject;
	}

	public virtual IEnumerator Intro ()
	{
		// Needs a scene object named BackMusic with an AudioSource.
		GameObject.Find ("BackMusic").audio.Play ();
		yield return new WaitForSeconds (1);
		load = false;
		guiText.text = "WINE";
		yield return new WaitForSeconds (2);
		load = true;
		audio.Play ();
		yield return new WaitForSeconds (1);
		load = false;
		guiText.text = "DRANERIO";
		yield return new WaitForSeconds (2);
		load = true;
		audio.Play ();
		yield return new WaitForSeconds (0.1f);
		load = false;
		guiText.text = "LOGO.PNG";
		yield return new WaitForSeconds (1);
		// Three rounds of one to three dots, mostly half a second apart.
		guiText.text = ".";
		yield return new WaitForSeconds (0.5f);
		guiText.text = "..";
		yield return new WaitForSeconds (0.5f);
		guiText.text = "...";
		yield return new WaitForSeconds (0.5f);
		guiText.text = ".";
		yield return new WaitForSeconds (0.5f);
		guiText.text = "..";
		yield return new WaitForSeconds (0.5f);
		guiText.text = "...";
		yield return new WaitForSeconds (0.5f);
		guiText.text = ".";
		yield return new WaitForSeconds (0.5f);
		guiText.text = "..";
		yield return new WaitForSeconds (0.5f);
		guiText.text = "...";
		yield return new WaitForSeconds (1);
		guiText.text = string.Empty;
		transform.FindChild ("Logo").guiTexture.enabled = true;
		transform.FindChild ("Logo").audio.Play ();
		yield return new WaitForSeconds (1);
		transform.FindChild ("Logo").guiTexture.enabled = false;
		load = true;
		audio.Play ();
		yield return new WaitForSeconds (1);
		load = false;
		guiText.text = "MUSIC";
		yield return new WaitForSeconds (0.5f);
		load = true;
		audio.Play ();
		yield return new WaitForSeconds (0.1f);
		load = false;
		guiText.text = "BROKE FOR FREE";
		yield return new WaitForSeconds (1);
		load = true;
		audio.Play ();
		yield return new WaitForSeconds (1);
		load = false;
		guiText.text = "BARRIER";
		// The final title is shown in a larger font for ten seconds.
		guiText.fontSize = 128;
		yield return new WaitForSeconds (10);
		load = true;
		audio.Play ();
		yield return new WaitForSeconds (0.1f);
		// Destroying the object also stops this coroutine and the GUI.
		Destroy (this.gameObject);
	}
	
	public virtual void OnGUI ()
	{
		if (UnityEngine.GUI.Button (new Rect (0, 0, Screen.width * 0.1f, Screen.height * 0.1f), "START") && !startGame) {
			StartCoroutine (Intro ());
			startGame = true;
			Destroy (tip);
		}
	}
	
	public virtual void Update ()
	{
		if (load) {
			// Shows a fresh random value between 0 and 100 with a % sign each frame.
			guiText.text = string.Empty + UnityEngine.Random.Range (0f, 100f) + "%";
		} else {
			Vector2 textOffset = guiText.pixelOffset;
			// The int overload excludes the upper bound, so the offset is one of -2, -1, 0 or 1.
			textOffset.x = UnityEngine.Random.Range (-2, 2);
			guiText.pixelOffset = textOffset;
			// Stopping the sound whenever load is off limits each Play to its load phase.
			audio.Stop ();
		}
		if (Input.GetKeyDown (KeyCode.Space) && !startGame) {
			StartCoroutine (Intro ());
			startGame = true;
			Destroy (tip);
		}
		if (Input.GetKeyDown (KeyCode.Q) && !startGame) {
			startGame = true;
			Destroy (this.gameObject);
		}
	}
	
}
