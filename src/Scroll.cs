/*
 * Scrolls this object's texture every physics step and keeps it at its original root's x position.
 * It destroys itself once that root is gone. Objects without fisrt set also jitter sideways and
 * squash the texture as camera shake grows.
 */
using UnityEngine;

[System.Serializable]
public class Scroll : MonoBehaviour
{
    private float scroll;
    private Transform parent;
    public bool fisrt;

    void Start()
    {
        if (!fisrt)
        {
            renderer.material.SetTextureScale("_MainTex", new Vector2(1,0.25f));
        }
        else
        {
            renderer.material.SetTextureScale("_MainTex", new Vector2(1, 0.25f));
        }
        // The root is stored before unparenting so its x can still be followed without inheriting
        // its rotation or scale.
        parent = transform.root;
        transform.parent = null;
    }

	void FixedUpdate () {
        if (!fisrt)
        {
            // Shake is clamped to 0..1, so vertical scale falls from 0.5 to 0. For example,
            // shakeMgt 0.4 gives 0.3.
            renderer.material.SetTextureScale("_MainTex", new Vector2(1, 0.5f - Mathf.Clamp01(CameraScript.shakeMgt) / 2));
            renderer.material.SetTextureOffset("_MainTex", new Vector2(Random.Range(-0.5f,0.5f) * Time.timeScale, -Time.time));
        }
        else
        {
			// Scrolls at twice the rate of the other branch, with a fixed horizontal offset.
			renderer.material.SetTextureOffset("_MainTex", new Vector2(1, -Time.time*2));
        }
        if (parent)
        {
            transform.position = new Vector3(parent.position.x, transform.position.y, transform.position.z);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
