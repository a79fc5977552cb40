/*
 * Jitters this object's mesh every 0.1 seconds, setting each vertex's y to a random value between
 * 0 and a random bound in -0.5 to 0.5.
 */
using System;
using UnityEngine;

[Serializable]
public class TitleLine : MonoBehaviour
{
	public virtual void Start()
	{
		StartCoroutine(New());
	}

	public virtual System.Collections.IEnumerator New()
	{
		while (true)
		{
			Mesh mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
			Vector3[] vertices = mesh.vertices;
			for (int i = 0; i < vertices.Length; i++)
				vertices[i].y = UnityEngine.Random.Range(0f, UnityEngine.Random.Range(-0.5f, 0.5f));
			mesh.vertices = vertices;
			mesh.RecalculateBounds();
			yield return new WaitForSeconds(0.1f);
		}
	}
}
