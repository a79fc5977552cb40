/*
 * Draws a full-screen texture whose alpha changes by fadeDir*fadeSpeed*deltaTime on each OnGUI
 * call and is clamped to 0..1. It starts opaque and clears. Once CameraPlatformScript.canControl
 * is false, End coroutines switch fadeDir to 1 and the texture fades back in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Fade : MonoBehaviour
{
	public Texture2D fadeOutTexture;
	public float fadeSpeed;
	public int drawDepth;
	
	private float alpha;
	private int fadeDir;
	
    public Fade()
	{
		fadeSpeed = 0.3f;
		drawDepth = -1000;
		alpha = 1.0f;
		fadeDir = -1;
    }
    public virtual void OnGUI()
	{
		// At fadeSpeed 0.3 a full fade needs about 3.3 seconds of summed deltaTime; OnGUI can run
		// more than once a frame, which adds to this.
		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		alpha = Mathf.Clamp01(alpha);
		Color tempC = UnityEngine.GUI.color;
		tempC.a = alpha;
		UnityEngine.GUI.color = tempC;
		UnityEngine.GUI.depth = drawDepth;
		// The rectangle reaches 20 pixels past each screen edge.
		UnityEngine.GUI.DrawTexture(new Rect(-20, -20, Screen.width+40, Screen.height+40), fadeOutTexture);
    }
    public virtual IEnumerator fadeIn()
	{
        yield return new WaitForSeconds(1);
		fadeDir = -1;
	}
    public virtual IEnumerator fadeOut()
	{
		yield return new WaitForSeconds(1);
		fadeDir = 1;
    }
	public virtual void Start()
	{
        StartCoroutine(fadeIn());
    }

    public virtual void Update()
	{
        if (Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
		// A new End coroutine starts on every frame that canControl stays false; each sets fadeDir
		// to 1 about six seconds later.
		if (!CameraPlatformScript.canControl)
			StartCoroutine(End());
	}
	
	public virtual IEnumerator End()
	{
		yield return new WaitForSeconds(5);
        StartCoroutine(fadeOut());
	}
	
	/// <summary>
	/// Fades in 16 seconds after the call: 15 here plus 1 in fadeOut.
	/// </summary>
	public virtual IEnumerator End2()
	{
		yield return new WaitForSeconds(15);
		StartCoroutine(fadeOut());
	}
}
