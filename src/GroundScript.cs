/*
 * Puts the ground 0.05 below the shared y and scrolls its texture at MotorScript.speed. Tiling
 * widens with |MotorScript.h|.
 */
using System;
using UnityEngine;

[Serializable]
public class GroundScript : MonoBehaviour
{
	[NonSerialized]
	public static int y = -1;
	public float scroll = 0;
	public virtual void Start ()
	{
		Vector3 groundPos = transform.position;
		groundPos.y = y - 0.05f;
		transform.position = groundPos;
	}
	
	public virtual void Update ()
	{
		if (scroll < 100) {
			scroll += Time.deltaTime * MotorScript.speed / 10;
		} else {
			// The offset wraps from 100 back to -100.
			scroll = -100;
		}
		renderer.material.SetTextureOffset ("_MainTex", new Vector2 (1, -scroll));
		renderer.material.SetTextureScale ("_MainTex", new Vector2 (1000 + 1000 * Mathf.Abs (MotorScript.h), 10 + 40 * Mathf.Abs (MotorScript.h)));
	}
	
}
