using System;
using UnityEngine;

[Serializable]
public class VertexColor : MonoBehaviour
{
	private Color color = default(Color);

	public VertexColor()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void OnEnable()
	{
		System.Single num = UnityEngine.Random.Range(1f, (float)3);
		Vector3 vector = base.transform.localScale;
		System.Single single;
		vector.z = single = num;
		Vector3 vector2;
		base.transform.localScale = vector2 = vector;
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
