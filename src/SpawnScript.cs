/*
 * Slides this object along local x toward a random target that changes at random moments, and
 * holds its local z rotation at zero.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SpawnScript : MonoBehaviour
{
    public int x;
	void Start ()
    {
        StartCoroutine(RandomX());
    }

    IEnumerator RandomX()
    {
        while (true)
        {
            // Integer range, so x is -10 to 9. It is held for 0.05 to 4 s before the next pick.
            x = Random.Range(-10, 10);
            yield return new WaitForSeconds(Random.Range(0.05f, 4f));
        }
    }

    void Update()
    {
        Vector3 rotation = transform.localEulerAngles;
        rotation.z = 0;
        transform.localEulerAngles = rotation;
        Vector3 position = transform.localPosition;
        // Covers deltaTime*10 of the remaining gap each frame, about a sixth at 60 frames per
        // second.
        position.x = Mathf.Lerp(transform.localPosition.x, x, Time.deltaTime * 10);
        transform.localPosition = position;
    }
}
