using UnityEngine;

public class Letter : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void Selected() {
		Debug.Log("LETTER");
		renderer.materials[1].color = Color.grey;
	}
}
