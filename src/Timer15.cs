/*
 * Builds a dial over 15 seconds. Once per second it clones pieceObj as a child of this object,
 * each clone turned another 24 degrees about z.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Timer15 : MonoBehaviour
{
    private Transform p;
    private int count;
    public GameObject pieceObj;
	void Start () {
        StartCoroutine(Clock());
        p = transform.parent;
    }

    IEnumerator Clock()
    {
        count = 0;
        while (count < 15)
        {
            GameObject clone = (GameObject)Instantiate(pieceObj, transform.position, transform.rotation);
            clone.transform.parent = transform;
            // count runs from 0 to 14, so the z angles go from 0 to 336 and cover the full circle
            // in 24-degree steps.
            clone.transform.localEulerAngles = new Vector3(0, 180, count * 24);
            count++;
            yield return new WaitForSeconds(1);
        }
    }

	void Update () {
	
	}
}
