/*
 * On Awake, starts a coroutine that waits one second per pass forever. While on, a collision
 * checks whether the object named Bolide is within 200 units. Either way, the coroutine and the
 * collision check change nothing.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class RockScript : MonoBehaviour
{
	private float maxScale = 20;
	public bool on = true;
	public virtual void Awake ()
	{
		StartCoroutine (DestroyBarrier ());
	}

	public virtual IEnumerator DestroyBarrier ()
	{
		for (;;) {
			yield return new WaitForSeconds (1);
		}
	}

	public virtual void FixedUpdate ()
	{
	}

	public virtual void OnCollisionEnter ()
	{
		if (on && Vector3.Distance (transform.position, GameObject.Find ("Bolide").transform.position) <= 200) {
		}
	}
	
}
