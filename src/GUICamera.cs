/*
 * Crash screen: enabling it writes PerMeter.meters, rounded, into the Score child's TextMesh.
 * Start freezes time, and Fire1 resumes time and hides the object.
 */
using System;
using UnityEngine;

[Serializable]
public class GUICamera : MonoBehaviour
{
	public int score;
	
    public virtual void Start()
	{
		// Update still runs at timeScale 0, so Fire1 can still unfreeze the game.
		Time.timeScale = 0;
    }
	
    public virtual void OnEnable()
	{
		Crashed();
	}
	
	public virtual void Crashed()
	{
		((TextMesh)transform.Find("Score").GetComponent(typeof(TextMesh))).text = Mathf.Round(PerMeter.meters) + " METERS";
	}
	
    public virtual void Update()
	{
		if (Input.GetButtonDown("Fire1"))
		{
			Time.timeScale = 1.0f;
			gameObject.SetActive(false);
		}
    }
}
