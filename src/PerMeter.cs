/*
 * Counts 99 units per second from Start and shows the rounded value with an "M" suffix. The text
 * is blank while CarScript.dead is set, though counting continues.
 */
using System;
using UnityEngine;

[Serializable]
public class PerMeter : MonoBehaviour
{
	[NonSerialized]
	public static float meters;
	public virtual void Start ()
	{
		meters = 0;
	}
	
	public virtual void Update ()
	{
		meters += Time.deltaTime * 99;
		if (!CarScript.dead) {
			guiText.text = string.Empty + Mathf.Round (meters) + "M";
		} else {
			guiText.text = string.Empty;
		}
	}
	
}
