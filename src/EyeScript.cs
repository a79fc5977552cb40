/*
 * Draws a LineRenderer through the transforms in order, tapering from width 0 to endWidth, which a
 * coroutine changes at random intervals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class EyeScript : MonoBehaviour
{
	public Transform[] transforms;
	private LineRenderer lineRenderer;
	public float endWidth;
	
	public virtual void Start()
    {
		StartCoroutine(RandomEndWidth());
		lineRenderer = GetComponent<LineRenderer>();
        // The vertex count is fixed here, so transforms must keep this length.
        lineRenderer.SetVertexCount(transforms.Length);
	}
	
	/// <summary>
	/// Picks a width from 5 to 10 every 0.1 to 2 seconds, for as long as the coroutine runs.
	/// </summary>
	public virtual IEnumerator RandomEndWidth()
	{
		do
		{
			endWidth = Random.Range(5f, 10f);
			yield return new WaitForSeconds(Random.Range(0.1f, 2));
		}while(true);
	}
	
    public virtual void Update()
    {
		for (int i = 0; i < transforms.Length; ++i)
        	lineRenderer.SetPosition(i, transforms[i].position);
		lineRenderer.SetWidth(0, endWidth);
	}
}
