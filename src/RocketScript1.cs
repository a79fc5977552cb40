/*
 * On creation, pushes the rocket along its local up axis and looks up a scene object named "Enemy"
 * as its target.
 */
using UnityEngine;

[System.Serializable]
public class RocketScript1 : MonoBehaviour
{
    public GameObject target;

    void Awake()
    {
        rigidbody.AddForce(transform.up * 500);
        Seek();
    }

    void Seek()
    {
        target = GameObject.Find("Enemy");
    }

    void Update()
    {
    }
}
