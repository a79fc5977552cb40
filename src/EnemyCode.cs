/*
 * Detaches from its parent and each frame sets its x to the viewport x of its former root, so it
 * tracks that object across the screen.
 */
using UnityEngine;

public class EnemyCode : MonoBehaviour {
    Transform enemy;
	void Start ()
    {
        enemy = transform.root;
        transform.parent = null;
        transform.position = new Vector3(0, 0.1f, 0);
	}

	void Update ()
    {
        var value = Camera.main.WorldToViewportPoint(enemy.position).x;
        var position = transform.position;
        position.x = value;
        transform.position = position;
    }
}
