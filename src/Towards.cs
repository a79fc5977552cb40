/*
 * Moves an obstacle toward negative z at MotorScript.speed*12 and reacts once when it first
 * crosses z 0. At that moment its x offset from the player decides between killing the player, a
 * near-miss shake, blocking the motor, or breaking a trap. Side barriers and traps own a detached
 * "Choice" marker that sits at z 5 and holds the camera until the obstacle passes. OnEnable
 * re-randomizes the obstacle so the object can be enabled again. CheckZ parks it once it is far
 * behind.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Towards : MonoBehaviour
{
	private Transform player;
	/// <summary>
	/// Makes the z 0 crossing logic run only once per enable. OnEnable resets it.
	/// </summary>
	private bool zero;
	private float dist;
	public bool sideBarrier;
	public bool trap;
	public Transform trapBroke;
	/// <summary>
	/// Mirror direction, either 1 or -1. It becomes the x scale and picks which side a side barrier
	/// blocks.
	/// </summary>
	private int left;
	public Transform mark;
    public GameObject motor;

    void Start()
    {
        player = CameraScript.player;
        if (sideBarrier || trap)
        {
            // Requires a child named "Choice". Unparenting it keeps the marker in place instead of
            // moving with the obstacle.
            mark = transform.Find("Choice");
            mark.parent = null;
            Vector3 markPosition = mark.position;
            markPosition.y = 1;
            mark.position = markPosition;
            mark.localScale = new Vector3(transform.localScale.x, 1f, 1f);
        }
    }

	void OnEnable () {
		// Stops any earlier CheckZ so that only one loop runs after re-enabling.
		StopAllCoroutines();
        transform.localScale = Vector3.one;
        StartCoroutine(CheckZ());
		zero = false;
        // Random.Range(-2, 2) yields -2, -1, 0 or 1, and Mathf.Sign maps these to -1, -1, 1, 1, so
        // each side is equally likely.
        left = (int)Mathf.Sign(Random.Range(-2, 2));
		Vector3 scale = transform.localScale;
		scale.x = left;
		// Height starts from 1 and gains 1 or 2, so the obstacle is 2 or 3 tall.
		scale.y = scale.y + Random.Range(1, 3);
		transform.localScale = scale;
        if (sideBarrier || trap)
        {
            mark.gameObject.SetActive(true);
            Vector3 markPosition = mark.position;
            // The marker goes ahead at z 5, in line with the obstacle's x, mirrored to match it.
            markPosition.z = 5;
            markPosition.x = transform.position.x;
            mark.position = markPosition;
            mark.localScale = new Vector3(transform.localScale.x, 1f, 1f);
            mark.audio.pitch = Random.Range(0.45f, 1f);
            CameraScript.target = mark;
        }
	}

    void OnDisable()
    {
        if (sideBarrier || trap)
        {
            mark.gameObject.SetActive(false);
        }
    }

    IEnumerator CheckZ()
    {
        while (true)
        {
            // Checked once per second. Past z -25 the obstacle is disabled and moved 1000 units
            // along x, out of the play area.
            if (transform.position.z < -25)
            {
                gameObject.SetActive(false);
                Vector3 position = transform.position;
                position.x = position.x + 1000;
                transform.position = position;
            }
            yield return new WaitForSeconds(1);
        }
    }

	void FixedUpdate () {
		// Movement is along the local back axis, with speed taken from the shared
		// MotorScript.speed.
		transform.Translate(-Vector3.forward * Time.deltaTime * MotorScript.speed * 12);
		if (!zero) {
            if (transform.position.z < 0)
            {
                zero = true;
                if (sideBarrier || trap)
                {
                    mark.gameObject.SetActive(false);
                    // The camera is handed back to the player only if it is still on this marker.
                    if (CameraScript.target == mark)
                        CameraScript.target = CameraScript.player;
                }
				if (player.gameObject.activeInHierarchy){
					// Signed offset. Positive means the player is at a larger x than the obstacle.
					dist = player.position.x - transform.position.x;
					if (!trap)
					{
						// Within 5 the player is killed. From 5 up to 10.5 the camera shakes by
						// 0.75 to 1.75 and tilts 60 to 90 degrees toward the player's side, with a
						// blue flash only at normal time scale.
						if (Mathf.Abs (dist) < 5) {
							player.gameObject.SendMessage("Death");
						}
						else if (Mathf.Abs(dist) < 10.5f) {
							if (Time.timeScale == 1)
								CameraScript.bc = Color.blue;
							CameraScript.shakeMgt += Random.Range(0.75f, 1.75f);
							CameraScript.zAngle = Random.Range(60, 90) * Mathf.Sign(dist);
							BarrierScript.playSound = true;
						}
						if (sideBarrier){
                            // With left 1, any dist below 5 blocks the player. For example, dist
                            // -20 blocks while dist 8 gets only the near-miss effects. left -1
                            // mirrors this for dist above -5. Nothing happens if the motor is
                            // already blocked.
                            if (!MotorScript.blocked && ((left == 1 && dist < 5) || (left == -1 && dist > -5)))
                                {
                                    motor.SendMessage("Blocked", true);
                                    CameraScript.bc = Color.red;
                                    CameraScript.zAngle = 90 * Mathf.Sign(dist);
                                }
                                else
                                {
									if (Time.timeScale == 1)
										CameraScript.bc = Color.blue;
									CameraScript.shakeMgt += Random.Range(0.75f, 1.75f);
									CameraScript.zAngle = Random.Range(60, 90) * Mathf.Sign(dist);
									BarrierScript.playSound = true;
								}
						}
					}
                    else
                    {
                        // A player within 7.5 breaks the trap. The camera shakes, flashes magenta
                        // and widens to 150 field of view, and its root moves 5 forward. The
                        // broken piece is shown at the obstacle's x, at z 50.
                        if (Mathf.Abs(dist) < 7.5f)
                        {
                            CameraScript.shakeMgt += 2.5f;
                            CameraScript.bc = Color.magenta;
                            CameraScript.zAngle = Random.Range(-90, 90);
                            BarrierScript.playSound = true;
                            player.particleSystem.Play();
                            Camera.main.fieldOfView = 150;
							Transform cameraRoot = Camera.main.transform.root;
							Vector3 cameraPosition = cameraRoot.position;
							cameraPosition.z = cameraPosition.z + 5;
							cameraRoot.position = cameraPosition;
                            trapBroke.transform.position = new Vector3(transform.position.x, 1, 50);
                            // Toggling restarts the broken trap's enable-driven behaviour even if
                            // it is still active.
                            trapBroke.gameObject.SetActive(false);
                            trapBroke.gameObject.SetActive(true);
                        }
                        else
                        {
                            // A player farther than 7.5 is blocked by the trap unless already
                            // blocked.
                            if (!MotorScript.blocked)
                            {
                                motor.SendMessage("Blocked", true);
                                CameraScript.bc = Color.red;
                            }
                        }
                    }
				}
                else if (sideBarrier || trap)
                {
                    // If the player is inactive, no effects run and only the marker is hidden.
                    mark.gameObject.SetActive(false);
                }				
			}
		}
	}
}
