/*
 * Controls a physics body and a separate visual model that trails it. Start detaches the child
 * "Bolide" and gives it its own Rigidbody, and FixedUpdate eases it toward this transform each
 * step. Update spawns rockets or reloads the level after death. FixedUpdate sets x velocity from
 * MotorScript.h, tilts the body, and either clings to a wall found by raycast or applies its own
 * downward pull. Rock contacts call Death, which sets the static dead flag and, when leaving a
 * Rock trigger, also stops CameraPlatformScript control.
 */
using UnityEngine;

[System.Serializable]
public class BolideScript : MonoBehaviour {
	
	/// <summary>
	/// Static, so all instances share it and other scripts can read it; Start resets it to false.
	/// </summary>
	static public bool dead;
	public GameObject rocketPrefab;
	Vector3 rPose;
	Transform model;
	int sWidth;
	static public bool tablet;
	
	float z;
	
	float gravity = 100;
	public GameObject GUICamera;
	
	public RaycastHit hit;
	
	public void Start() {
		model = transform.Find("Bolide");
		model.parent = null;
		model.gameObject.AddComponent(typeof(Rigidbody));
		sWidth = Screen.width;
		dead = false;
		tablet = false;
	}
	
	public void Rocket() {
		rPose = transform.position;
		rPose.y += 1;
		GameObject r = (GameObject)Instantiate(rocketPrefab, rPose, Quaternion.identity);
		r.transform.parent = transform;
	}
	
	public void Update () {
		if (!tablet && Input.touchCount > 0) tablet = true;
		if (!dead) {
			if (Input.GetKeyDown(KeyCode.Space)) Rocket (); 
			if (Input.GetButtonDown("Fire2")) Rocket();
		} else if (Input.GetButtonDown("Fire1")) Application.LoadLevel(Application.loadedLevelName);
		
		// This force acts on this object's Rigidbody, not on the one added to the detached model.
		if (Input.GetKey(KeyCode.E)) rigidbody.AddForce(Vector3.up * 1000 * Time.deltaTime);
	}
	
	public void FixedUpdate() {	
		if (MotorScript.h != 0) {
			// For example, h of 0.5 sets the x velocity to 50 directly, overriding any earlier x
			// speed.
			float r = MotorScript.h * 100;
			Vector3 x = rigidbody.velocity;
			x.x = r;
			rigidbody.velocity = x;
		} else {
			// With h at zero, x speed decays toward 0; at a 0.02 step each step keeps 90% of it.
			float x = Mathf.Lerp(rigidbody.velocity.x, 0, Time.deltaTime* 5);
			Vector3 y = rigidbody.velocity;
			y.x = x;
			rigidbody.velocity = y;
		}
		
		model.position = Vector3.Lerp(model.position, transform.position, Time.deltaTime * 15);
		model.rotation = Quaternion.Lerp(model.rotation, transform.rotation, Time.deltaTime * 5);
		
		// Wall cling: a wall within 4.5 units in the direction of travel turns the body 90
		// degrees, caps falling at 5, and pushes up instead of applying the gravity of the last
		// branch.
		if (MotorScript.h > 0.25f && Physics.Raycast(transform.position, Vector3.right, out hit, 4.5f)) {
			Vector3 rot = transform.eulerAngles;
			rot.z = 90;
			transform.eulerAngles = rot;
			
			if (rigidbody.velocity.y < -5) {
				Vector3 vely = rigidbody.velocity;
				vely.y = -5;
				rigidbody.velocity = vely;
			}
			rigidbody.AddForce(Vector3.up * 15 * Time.deltaTime, ForceMode.VelocityChange);
		} else if (MotorScript.h < -0.25f && Physics.Raycast(transform.position, Vector3.left, out hit, 4.5f)) {
			Vector3 rot = transform.eulerAngles;
			rot.z = -90;
			transform.eulerAngles = rot;
			
			if (rigidbody.velocity.y < -5) {
				Vector3 vely = rigidbody.velocity;
				vely.y = -5;
				rigidbody.velocity = vely;
			}
			rigidbody.AddForce(Vector3.up * 15 * Time.deltaTime, ForceMode.VelocityChange); 
		} else {
			// For example, h of 0.2 tilts to -15 degrees, and each step removes 100*deltaTime of y
			// speed, which is 2 at a 0.02 step.
			float rz = -MotorScript.h * 75;
			Vector3 rot = transform.eulerAngles;
			rot.z = rz;
			transform.eulerAngles = rot;
			rigidbody.AddForce(Vector3.down * gravity * Time.deltaTime, ForceMode.VelocityChange);
		}
	}
	
	public void Death() {
		dead = true;
		this.GUICamera.SetActive(true);
		particleSystem.Play();
		// Only built-in gravity is switched off, so the downward push in FixedUpdate still applies
		// after death.
		rigidbody.useGravity = false;
	}
	
	public void OnCollisionEnter(Collision theCollision) {
		if (theCollision.gameObject.tag == "Rock" ) Death();
		if (theCollision.gameObject.tag == "Player" && !dead) {
			
		}
	}
	
	public void OnTriggerEnter(Collider collider) {
		if (collider.gameObject.tag == "Rock") {
		}
	}
	
	public void Hit() {
		audio.pitch = Random.Range(0.5f, 1);
		particleSystem.Play();
		audio.Play();
	}
	
	/// <summary>
	/// Hit effects play on every exit, but Death and the camera lock run only once because of the
	/// dead check.
	/// </summary>
	public void OnTriggerExit(Collider collider) {
		if (collider.gameObject.tag == "Rock") {
			audio.pitch = Random.Range(0.5f, 1);
			particleSystem.Play();
			audio.Play();
			if (!dead) {
				Death();
				CameraPlatformScript.canControl = false;
			}
		}
	}
	
	public void OnDrawGizmos() {
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere (transform.position, 0.5f);
	}
}
