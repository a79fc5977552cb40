/*
 * Drives a homing rocket: it launches with a physics impulse, then after two seconds drops physics
 * and steers toward a target with turning strength that decays over time. Awake starts the launch
 * sequence, and FixedUpdate moves the rocket only after Activate sets follow. Hitting an object
 * whose root is tagged Player, or dropping below z -5, ends in RocketDeath, which spawns an
 * explosion and lets Enemy fire again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyRocket1 : MonoBehaviour 
{
    public Transform target;                        //цель
		
	private float damping;
	public float speed = 5f;
	public bool enemyRocket = false;
	public AudioClip[] rocketSounds;	
	private bool follow = false;
	private float timer = 1f;
	public float randomRotation;
	public bool camReset = false;
	public bool dead = false;
	public GameObject expPrefab;

	void Awake (){

		// Starting turn rate for Slerp. FixedUpdate lowers it by 5.5 per second, and Slerp clamps
		// negative t to 0, so a value of 11 stops turning after 2 seconds.
		damping = Random.Range(8f, 12f);
		StartCoroutine(Activate());
		StartCoroutine(RandomDamping());
		target = GameObject.Find("Bolide").transform;
	}
	
	IEnumerator Activate(){
		PlaySound (0);
		yield return new WaitForSeconds(1);
		if(transform.parent)transform.parent = null;
		gameObject.AddComponent(typeof(Rigidbody));
		// Upward kick with random spread plus a spin, for one second of ballistic flight.
		rigidbody.AddForce((new Vector3(Random.Range(-0.1f,1f),Random.Range(0.5f,1f),Random.Range(0f,1f))*10),ForceMode.Impulse);
		rigidbody.AddTorque(Vector3.left*300);
		yield return new WaitForSeconds(1);
		randomRotation=  Random.Range(-2f, 2f);
		((TrailRenderer)gameObject.GetComponent(typeof(TrailRenderer))).time = 1;
		if(!target) target = GameObject.Find("Motor").transform;
		if(transform.parent)transform.parent = null;
		follow = true;
		PlaySound (1);
		particleSystem.Play ();
		rigidbody.useGravity = false;
		// The body is removed before homing, so from here only Translate moves the rocket.
		Destroy(rigidbody);

		Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
		transform.rotation = rotation;
	}	
	IEnumerator RandomDamping (){
		while(true) {
			yield return new WaitForSeconds(0.2f);
		}

	}

	void FixedUpdate () 
	{
		if(follow){
        // Once past z 0 turning stops and the rocket flies straight; past -5 it is destroyed.
        if(transform.position.z < 0)damping = 0;
        if(transform.position.z < -5)RocketDeath();
		transform.Translate(Vector3.forward*Time.deltaTime*speed);
		damping -= Time.deltaTime*5.5f;
		Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime*damping);
		
		}
	
	}
	public void PlaySound (int i){
		// Activate plays index 1, so a non-empty array needs at least two clips.
		if(rocketSounds.Length > 0){
			audio.clip = rocketSounds [i];
			audio.pitch = Random.Range(0.8f,1.2f);
			audio.Play();
		}
	}
	
	 public void OnCollisionEnter(Collision c){
		if(c.transform.root.tag == "Player"){
			Debug.Log ("HIT PLAYER!");
			CameraScript.shakeMgt++;
			c.transform.root.SendMessage("Hit");
			RocketDeath();
		}
		
	}
	
	 public void Update(){
	}
	
	
	public void RocketDeath(){
		// Static flag that lets an Enemy launch its next rocket.
		Enemy.canFire = true;
		dead = true;
		follow = false;
		Instantiate(expPrefab, new Vector3(transform.position.x,-1,transform.position.z), Quaternion.identity);
		Destroy(this.gameObject);
	}
	public void Main (){
		float randomRotation=  Random.Range(-2f, 2f);
	}
}
