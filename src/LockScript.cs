/*
 * Runs a three-step left/right input puzzle. NextTurn draws 0 (left) or 1 (right) for each of
 * three XYZ children and tells them to show it. Arrow keys or a tap on either half of the screen
 * feed NextInt, which checks the steps in order. A correct press marks that child; a wrong one
 * plays the fail sound and resets progress but keeps the same targets. Once all three are solved,
 * the next press sends Rocket to the player and starts a new turn.
 */
using UnityEngine;

[System.Serializable]
public class LockScript : MonoBehaviour 
{
	public Transform[] childs;
	public AudioClip[] LockSounds;
	private int screenWidth;
	private bool x;
	private bool y;
	private bool z;
	private int xInt;
	private int yInt;
	private int zInt;
	public int current;
	public GameObject player;
	public int newInt;
	
	public void Start () 
	{
		x = false;
		y = false;
		z = false;
		screenWidth = Screen.width;
		NextTurn();
	}	
	public void PlaySound (int i){
		audio.clip = LockSounds [i];
		audio.Play();
	}	
	public void Update () 
	{
		if(Input.GetKeyDown(KeyCode.LeftArrow))NextInt(0);
		if(Input.GetKeyDown(KeyCode.RightArrow)) NextInt(1);
		if(Input.touchCount == 1){
			if(Input.GetTouch(0).phase == TouchPhase.Began){
				Vector2 touchPos = Input.GetTouch(0).position;
				if(touchPos.x < screenWidth/2)NextInt(0);
				else NextInt(1);
			}
		}
	}
	public void NextTurn () {
		x = false;
		y = false;
		z = false;
		xInt = Random.Range(0,2);
		yInt = Random.Range(0,2);
		zInt = Random.Range(0,2);
		
		((XYZ)childs[0].GetComponent(typeof(XYZ))).newInt = xInt;
		((XYZ)childs[1].GetComponent(typeof(XYZ))).newInt = yInt;
		((XYZ)childs[2].GetComponent(typeof(XYZ))).newInt = zInt;
		
		for(int i = 0; i < childs.Length; i++)childs[i].BroadcastMessage("New");
	}
	public void Clear () {
		x = false;
		y = false;
		z = false;	
		for(int i = 0; i < childs.Length; i++)childs[i].BroadcastMessage("New",null);
	}
		public void NextInt (int nextInt) 
	{
		// For example, targets 1, 0, 1 need right, left, right, and a fourth press on either side
		// fires.
		if (x && y && z) {
			player.SendMessage("Rocket");
			NextTurn ();
		} else if (!x) {
			if (xInt == nextInt) {
				childs [0].BroadcastMessage ("Right");
				x = true;
				PlaySound (1);
			} else {
				PlaySound (0);
				Clear ();
			}
		} else if (x && !y) {
			if (yInt == nextInt) {
				childs [1].BroadcastMessage ("Right");
				y = true;
				PlaySound (1);
			} else {
				PlaySound (0);
				Clear ();
			}
		} else if (x && y && !z) {
			if (zInt == nextInt) {
				childs [2].BroadcastMessage ("Right");
				z = true;
				PlaySound (1);
			} else {
				PlaySound (0);
				Clear ();
			}
		
		
		
		}
	}
}
