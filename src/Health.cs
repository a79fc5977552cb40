/*
 * Resets the object's world rotation to identity every frame, cancelling any inherited rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class Health : MonoBehaviour
{
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
		transform.rotation = Quaternion.identity;
	}
	
}
