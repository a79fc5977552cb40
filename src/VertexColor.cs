using System;
using UnityEngine;

[Serializable]
public class VertexColor : MonoBehaviour
{
	private Color color;

	public virtual void Start()
	{
	}

	public virtual void OnEnable()
	{
		// localScale returns a copy, so z is changed here and then written back.
		Vector3 vector = transform.localScale;
		// The float overload of Range includes both ends, so each enable picks a depth scale from
		// 1 to 3.
		vector.z = UnityEngine.Random.Range(1f, 3f);
		transform.localScale = vector;
	}

	public virtual void Update()
	{
	}
}
