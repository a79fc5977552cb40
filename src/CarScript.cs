/*
 * Controls the player's car. It follows the Motor transform along x, fires pooled rockets at the
 * nearest enemy, and handles death, restart and hits. Start resets shared static state and
 * detaches the rocket pool. Rocket reuses the first inactive pool entry and aims it through
 * FindTarget, which scans BarrierScript.enemies. Death sets the static dead flag that
 * CameraScript1 reads and shows the GUI camera.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class CarScript : MonoBehaviour
{
    public Transform motor;
    private float smooth;
    [NonSerialized]
    public static bool dead;
	
	public GameObject rocketPrefab;
	public Vector3 rPose;
	[NonSerialized]
	public static bool tablet;
	public Transform[] rockets;
	public Transform explode;
	public GameObject GUICamera;
	[NonSerialized]
	public static bool enemyAhead;
	
	public ParticleSystem particle;
	private GameObject ground;
	public Color[] colors;
	private Color particleColor;
	
	public float targetTimer;
	public bool canFire;

    public virtual void Start()
	{
		TimerScript.lvlTimer = 0;
		ground = GameObject.Find("Ground");
        smooth = 5;
        dead = false;
		canFire = false;
		tablet = false;
		// colors needs an entry for each TitleScript.levelIndex value.
		particleColor = colors[TitleScript.levelIndex];
		particle.startColor = particleColor;
		
		for (int i = 0; i < rockets.Length; ++i)
		{
			rockets[i].gameObject.SetActive(false);
			// Unparented so launched rockets move on their own rather than with the car.
			rockets[i].parent = null;
		}
    }
	
	public virtual void Update()
	{
		// Latched on the first touch; only Start clears it.
		if (!tablet && Input.touchCount > 0) tablet = true;
		if (!dead)
			transform.position = new Vector3(Mathf.Lerp(transform.position.x, motor.position.x, Time.deltaTime * smooth), transform.position.y, transform.position.z);
	}
	
	public virtual void Rocket()
	{
		rPose = transform.position;
		rPose.y = rPose.y+1;
		// Only the first inactive rocket is launched; if all are active, nothing happens.
		for (int i = 0; i < rockets.Length; ++i)
			if (!rockets[i].gameObject.activeInHierarchy)
			{
				rockets[i].gameObject.SetActive(true);
				rockets[i].position = rPose;
				rockets[i].rotation = Quaternion.identity;
				CameraScript.bc = Color.red;
				CameraScript.shakeMgt += Random.Range(0.25f, 0.5f);
				particle.Play();
				// With no eligible enemy, the rocket targets the motor.
				if(FindTarget())
				{
					((RocketScript)rockets[i].GetComponent(typeof(RocketScript))).target = FindTarget().transform;
				}
				else
					((RocketScript)rockets[i].GetComponent(typeof(RocketScript))).target = motor.transform;
				break;
			}
	}
	
	public virtual void Restart()
	{
		TimerScript.lvlTimer = 0;
		MotorScript.blocked = false;
		dead = false;
		GameObject.Find("Barrier").SendMessage("Restart");
		explode.position = transform.position;
		// Turning it off and on again restarts the explosion at the new position.
		explode.gameObject.SetActive(false);
		explode.gameObject.SetActive(true);
		particleSystem.Play();
	}

    public virtual void Death()
	{
		// Guard so repeated calls do nothing until Restart clears dead.
		if (!dead)
		{
			CameraScript.on = false;
        	dead = true;
			canFire = false;
			targetTimer = 0;
        	audio.pitch = Random.Range(0.5f, 1.0f);
			audio.volume = Random.Range(0.9f, 1.0f);
        	audio.Play();
			particle.Play();
			if(FindTarget())
				FindTarget().SendMessage("Die");
			this.GUICamera.SetActive(true);
		}
	}
	
	/// <summary>
	/// Returns the nearest active enemy with z above 5, or null if there is none. Vector2.Distance
	/// compares only x and y: enemies at (1,0,10) and (3,0,6) give distances 1 and 3 from the
	/// origin, so the first wins.
	/// </summary>
	public virtual GameObject FindTarget()
	{
		GameObject closest = null;
		float mdist = Mathf.Infinity;
		GameObject[] enemies = BarrierScript.enemies;
		foreach (GameObject enemy in enemies)
		{
			float dist = Vector2.Distance(enemy.transform.position, transform.position);
			if (dist < mdist)
				if (enemy.transform.position.z > 5)
					if(enemy.activeInHierarchy)
					{
						closest = enemy;
						mdist = dist;
					}
		}
		if(closest)
			Debug.DrawLine(transform.position, closest.transform.position, Color.cyan);
		return closest;
	}
	
	public virtual void Hit()
	{
		// A hit pushes the main camera 5 units back in z and adds 1 to the shake.
		float tempZ = Camera.main.transform.position.z-5;
		Vector3 tempV = Camera.main.transform.position;
		tempV.z = tempZ;
		Camera.main.transform.position = tempV;
		CameraScript.shakeMgt++;
		audio.pitch = Random.Range(0.5f, 1.0f);
		particleSystem.Play();
		audio.Play();
	}
}
