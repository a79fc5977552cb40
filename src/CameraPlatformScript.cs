/*
 * Moves a camera rig along x after car1 and turns the child camera toward a target, adding random
 * shake. Update eases smooth toward 15, returns to the title on Fire3, and builds shake while the
 * absolute value of MotorScript.h is above 0.75. FixedUpdate updates the static middle point
 * between car1 and car2 and follows car1. The target falls back to "Bolide" when it is missing,
 * below z -10, or when CarScript.dead is set.
 */
using UnityEngine;

[System.Serializable]
public class CameraPlatformScript : MonoBehaviour {
	public Transform cam;
	public Transform player;
	
	Transform target;
	
	public bool playerTarget;

	public Transform car1;
	/// <summary>
	/// Start sets this to car1, and while both are the same transform FixedUpdate leaves difference
	/// and middlePoint unchanged.
	/// </summary>
	static public Transform car2;
	
	static public Vector3 middlePoint;
	static public Vector3 difference;
	static public float dist;
	
	Vector3 shakeV;
	float shakeMgt = 0.05f;
	
	public bool startGame;
	
	static public bool canControl = true;
	
	static public bool fixedTarget;
	
	public Transform motor;
	float x;
	public float smooth;

	public void Start() {
		player = GameObject.Find("Bolide").transform;
		startGame = true;
		cam = transform.FindChild("Camera");
		target = GameObject.Find("Bolide").transform;
		car2 = car1;
	}
	
	public void Update() {
		if (target == player) {
			Vector3 rot = cam.localEulerAngles;
			rot.x = 0;
			cam.localEulerAngles = rot;
		}
		
		// Follow speed starts at the inspector value and drifts to 15, so x following tightens
		// over time.
		smooth = Mathf.Lerp(smooth, 15, Time.deltaTime);

		if (Input.GetButtonDown("Fire3")) Application.LoadLevelAsync("Title");
		else playerTarget = false;
		
		if (Mathf.Abs(MotorScript.h) > 0.75f) shakeMgt += Time.deltaTime/10;
		if (shakeMgt > 0) {
			shakeV = new Vector3(Random.Range(-shakeMgt, shakeMgt),Random.Range(-shakeMgt, shakeMgt),Random.Range(-shakeMgt, shakeMgt));
				if (!CarScript.dead) {
					// The offset is added to the current rotation, so shakes add up until
					// FixedUpdate eases the camera back toward the target.
					Vector3 v = cam.localRotation.eulerAngles + shakeV;
					Quaternion rot = cam.localRotation;
					rot.eulerAngles = v;
					cam.localRotation = rot;
				}
			// Shake above 0.1 decays by 2.5 per second and is capped at 2; between 0 and 0.1 it
			// stays put.
			if (shakeMgt > 0.1f) shakeMgt -= Time.deltaTime * 2.5f;
			if (shakeMgt > 2) shakeMgt = 2;
		} else {
			shakeV = Vector3.zero;	
		}
	}
	
	public void FixedUpdate() {
		if (!CarScript.dead) {
			if (car1 != car2) {
				difference = car1.position - car2.position;
				middlePoint = car1.position - difference * 0.5f;
			}
			
			transform.position = new Vector3(Mathf.Lerp(transform.position.x, car1.position.x, Time.deltaTime * smooth), transform.position.y, transform.position.z);
			
			if (target) if (target.transform.position.z < -10 && target != player) target = player;
			if (!target) target = player;
		} else {
			if (target != player) target = player;
		}
		
		// Needs a target; Start assigns one, and the branches above replace a missing target.
		Quaternion rotation = Quaternion.LookRotation (target.position - cam.position);
        cam.rotation = Quaternion.Lerp(cam.rotation, rotation, Time.deltaTime * 5);
	}
	
	public void OnDrawGizmos() {
		Gizmos.color = Color.black;
		Gizmos.DrawWireCube (middlePoint, new Vector3(0.2f, 0.2f, 0.2f));
	}
}
