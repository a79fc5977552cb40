/*
 * Spawns pooled barriers and enemies around the player's motor during a level. Update starts two
 * endless coroutines once the level timer passes their thresholds. BarrierSpawn moves and
 * activates inactive barrier objects near the motor's x on an interval that depends on speed.
 * EnemySpawn periodically reactivates every inactive enemy from a static array captured in Start.
 * Both pause while CarScript.dead is set or their spawn flag is off, and the static playSound flag
 * lets EnemySpawn ask Update to play this object's audio source.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BarrierScript : MonoBehaviour
{


    public GameObject[] prefab;
    public GameObject enemyPrefab;
    public Transform bolide;
    public float xOffset = 0f;
    public Vector3 eSpawnPos;
    private float x;
    public Transform motor;
    /// <summary>
    /// Truncated x of the last barrier placed, compared against the motor's x and the next target x
    /// so two barriers don't stack on one column.
    /// </summary>
    private int oldX;
    private int firstOldX;
    /// <summary>
    /// Last slot index chosen, so a repeated pick on most levels is re-rolled.
    /// </summary>
    private int oldFirst;
    public Transform[] barriers;
    public bool spawnBarrier = true;
    /// <summary>
    /// Shared enemy pool, filled once in Start and reused by activating and deactivating its
    /// objects.
    /// </summary>
    public static GameObject[] enemies;
    public bool spawnEnemy = true;
    private int enemyRate;
    public static int enemyInt;
    private int index;
    private int eDelay;
    /// <summary>
    /// Mirror of the x positions of the first xs.Length barriers, refreshed on every spawn tick; it
    /// must not be longer than barriers.
    /// </summary>
    public int[] xs;

    public static bool playSound;



    private float z;

    private bool bStart;
    private bool eStart;


    public void Start()
    {
        index = TitleScript.levelIndex;
        spawnEnemy = true;
        // Levels above 2 get enemies after 1 second of level time, and the others after 31
        // seconds.
        if (index > 2) eDelay = 1;
        else eDelay = 31;
        enemyRate = 10;

        bStart = false;
        eStart = false;
        enemyInt = 0;

        // FindGameObjectsWithTag returns only active objects, so enemies must be active when Start
        // runs to enter the pool that EnemySpawn later reactivates.
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
    }
    public IEnumerator EnemySpawn()
    {
        yield return typeof(WaitForFixedUpdate);

        while (true)
        {
            if (spawnEnemy && !CarScript.dead)
            {
                for (int i = 0; i < enemies.Length; i++)
                {
                    if (!enemies[i].activeInHierarchy)
                    {
                        // Update consumes this flag once per frame, so several enemies activated
                        // in one pass produce a single sound.
                        playSound = true;
                        enemies[i].SetActive(true);
                        // This tests the enemy's previous position, before the move below; the
                        // camera follows it only if it was within 25 units of the motor.
                        if (!(Mathf.Abs(motor.position.x - enemies[i].transform.position.x) >= 25)) CameraScript.target = enemies[i].transform;
                        // Random.Range(-2,2) yields -2 to 1 and Mathf.Sign(0) is 1, so left and
                        // right are equally likely; the distance is an integer from 10 to 19.
                        enemies[i].transform.position = new Vector3(motor.position.x + Mathf.Sign(Random.Range(-2, 2)) * Random.Range(10, 20), 0f, -5f);
                        enemies[i].transform.rotation = Quaternion.identity;
                    }
                }
            }
            yield return new WaitForSeconds(Random.Range(2.5f, 15f));
        }
    }
    public IEnumerator BlockedTip()
    {

        motor.SendMessage("Blocked", true);
        yield return new WaitForSeconds(0.25f);
        // Setting the pref to 0 makes the index-0 check in BarrierSpawn fail, so this tip starts
        // only once.
        PlayerPrefs.SetInt("BlockedTip", 0);
        // Slows the game to a tenth of normal speed.
        Time.timeScale = 0.1f;

    }
    public IEnumerator BarrierSpawn()
    {

        yield return typeof(WaitForFixedUpdate);
        while (true)
        {
            if (!CarScript.dead && spawnBarrier)
            {

                z = transform.position.z;
                // With the engine below 0.2 the barrier is aimed at the motor's current x.
                if (!(Mathf.Abs(MotorScript.engine) >= 0.2f)) x = motor.transform.position.x;
                else if (!(Mathf.Abs(MotorScript.engine) <= 0.2f))
                {
                    // Above 0.2 the offset is 0, 10 or 20, plus 10 above 0.5, placed toward the
                    // sign of h; for example an offset of 20 moves x 20 units that way and pulls z
                    // back by 200.
                    int newX = Random.Range(0, 3) * 10;
                    if (!(Mathf.Abs(MotorScript.engine) <= 0.5f)) newX += 10;
                    x = motor.transform.position.x + newX * Mathf.Sign(MotorScript.h);
                    z -= newX * 10;

                }
                else x = motor.transform.position.x + Random.Range(-3, 3) * 10;

                if (index == 0 && PlayerPrefs.GetInt("BlockedTip") > 0 && TimerScript.lvlTimer > 5)
                    StartCoroutine(BlockedTip());
                int first = 0;
                // Integer Random.Range excludes its max, so on levels 0 and 3 and on re-rolls the
                // last two slots are never picked. Levels 2, 5 and 6 may pick the last slot unless
                // the motor is blocked. Other levels pick up to the second-to-last slot, or 0
                // while blocked.
                if (index != 0 && index != 3)
                {
                    if (index == 2 || index == 5 || index == 6)
                    {
                        first = Random.Range(0, barriers.Length);
                        if (MotorScript.blocked && first == barriers.Length - 1) first = 0;
                    }
                    else
                    {
                        if (!MotorScript.blocked) first = Random.Range(0, barriers.Length - 1);
                        else first = 0;
                    }
                    if (oldFirst == first) first = Random.Range(0, barriers.Length - 2);
                }
                else first = Random.Range(0, barriers.Length - 2);

                oldFirst = first;
                // Slots 4 and 5 are placed right at the motor's x and never coexist; if the other
                // one is active, slot 3 is used instead. This needs at least six barriers.
                if (first > 3)
                {
                    if (first == 4 && barriers[5].gameObject.activeInHierarchy) first = 3;
                    if (first == 5 && barriers[4].gameObject.activeInHierarchy) first = 3;
                    if (!barriers[first].gameObject.activeInHierarchy)
                    {
                        // Skips placement while the motor is still on the last barrier's column.
                        if (motor.position.x != oldX)
                        {
                            barriers[first].position = new Vector3(motor.position.x, -1, z);
                            barriers[first].rotation = Quaternion.identity;
                            barriers[first].gameObject.SetActive(true);
                            oldX = (int)barriers[first].position.x;

                        }

                    }
                }
                else
                {
                    // For lower picks the index only selects this branch: the first inactive slot
                    // among all but the last two is used.
                    for (int i = 0; i < barriers.Length - 2; i++)
                    {
                        if (!barriers[i].gameObject.activeInHierarchy)
                        {
                            // Shifts 10 units left or right so the barrier doesn't land on the
                            // previous barrier's column.
                            if (x == oldX) x += Mathf.Sign(Random.Range(-2, 2)) * 10;
                            barriers[i].position = new Vector3(x, -1, z);
                            barriers[i].gameObject.SetActive(true);
                            oldX = (int)barriers[i].position.x;
                            break;

                        }


                    }
                }

            }
            for (int i = 0; i < xs.Length; i++) xs[i] = (int)barriers[i].position.x;

            // The interval shrinks with speed: 0.8 s at speed 0 and 0.6 s at speed 45.
            yield return new WaitForSeconds(0.8f - (0.2f * MotorScript.speed / 45));

        }
    }
    public void Restart()
    {
        StopAllCoroutines();
        for (int i = 0; i < barriers.Length; i++) barriers[i].gameObject.SetActive(false);
        // Clearing the flags lets Update start both coroutines again once the timer passes their
        // thresholds.
        bStart = false;
        eStart = false;
    }

    public void Update()
    {
        if (!bStart && TimerScript.lvlTimer > 0.5f)
        {
            bStart = true;
            StartCoroutine(BarrierSpawn());
        }

        if (!eStart && TimerScript.lvlTimer > eDelay)
        {
            eStart = true;
            StartCoroutine(EnemySpawn());
        }

        // On level 6, after 30 seconds, spawning stops, barriers are hidden and every active enemy
        // is sent Die.
        if (index == 6 && eStart && bStart && TimerScript.lvlTimer > 30)
        {
            eStart = false;
            bStart = false;
            StopAllCoroutines();
            for (int i = 0; i < barriers.Length; i++) barriers[i].gameObject.SetActive(false);
            for (int i = 0; i < enemies.Length; i++) if (enemies[i].activeInHierarchy) enemies[i].SendMessage("Die");
            Debug.Log("STOP!");
        }

        if (playSound)
        {
            playSound = false;
            // Random volume and pitch vary each enemy-arrival sound.
            audio.volume = Random.Range(0.25f, 0.75f);
            audio.pitch = Random.Range(0.5f, 1);
            audio.Play();
        }

    }
    public void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(transform.position, new Vector3(4f, 4f, 4f));
    }
}
