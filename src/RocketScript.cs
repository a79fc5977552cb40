/*
 * Drives a homing rocket that is reset each time it is enabled. On enable, physics and trail are
 * cleared and Activate launches it with a random impulse and spin. After 0.75 to 1 s it either
 * explodes at once (no target) or turns gravity off and starts homing in FixedUpdate. Homing moves
 * it along its own forward axis, turns it toward target ever faster and adds a random wobble.
 * Every ending goes through RocketDeath, which restarts the shared explode effect, releases the
 * camera if it was following this rocket, and deactivates the object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RocketScript : MonoBehaviour
{
    /// <summary>
    /// Activate checks this after the launch delay. FixedUpdate steers toward it and ends the
    /// flight once its z drops below 5.
    /// </summary>
    public Transform target;               // Target to follow
    /// <summary>
    /// Reset to 2 in OnEnable and raised by 10 per second while homing, so the turn rate keeps
    /// rising. After 1 s of homing it is 12.
    /// </summary>
    public float damping;
    /// <summary>
    /// OnEnable overwrites the inspector value with a whole number from 50 to 99.
    /// </summary>
    public float speed = 5f;      // The speed the rocket travels in the direction it is shot
    public bool enemyRocket;
    public AudioClip[] rocketSounds;
    public Transform explode;
    private bool follow;
    /// <summary>
    /// Spin multiplier, 1 to 3, because the integer Random.Range excludes its maximum.
    /// </summary>
    public int r;
    /// <summary>
    /// Wobble axis. Each component is -1, 0 or 1, so it can be all zero and give no wobble.
    /// </summary>
    public Vector3 v;
    private float timer;
    private bool dead;
	void Start () {

	}

    void OnEnable()
    {
        (gameObject.GetComponent(typeof (TrailRenderer)) as TrailRenderer).time = 0;
        (gameObject.GetComponent(typeof (TrailRenderer)) as TrailRenderer).endWidth = Random.Range(2.5f, 5f);
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
        timer = 0;
        damping = 2f;
        // The coroutine's first step yields for a frame, so the resets below still happen before
        // any launch force is applied.
        StartCoroutine(Activate());
        follow = false;
        r = Random.Range(1,4);
        speed = Random.Range(50, 100);

    }

    void FindTarget()
    {
        print(target);
        GameObject[] tops = BarrierScript.enemies;
        if (!target)
        {
            for (int i = 0; i < tops.Length; i++)
            {
                print("TARGETING");
                if (tops[i].activeInHierarchy)
                {
                    if (tops[i].transform.position.z > 5)
                    {
                        target = tops[i].transform;
                        print(target);
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Launch phase: a sideways impulse from -10 to 9, a fixed 2.5 upward and 1 to 2.5 forward,
    /// plus a backward tumble.
    /// </summary>
    IEnumerator Activate () {
        yield return null;
        PlaySound(0);
        rigidbody.AddForce(new Vector3(Random.Range(-10,10), 2.5f, Random.Range(1f,2.5f)), ForceMode.Impulse);
        rigidbody.AddTorque(Vector3.left * Random.Range(250, 500));
		yield return new WaitForSeconds(Random.Range(0.75f, 1f));
        // The camera field of view is set back here whether or not a target exists.
        CameraScript.newFOV = 90;
        if (!target)
        {
            RocketDeath();
        }
        else
        {
            (gameObject.GetComponent(typeof (TrailRenderer)) as TrailRenderer).time = 1;
            follow = true;
            PlaySound(1);
            particleSystem.Play();
            // With gravity off, only Translate and the decaying launch velocity move the rocket.
            rigidbody.useGravity = false;
            v = new Vector3(Random.Range(-1, 2), Random.Range(-1, 2), Random.Range(-1, 2));
            // Homing starts from world-forward facing, so the first Slerp steps turn from a known
            // heading.
            transform.rotation = Quaternion.identity;
        }
	}
	void FixedUpdate () {
		if (follow) {
            timer += Time.deltaTime;
            // Wobble in degrees per second is v*90*r. For example, v=(1,0,-1) and r=3 give 270
            // about x and -270 about z.
            transform.Rotate(v * 90 * r * Time.deltaTime);
            // Homing lasts at most 2.5 s. OnEnable and RocketDeath both reset timer, so each
            // flight counts from zero.
            if (timer > 2.5f)
            {
                RocketDeath();
            }
            damping = damping + Time.deltaTime * 10;
            // Translate uses the local forward axis, so the travel direction comes only from the
            // rotation.
            transform.Translate(Vector3.forward * Time.deltaTime * speed);
            if (rigidbody.velocity.magnitude > 0)
            {
                // Leftover launch velocity fades by about deltaTime*5 of its size each step. At a
                // 0.02 s step that removes about 10 percent.
                rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, Vector3.zero, Time.deltaTime * 5);
            }
            if (rigidbody.angularVelocity.magnitude > 0)
            {
                rigidbody.angularVelocity = Vector3.Lerp(rigidbody.angularVelocity, Vector3.zero, Time.deltaTime * 5);
            }
            Quaternion lookRotation;
            if (target)
            {
                lookRotation = Quaternion.LookRotation((target.position) - transform.position);
                // The Slerp fraction is deltaTime*damping: 0.04 per 0.02 s step at first, 0.54 by
                // the 2.5 s limit when damping is 27.
                transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * damping);
            }
            // A target at z below 5 counts as out of reach. This matches the z > 5 filter in
            // FindTarget.
            if (target.position.z < 5)
            {
                RocketDeath();
            }
            if (transform.position.y < -1)
            {
                RocketDeath();
            }
		}
    }

	/// <summary>
	/// Index 0 is the launch sound and 1 is the homing sound, so rocketSounds needs at least two
	/// clips.
	/// </summary>
	void PlaySound (int i) {
		audio.clip = rocketSounds[i];
		audio.pitch = Random.Range(0.75f, 1.1f);
		audio.Play();
	}

	void OnCollisionEnter (Collision c) {
		// The tag is read from the root, so a hit on any child collider counts. Other tags leave
		// the rocket flying.
		if (c.transform.root.tag == "Enemy")
        {
			c.transform.root.SendMessage("Die");
            RocketDeath();
		}
        else if (c.transform.root.tag == "Rock")
        {
            RocketDeath();
        }
    }
	
	/// <summary>
	/// Same camera release and deactivation as RocketDeath, but with no explosion and no timer
	/// reset.
	/// </summary>
	void Deact() {
        follow = false;
        if (CameraScript.target == this.transform)
        {
            CameraScript.target = null;
        }
        gameObject.SetActive(false);
	}

    void RocketDeath()
    {
        // The explosion is placed at height 1 under the rocket, not at the rocket's actual height.
        explode.position = new Vector3(this.transform.position.x, 1, this.transform.position.z);
        // Toggling off and then on restarts the explosion's enable-driven effects even if it is
        // still active from an earlier rocket.
        explode.gameObject.SetActive(false);
        explode.gameObject.SetActive(true);
        dead = true;
        follow = false;
        timer = 0;
        if(CameraScript.target == this.transform)
        {
            CameraScript.target = null;
        }
        gameObject.SetActive(false);
    }
}
