/*
 * Drives one pooled enemy that strafes toward the player's motor, fires homing rockets from a
 * fixed set of reusable rocket objects, and tumbles away when it hits a rock. Start places the
 * enemy and then deactivates it. Each later activation runs OnEnable, which resets physics and
 * starts the Rocket coroutine. Update and FixedUpdate steer the enemy while it is alive. Die,
 * reached from a rock collision, switches both of them to a falling branch until Update
 * deactivates the enemy behind the camera, and OnDisable then restores normal time scale. Firing
 * conditions are read from static fields of CameraScript and CarScript.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {
	public Transform motor;
	/// <summary>
	/// Eased steering value between -1 and 1 that scales sideways speed in FixedUpdate and roll in
	/// Update.
	/// </summary>
	public float strafeDir;
	public int newStrafeDir;
	public static bool canFire = true;
	public float strafe = 25;
	public Vector3 myTransform;
	public float z;
	public float enemyZ;
	private int index;
	
	public GameObject rocketPrefab;
	public GameObject newRocket;
	private Vector3 rPose;
	
	/// <summary>
	/// Rocket objects reused for every volley instead of spawning new ones; each one needs an
	/// EnemyRocket component.
	/// </summary>
	public Transform[] rockets;
	
	public bool dead;
	public GameObject expPrefab;
	
	public Transform target;
	
	public AudioClip[] enemySounds;
	
	public bool boss;
	
	void Start() {
		dead = false;
		myTransform = transform.position;
		
		myTransform.y += enemyZ;
		
		myTransform.z = 30;
		
		// Integer Random.Range(-2,1) yields -2, -1 or 0, and Mathf.Sign gives -1, -1 or 1, so x
		// lands 10 to 19 units to one side.
		float angle = Mathf.Sign(Random.Range(-2,1))*Random.Range(10,20);
		
		Vector3 startPos = transform.position;
		startPos.x = angle;
		transform.position = startPos;
		
		if (!target)
			target = GameObject.Find("Motor").transform;
		
		index = TitleScript.levelIndex;
		// The enemy stays inactive after placement until something activates it, and that
		// activation runs OnEnable.
		gameObject.SetActive(false);
		
		for (int i = 0; i<rockets.Length; i++)
			rockets[i].gameObject.SetActive(false);
	}
	
	void OnEnable() {
		dead = false;
		// The coroutine is restarted on every activation because deactivating the object stops its
		// coroutines.
		StartCoroutine(Rocket());
		transform.rotation = Quaternion.identity;
		rigidbody.velocity = Vector3.zero;
		rigidbody.useGravity = false;
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		
		// The integer range gives an x from -20 to 19, which replaces the placement made in Start.
		int angle = Random.Range(-20,20);
		
		Vector3 startPos = transform.position;
		startPos.x = angle;
		transform.position = startPos;
		
		if (!target)
			target = GameObject.Find("Motor").transform;
	}
	
	IEnumerator Rocket() {
		yield return new WaitForSeconds(Random.Range(0.25f,2.5f));
	
		// Fires only while the motor is alive, the camera is on, the enemy is more than 5 units
		// ahead on z and the camera is not following a rocket; otherwise it just waits for the
		// next cycle.
		while (!dead) {
		
			if (CarScript.dead) {
			} else if (CameraScript.on) {
				if (transform.position.z <= 5) {
				} else if (CameraScript.target.tag == "Rocket") {
				} else {
					Transform oldMotor = null;
					for (int i = 0; i<rockets.Length; i++) {
						if (!rockets[i].gameObject.activeInHierarchy) {
							// oldMotor becomes the target after the first launch, so each pass of
							// the for loop launches at most one idle rocket.
							if (oldMotor != target.transform) {
								if (CameraScript.target == transform) {
									CameraScript.target = target;
								}
								rPose = transform.position;
								rPose.y += 1;
								rockets[i].gameObject.SetActive(true);
								rockets[i].position = rPose;
								rockets[i].rotation = Quaternion.identity;
								if (target) {
									rockets[i].GetComponent<EnemyRocket>().target = target;
								} else {
									rockets[i].GetComponent<RocketScript>().target = null;
								}
								oldMotor = target.transform;
								yield return new WaitForSeconds(Random.Range(0.1f,1.0f));
							}
						}
					}
				}
			}
			// The wait shrinks with the level index: at index 1 it is 7/1.01, about 6.9 s, and at
			// index 3 it is 7/3.01, about 2.3 s.
			yield return new WaitForSeconds(7/(Mathf.Max(index, 1)+0.01f));
		}
	}
	
	IEnumerator Rocket2() {
		yield return new WaitForSeconds(5);
		int i = 0;
		Debug.Log(1);
		while (!dead) {
			
			if (!CarScript.dead) {
				if (transform.position.z <= 5) {
				} else if (CameraScript.target.tag == "Rocket") {
				} else {
					Vector3 rPose = transform.position;
					rPose.y += 1;
					newRocket = (GameObject)Instantiate(rocketPrefab, rPose, Quaternion.identity);
					canFire = false;
					
					if (i > 3) {
						i = 0;
					} else {
						i+=1;
					}
				}
			}
			if (i < 3) {
				yield return new WaitForSeconds(0.5f);
			} else {
				yield return new WaitForSeconds(2.5f);
			}
		}
	}
	
	void Explosion() {
		audio.clip = enemySounds[0];
		audio.pitch = 1.0f;
		audio.Play();
		Instantiate(expPrefab, new Vector3(transform.position.x, 0, transform.position.z), Quaternion.identity);
	}
	
	void Die() {
		// The dead flag makes repeated rock hits do nothing.
		if (!dead) {
			dead = true;
			rigidbody.useGravity = true;
			
			rigidbody.freezeRotation = false;
			
			rigidbody.velocity = new Vector3(0,5,80);
			float rotate = Random.Range(-180,180);
			Vector3 remapAngVel = rigidbody.angularVelocity;

			remapAngVel.x = rotate;

			rigidbody.angularVelocity = remapAngVel;
			
			for (int i = 0; i<rockets.Length; i++)
				rockets[i].gameObject.SetActive(false);
			
			if (CameraScript.on) {
				CameraScript.bc = Color.green;
				CameraScript.shakeMgt+=2.25f;
			}
			
			audio.pitch = Random.Range(0.5f,1.0f);
			audio.volume = Random.Range(0.75f,1.0f);
			audio.Play();
			
			// Camera focus and slow motion apply only when the motor is within 25 units sideways;
			// OnDisable later resets the time scale to 1.
			if (Mathf.Abs(motor.position.x - transform.position.x) < 25) {
				CameraScript.target = transform;
				Time.timeScale = 0.25f;
			}
			
			// The tutorial advances only from step 3.
			if (TimerScript.tutStep == 3) {
				TimerScript.tutStep+=1;
			}
		}
	}
	
	void OnDisable() {
		Time.timeScale = 1.0f;
	}
	
	void OnCollisionEnter(Collision c) {
		if (c.transform.root.tag == "Rock") {
			Die();
		}
	}
	
	void FixedUpdate() {
		if (!dead) {
			Vector3 velocity = rigidbody.velocity;
			// Sideways speed is strafeDir times 150, so a strafeDir of 1 gives 150 units per
			// second, while vertical and angular velocity decay toward zero.
			velocity.x = strafeDir*150;
			rigidbody.velocity = velocity;
			Vector3 velocity2 = rigidbody.velocity;
			velocity2.y = Mathf.Lerp(rigidbody.velocity.y, 0, Time.deltaTime*10);
			rigidbody.velocity = velocity2;
			rigidbody.angularVelocity = Vector3.Lerp(rigidbody.angularVelocity, Vector3.zero, Time.deltaTime*10);
		} else {
			// Adds 500 units per second of backward speed per second of physics time, which is 10
			// per step at a 0.02 s step, carrying the wreck past z = -25.
			rigidbody.AddForce(Vector3.back*500*Time.fixedDeltaTime, ForceMode.VelocityChange);
		}
	}
	
	void Update () {
		
		if (!dead) {
			
			Vector3 startPos = transform.position;
			startPos.y = Mathf.Lerp(transform.position.y, 0, Time.deltaTime*5);
			transform.position = startPos;
			
			Vector3 startPos2 = transform.position;
			startPos2.z = Mathf.Lerp(transform.position.z, motor.position.z, Time.deltaTime*2.5f);
			transform.position = startPos2;
			
			if (!boss) {
				if (Mathf.Abs(strafeDir) > 0) {
					Vector3 startStrafe = transform.eulerAngles;
					startStrafe.z = 90 * strafeDir;
					transform.eulerAngles = startStrafe;
				}
	
				// The roll set just above is blended at once toward the motor's rotation, so
				// non-boss enemies lean while tracking it.
				transform.rotation = Quaternion.Lerp(transform.rotation, motor.rotation, Time.deltaTime);
			}
			
			// Mathf.Sign returns 1 for a gap of 0. Easing at half the frame time moves strafeDir 1
			// percent of the remaining gap per frame at 0.02 s frames.
			newStrafeDir = (int)Mathf.Sign(motor.position.x - transform.position.x);
			
			strafeDir = Mathf.Lerp(strafeDir, newStrafeDir, Time.deltaTime*0.5f);
		}
		if (dead) {
			// Deactivation waits until the wreck passes z = -25, and it also triggers OnDisable.
			if (transform.position.z < -25) {
				gameObject.SetActive(false);
			}
		}
	}
}
