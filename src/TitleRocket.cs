/*
 * Flies this object on a wandering path: every 0.1 seconds Where picks a random target and a turn
 * rate d from 1 to 24, and Update spins it and moves it forward.
 */
using System;
using UnityEngine;

[Serializable]
public class TitleRocket : MonoBehaviour
{
	public Vector3 target;

	public int d;

	public virtual void Start()
	{
		StartCoroutine(Where());
	}

	public virtual System.Collections.IEnumerator Where()
	{
		while (true)
		{
			target = new Vector3(UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(0, -10));
			d = UnityEngine.Random.Range(1, 25);
			yield return new WaitForSeconds(0.1f);
		}
	}

	public virtual void Update()
	{
		transform.Rotate(Vector3.down * 90f * 2f * Time.deltaTime);
		transform.Translate(Vector3.forward * Time.deltaTime * 100f);
		// Turns toward the current target at a rate set by d, against the steady spin from Rotate.
		Quaternion quaternion = Quaternion.LookRotation(target - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, quaternion, Time.deltaTime * d);
	}
}
