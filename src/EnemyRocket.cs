/*
 * Flies one pooled enemy rocket in two phases: a physics toss, then a scripted homing dive toward
 * a point locked at the player's motor. OnEnable resets state and starts Activate. After one
 * second, Activate removes the Rigidbody and collider, records the aim point, shows the ground
 * marker and sets follow so that Update takes over. The flight ends in Death when the rocket
 * crosses z = 0, or in RocketDeath when it drops below y = -1. Both of them retrigger the
 * explosion object, hide the marker and deactivate the rocket.
 */
using UnityEngine;
using System.Collections;

public class EnemyRocket : MonoBehaviour {
	public Transform target;
	private float damping;
	public float speed = 5;
	public bool enemyRocket = false;
	public AudioClip[] rocketSounds;
	public Transform explode;
	public Transform mark;
	private int r;
	private Vector3 targetPos;
	private bool follow;
	
	private float timer;
	
	private bool dead;
	
	void Start() {
		// Unparents the rocket and its marker so both move in world space instead of with the
		// enemy that holds them.
		transform.parent = null;
		
		mark.parent = null;
	}

	void OnEnable() {
		gameObject.GetComponent<TrailRenderer>().time = 0;
		// Re-adds the physics components that Activate destroyed during the previous flight.
		if (!rigidbody)
			gameObject.AddComponent<Rigidbody>();
		if (!collider)
			gameObject.AddComponent<BoxCollider>();
		
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
			
		damping = Random.Range(8.0f,12.0f);
		dead = false;
		follow = false;
		timer = 0;
		
		
		StartCoroutine(Activate());
		
		// Integer Random.Range excludes its maximum, so speed is 75 to 99.
		speed = Random.Range(75,100);
		
		r = Random.Range(1,5);
	}
	
	IEnumerator Activate() {
		
		rigidbody.AddForce(new Vector3(0,Random.Range(0.75f,1.25f),Random.Range(0.5f,1f))*15, ForceMode.Impulse);
		rigidbody.AddTorque(Vector3.left*Random.Range(250,500));
		
		yield return new WaitForSeconds(1.0f);
		
		transform.rotation = Quaternion.identity;
		
		gameObject.GetComponent<TrailRenderer>().time = 1.0f;
		
		Destroy(rigidbody);
		Destroy(collider);
		
		target = GameObject.Find("Motor").transform;
		
		// The aim point is copied once, so later motor movement does not steer the rocket; z = -1
		// puts it just past the z = 0 line that triggers Death.
		targetPos = target.position;
		targetPos.z = -1;
		
		mark.position = new Vector3(targetPos.x, -1, 1);
		mark.gameObject.SetActive(true);
		mark.animation.Play();
		
		particleSystem.Play();
		
		gameObject.GetComponent<TrailRenderer>().time = 2.0f;
		
		follow = true;
	}
	
	void Update () {
		if (follow) {
			if (!dead) {
				if (transform.position.z < 0) {
					Death();
				}
			}
			
			// Damping grows by 2.5 per second, so turns toward the aim point get sharper the
			// longer the rocket flies.
			damping+=Time.deltaTime*2.5f;
			
			transform.Translate(Vector3.forward*Time.deltaTime*speed);
			
			Quaternion rot = Quaternion.LookRotation(targetPos-transform.position);
			
			transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime*damping);
		}
		
		if (transform.position.y < -1)
			RocketDeath();
		
	}
	
	void PlaySound(int i) {
		audio.clip = rocketSounds[i];
		audio.pitch = Random.Range(0.8f,1.2f);
		audio.Play();
	}
	
	void OnCollisionEnter(Collision c) {
		if (c.transform.root.tag == "Rock") {
			CameraScript.shakeMgt+=0.25f;
			gameObject.SetActive(false);
		} else {
			Debug.Log(c.collider.name);
		}
	}
	
	void RocketDeath() {
		CameraScript.shakeMgt+=0.5f;
		explode.position = new Vector3(transform.position.x,0,transform.position.z);
		explode.gameObject.SetActive(false);
		explode.gameObject.SetActive(true);
		
		mark.gameObject.SetActive(false);
		
		gameObject.SetActive(false);
	}
	
	void Death() {
		CameraScript.shakeMgt+=0.5f;
		// Truncates the gap between the motor's current x and the locked aim x: motor at 3.7 and
		// aim at 3.2 give 0 and a proximity check, while motor at 5 and aim at 2 give 3 and a
		// camera tilt of 25 to 74 toward positive.
		int zOff = (int)(target.position.x - targetPos.x);
		if (Mathf.Abs(zOff) > 0)
			CameraScript.zAngle+=Random.Range(25,75)*Mathf.Sign(zOff);
		
		if (zOff == 0) {
			if (Vector3.Distance(transform.position, target.position) < 5)
				CameraScript.player.gameObject.SendMessage("Death");
		}
		
		dead = true;
		follow = false;
		explode.position = new Vector3(transform.position.x,0,transform.position.z);
		// Switching the explosion off and on restarts it at the new spot even if it is still
		// active.
		explode.gameObject.SetActive(false);
		explode.gameObject.SetActive(true);
		
		mark.gameObject.SetActive(false);
		
		gameObject.SetActive(false);
	}
	
	void OnDisable() {
		mark.gameObject.SetActive(false);
	}
}
