/*
 * Detaches a shadow from its root and pins it just above GroundScript.y. Each frame it copies the
 * root's x and z and keeps that height, and it destroys itself once the root is gone.
 */
using UnityEngine;

[System.Serializable]
public class ShadowScript : MonoBehaviour
{
    public Transform parentT;
	void Awake ()
    {
        transform.position = new Vector3 (transform.position.x, GroundScript.y + 0.01f, transform.position.z);
        parentT = transform.root;
        transform.parent = null;
    }

    void Update()
    {
        if (parentT)
        {
            transform.position = new Vector3(parentT.position.x, transform.position.y, parentT.position.z);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
