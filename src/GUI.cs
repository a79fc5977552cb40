/*
 * Shows a link-loss warning while CameraPlatformScript.difference is longer than 100. The text
 * shows lost as a percentage and jitters more as lost falls, and audio fades in. lost falls 25 per
 * second, so from 100 it runs out in 4 seconds, and coming back in range resets it to 100 only if
 * some is left. When lost goes below zero or control is off, gameOver is set; Update then disables
 * control and starts Restart, which reloads _Stage_01.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class GUI : MonoBehaviour
{
    [NonSerialized]
    public static float lost = 100;
	[NonSerialized]
	public static bool gameOver;
	public GameObject back;

    public virtual void Start()
	{
		back = transform.FindChild("Back").gameObject;
        CameraPlatformScript.canControl = true;
        lost = 100;
		gameOver = false;
    }

    public virtual void FixedUpdate()
	{
		if (Mathf.Abs(CameraPlatformScript.difference.magnitude) > 100)
		{
            guiText.enabled = true;
			gameObject.guiText.text = "РАЗРЫВ СВЯЗИ " + Mathf.Round(lost) + "%";
			Vector2 tempOffset = guiText.pixelOffset;
			// Jitter is up to 100/lost pixels either way: 1 at lost 100, 10 at lost 10.
			tempOffset.x = Random.Range((-100 / lost), (100 / lost));
			guiText.pixelOffset = tempOffset;
			back.guiTexture.enabled = true;
            audio.enabled = true;
			audio.volume += Time.deltaTime / 2;
            lost -= Time.deltaTime * 25;
        }
        else
		{
			audio.volume -= Time.deltaTime;
            gameObject.guiText.enabled = false;
			back.guiTexture.enabled = false;
            audio.enabled = false;
            if (lost > 0)
                lost = 100;
        }
		// Once lost is below zero, neither branch restores it, so this holds on every later step.
		if (lost < 0 || !CameraPlatformScript.canControl)
		{
			guiText.enabled = true;
			back.guiTexture.enabled = true;
			gameObject.guiText.text = "СВЯЗЬ ПОТЕРЯНА";
			gameOver = true;
		}
    }
    public virtual void Update()
	{
		if (gameOver)
		{
			Debug.Log("Yes!");
			CameraPlatformScript.canControl = false;
			StartCoroutine(Restart());
			// Cleared after starting the coroutine, so one Restart starts each time the flag is
			// set.
			gameOver = false;
		}
	}

	public virtual IEnumerator Restart()
	{
        // Scaled seconds, so a zero timeScale holds the reload back.
        yield return new WaitForSeconds(30);
        Application.LoadLevel("_Stage_01");
        yield return new WaitForSeconds(10);
        Application.LoadLevel("_Stage_01");
    }
}
