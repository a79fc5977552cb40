/*
 * Slides an overlay camera open and closed as either a menu or a code console, and turns console
 * key presses into short codes. MenuOrConsole picks the target width and mode. Update animates the
 * camera rect toward that width and shows the matching panel. ConsoleHit records each key picked
 * by a raycast from a touch or the mouse. Opening slows time to 0.1 and closing restores it, and
 * the public static menu and console flags hold the current state.
 */
using UnityEngine;
using System.Collections;

public class InGameMenu : MonoBehaviour {
	public GameObject cObj, mObj;
	public TextMesh cText, mText;
	public Transform[] codeKeys;
	public static bool menu;
	private float width;
	public static bool console;
	private RaycastHit hit;
	private int layer, attempt;
	public string code;
	public string[] codes;
	public bool keyPressed;
	
	void Start () {
		Time.timeScale = 1;
		menu = false; 
		layer = 5;
		cObj.transform.parent = null;
		mObj.transform.parent = null;
		cText = (TextMesh) cObj.GetComponentInChildren(typeof(TextMesh));
		mText = (TextMesh) mObj.GetComponentInChildren(typeof(TextMesh));
		attempt = 0;
	}
	
	void MenuOrConsole(bool c) {
		// Toggles only when the rect is nearly fully open or fully closed, so presses made while
		// it is still sliding are ignored.
		if (camera.rect.width > 0.75f) {
			if (menu) {
				Time.timeScale = 1;
				menu = false;
				attempt = 0;
				code = null;
			}
			width = menu==true ? 1 : 0;
		} else if (camera.rect.width < 0.25f) {
			
			if (!menu) {
				menu = true;
				attempt = 0;
				code = null;
				for (int a = 0; a < codeKeys.Length; a++)
					codeKeys[a].renderer.materials[0].color = Color.gray;
					
				Time.timeScale = 0.1f;
				if (c)
					console = true;
				else
					console = false;
			} else {
				// Reached when the rect is still nearly closed but menu is already set, which
				// cancels an opening that has just begun.
				menu = false;
			}
			width = menu==true ? 1 : 0;
		}
	}
	
	IEnumerator ConsoleHit() {
		// keyPressed stops Update from starting another hit until this press finishes.
		keyPressed = true;
		attempt+=1;
		Transform key = hit.transform;
		
		key.renderer.materials[0].color = Color.cyan;
		Vector3 b = key.localPosition;
		b.y = key.localPosition.y-0.05f;
		key.localPosition = b;
		
		
		yield return new WaitForSeconds(0.01f);
		
		
		key.renderer.materials[0].color = Color.green;
		Vector3 d = key.localPosition;
		d.y = key.localPosition.y+0.05f;
		key.localPosition = d;
		
		
		code+=key.name;
		Debug.Log(code);
		
		
		// Codes are checked from the third key on: codes[0] resets the count and codes[1] unblocks
		// MotorScript. MenuOrConsole runs a frame later, which closes a fully open console.
		if (attempt > 2) {
			for (int i = 0; i<codes.Length; i++) {
				if (code == codes[i]) {
					Code(i);
				}
			}
			
			yield return null;
			
			MenuOrConsole(true);
		}
		
		keyPressed = false;
		
	}
	
	void Code(int index) {
		if (index == 0) {
			attempt = 0;
		} else if (index == 1) {
			MotorScript.blocked = false;
		}
	}
	
	void Update () {
		
		if (!CarScript.dead) {
			if (menu && !keyPressed) {
				if (Input.GetButtonDown("Fire1")) {
					// A single touch uses its position, and anything else uses the mouse; the ray
					// runs 10 units along -z from that world point.
					if (Input.touchCount == 1) {
						Vector3 ray = camera.ScreenToWorldPoint(Input.GetTouch(0).position);
						if (Physics.Raycast(ray,-Vector3.forward,out hit,10)) {
							StartCoroutine(ConsoleHit());
						}
					} else {
						Vector3 rayMouse = camera.ScreenToWorldPoint(Input.mousePosition);
						if (Physics.Raycast(rayMouse,-Vector3.forward,out hit,10)) {
							StartCoroutine(ConsoleHit());
						}
					}
				}
			}
			
			if (Input.GetKeyDown(KeyCode.M))
				MenuOrConsole(false);
			if (Input.GetKeyDown(KeyCode.C))
				MenuOrConsole(true);
		} else if (menu) {
			// If the player dies with the menu up, it is closed in its current mode.
			MenuOrConsole(console);
		}
		
		
		Rect newRect = camera.rect;
		// Dividing by timeScale keeps the slide speed constant in real time: at a time scale of
		// 0.1 the factor is 75, applied to a delta ten times smaller.
		newRect.width = Mathf.Lerp(camera.rect.width,width,Time.deltaTime*(7.5f/Time.timeScale));
		
		camera.rect = newRect;
		
		Rect oldCRect;
		Rect oldMRect;
		if (console==true) { //console
			if (!cObj.activeInHierarchy)
				cObj.SetActive(true);
			if (mObj.activeInHierarchy)
				mObj.SetActive(false);
			
			oldCRect = camera.rect;
			// The console slides in from the left edge, while x = 1 - width below keeps the menu
			// flush with the right edge.
			oldCRect.x = 0;
			camera.rect = oldCRect;
		} else {
			if (!mObj.activeInHierarchy)
				mObj.SetActive(true);
			if (cObj.activeInHierarchy)
				cObj.SetActive(false);
			
			oldMRect = camera.rect;
			oldMRect.x = 1-oldMRect.width;
			camera.rect = oldMRect;
		}
		
		
		// A random tilt of up to 0.1 degrees each frame adds a slight jitter to the camera.
		float yRot = 180 + Random.Range(-0.1f,0.1f);
		Vector3 remapAngles = transform.eulerAngles;

		remapAngles.y = yRot;

		transform.eulerAngles = remapAngles;
		
		float xRot = Random.Range(-0.1f,0.1f);
		Vector3 remapAngles2 = transform.eulerAngles;

		remapAngles2.x = xRot;

		transform.eulerAngles = remapAngles2;
	}
}
