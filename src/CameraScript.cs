/*
 * Drives the main camera and its root rig for the level given by TitleScript.levelIndex, and draws
 * a colour gradient behind it. GradientStart builds a second orthographic camera that sees only
 * the gradient layer and renders a ten-vertex strip one depth lower. GradientUpdate then matches
 * both cameras' viewports and fades the strip colours each physics step. Update switches on the
 * static flag on between a chase view, which follows player or target with bobbing, roll and a
 * widening field of view, and a top-down view over "Motor". The static shakeMgt sets shake, tint
 * and colours, and Ending fades to black before loading "Bridge".
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraScript : MonoBehaviour {
	
	public Color[] topColors;
	public Color[] centerColors;
	
	Color tColor;
	Color cColor;
	static public Color bColor = Color.black;
	
	int gradientLayer = 7;
	Camera gradientCam;
	Mesh mesh;
	GameObject gradientPlane;
	Material mat;
	
	Transform timer;
	
	Color sc;
	static public Color tc;
	Color cc;
	static public Color bc;
	
	static public float newFOV = 90;
	static public bool on;

	Transform motor;
	
	static public Transform player;
	static public Transform target;

	static public float shakeMgt;
	Vector3 shake;
	float yAngle;
	static public float zAngle;
	
	bool skyline;
	
	Vector3 newPos;
	
	int layerMask; 
	RaycastHit hit;
	
	float x;
	
	Transform root;
	
	public Texture2D guiColor1;
	public Texture2D guiColor2;
	public Texture2D guiColor3;
	
	int sWidth;
	int sHeight;
	int index;
	
	public Material material;
	
	int sZ;
	float shakeZ;
	int shakeZInt;
	float sin;
	float ySin;
	Quaternion rotation;
	bool end;
	
	public void Start() {
		// The index must be within both colour arrays, or Start fails here.
		index = TitleScript.levelIndex;
		tColor = topColors[index];
		cColor = centerColors[index];
		on = false;
		sWidth = Screen.width;
		sHeight = Screen.height;
		GradientStart();
		newFOV = 90;
		// Starts rolled by +90 or -90 degrees, which Update eases back to 0.
		zAngle = 90 * Mathf.Sign(Random.Range(-1.0f,1.0f));
		// Integer division: index 3 gives 1 + 1 = 2.
		shakeMgt = 1 + index/2;
		player = GameObject.Find("Player").transform;
		motor = GameObject.Find("Motor").transform;
		root = transform.root;
		newPos = new Vector3(0,60,10);
		x = motor.position.x;
		layerMask = 1<<11;
	}
	
	public void FixedUpdate() {
		GradientUpdate();
		material.SetColor("_TintColor", new Color(1, Mathf.Clamp01(0.1f+shakeMgt/2.5f) ,0,1));
	}
	
	public void Update() {
		// Local angles read 0 to 360, so a pitch of -5 reads 355 and counts as not level.
		if (Mathf.Abs(transform.root.localEulerAngles.x) > 10) {
			skyline = false;
		} else {
			skyline = true;
		}
		
		if (Input.GetKeyDown(KeyCode.O) && !CarScript.dead) on = !on;
		// Keeps the number of physics steps per game second steady; timeScale 0.5 gives 0.01.
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
		
		if (Input.GetKeyDown(KeyCode.Escape) && !CarScript.dead) player.SendMessage("Death");
		
		zAngle = Mathf.Lerp(zAngle, 0, Time.deltaTime * 5);
		
		
		// Shake above 0.1 decays by 5 per second; reaching 4 resets it to 3.99, and anything at or
		// below 0.1 is held at 0.1.
		if (shakeMgt > 0.1f ) {
			if (shakeMgt < 4) shakeMgt -= Time.deltaTime * 5;
			else shakeMgt = 3.99f;
		} else {
			shakeMgt = 0.1f;
		}
		
		
		shakeZ = Mathf.LerpAngle(shakeZ, 0, Time.deltaTime * 15);
		shake = new Vector3(Random.Range(-shakeMgt, shakeMgt), Random.Range(-shakeMgt, shakeMgt), shakeZ + Random.Range(-shakeMgt, shakeMgt));
		transform.localEulerAngles = shake;
		if (!target || CarScript.dead) {
			target = player;
		} else {
			if (target)  {
				if (target && target.position.z < -10) target = player;
			}
			
			// A target straight ahead of the rig is at 90 degrees to its right axis, giving a yaw
			// of 0.
			yAngle = 90 - Vector3.Angle(transform.right, target.position - root.position);
			// For example, player x 2 and a target 10 units right of the root give 2 - 2 = 0.
			x = player.position.x - (target.position.x - root.position.x)/5;
		}
		
		if (on) {
			// Coming out of top-down view (pitch exactly 90), the rig jumps to pitch 45 and z
			// -100, then eases in.
			if (root.eulerAngles.x == 90) {
				Vector3 ea = root.eulerAngles;
				ea.x = 45;
				root.eulerAngles = ea;
				
				Vector3 pos = root.position;
				pos.z = -100;
				root.position = pos;
			}
			
			sin = Mathf.Lerp(sin, shakeMgt * 2, Time.deltaTime);
			ySin = Mathf.Sin(Time.time + sin * 2.5f) * 0.25f;
			float ry = Mathf.Lerp(root.position.x, x, Time.deltaTime * 15);
			Vector3 px = root.position;
			px.x = ry;
			root.position = px;
			
			float py = 1.5f + ySin;
			Vector3 posy = root.position;
			posy.y = py;
			root.position = posy;
			
			// With shake at 0.1 and no roll, the z goal is -2.5 + 0.02 = -2.48.
			float pz =  Mathf.Lerp(root.position.z, -2.5f + shakeMgt/5 - shake.z/180, Time.deltaTime * 5);

			Vector3 posz = root.position;
			posz.z = pz;
			root.position = posz;
			
			float rx = Mathf.Clamp(Mathf.Sin (Time.time * 2) * sin * 2, -5, 5);
			Vector3 rot = transform.localPosition;
			rot.x = rx;
			transform.localPosition = rot;

			// A rocket target takes over the rig's aim and turns the bottom colour blue.
			if (target && target.tag == "Rocket") {
				rotation = Quaternion.LookRotation (target.position - root.position);
	    		root.rotation = Quaternion.Lerp(root.rotation, rotation, Time.deltaTime * 5);
	    		bColor = Color.blue;
			} else {
				float rotX = Mathf.LerpAngle(root.eulerAngles.x,0 , Time.deltaTime * 5);
				Vector3 eax = root.eulerAngles;
				eax.x = rotX;
				root.eulerAngles = eax;
				
				float rotY = Mathf.LerpAngle(root.eulerAngles.y, yAngle, Time.deltaTime*5);
				Vector3 eay = root.eulerAngles;
				eay.y = rotY;
				root.eulerAngles = eay;
				
				float rotZ = Mathf.LerpAngle(root.eulerAngles.z, zAngle + Mathf.Sin (Time.time * 2.5f + shakeMgt) * 5, Time.deltaTime*2.5f);
				Vector3 eaz = root.eulerAngles;
				eaz.z = rotZ;
				root.eulerAngles = eaz;
				
				if (MotorScript.blocked) bColor = Color.blue;
				else bColor = Color.black;
			}
	    
		} else {
			if (ySin != 0) ySin = 0;
			bColor = Color.black;
			float rx = Mathf.Lerp(transform.localPosition.x, 0, Time.deltaTime * 2.5f);
			Vector3 rot = transform.localPosition;
			rot.x = rx;
			transform.localPosition = rot;
			
			
			// Top-down mode: x eases toward Motor, y toward 60, z is fixed at 10 and the pitch at
			// 90.
			float ry = Mathf.Lerp(root.position.x, motor.position.x, Time.deltaTime);
			
			Vector3 px = root.position;
			px.x = ry;
			root.position = px;
			
			float py =  Mathf.Lerp(root.position.y, newPos.y, Time.deltaTime * 5);
			Vector3 posy = root.position;
			posy.y = py;
			root.position = posy;
			
			Vector3 posz = root.position;
			posz.z = 10;
			root.position = posz;
			
			root.eulerAngles = new Vector3(90, 0 ,0);
			
		}
		
		// For example, index 2 with lvlTimer 40 aims at 2 + 90 + 2*5 = 102, plus 20 while
		// MotorScript.blocked is set.
		if (on) GetComponent<Camera>().fieldOfView = Mathf.Lerp(camera.fieldOfView, (index + newFOV + Mathf.FloorToInt(TimerScript.lvlTimer/15)*5) + (!MotorScript.blocked ? 0 : 20), Time.deltaTime * 15);
		else GetComponent<Camera>().fieldOfView = Mathf.Lerp(camera.fieldOfView, 45, Time.deltaTime * 15);
		
		// The camera is not allowed below y 0.
		if (transform.position.y < 0f) {
			Vector3 posy = transform.position;
			posy.y = 0;
			transform.position = posy;
		}
		float ly =  Mathf.Lerp(transform.localPosition.y,0, Time.deltaTime * 2.5f);
		Vector3 ey = transform.localPosition;
		ey.y = ly;
		transform.localPosition = ey;
		
	}
	
	public void GradientUpdate() {
		if (skyline) {
			// With zAngle at 90 the size goal is 0.5 - 0.5 = 0, so the gradient zooms in while the
			// view rolls in.
			gradientCam.orthographicSize = Mathf.Lerp(gradientCam.orthographicSize, 0.5f - Mathf.Clamp01(Mathf.Abs(zAngle/180)), Time.deltaTime * 5);
		}
		else {
			gradientCam.orthographicSize = Mathf.Lerp(gradientCam.orthographicSize, 0.1f, Time.deltaTime * 2.5f);
		}
		
		float gD = transform.eulerAngles.z;
		
		Vector3 rot = gradientCam.transform.eulerAngles;
		rot.z = gD;
		gradientCam.transform.eulerAngles = rot;
		
		float pzg = !on ? -0.1f : 0; 
		
		Vector3 posz = gradientCam.transform.position;
		posz.y = pzg;
		gradientCam.transform.position = posz;
		
		// In top-down view or after death both cameras fill the screen; in chase view they narrow
		// to a band from y 0.1 to 0.9, and the main camera copies the gradient camera's rect
		// below.
		if (CarScript.dead || !on) {
			float heightZ = Mathf.Lerp(gradientCam.rect.height, 1, Time.deltaTime * 5);
			Rect heightR = gradientCam.rect;
			heightR.height = heightZ;
			gradientCam.rect = heightR;
			
			float yZ = Mathf.Lerp(gradientCam.rect.y, 0, Time.deltaTime * 5);
			Rect yR = gradientCam.rect;
			yR.y = yZ;
			gradientCam.rect = yR;
		} else {
			float heightZ = Mathf.Lerp(gradientCam.rect.height, 0.8f, Time.deltaTime * 5);
			Rect heightR = gradientCam.rect;
			heightR.height = heightZ;
			gradientCam.rect = heightR;
			
			float yZ = Mathf.Lerp(gradientCam.rect.y, 0.1f, Time.deltaTime * 5);
			Rect yR = gradientCam.rect;
			yR.y = yZ;
			gradientCam.rect = yR;
		}
		
		float height = gradientCam.rect.height;
		Rect camRect = camera.rect;
		camRect.height = height;
		camera.rect = camRect;
		
		float y = gradientCam.rect.y;
		Rect camRectY = camera.rect;
		camRectY.y = y;
		camera.rect = camRectY;
		
		if (!end && !MotorScript.blocked) {
			tc = Color.Lerp(tc, !on ? sc : tColor, Time.deltaTime * 2.5f);
			cc = Color.Lerp(cc, !on ? sc : cColor, Time.deltaTime * 2.5f);
			
			bc = Color.Lerp(bc, bColor, Time.deltaTime * 2.5f);
			
			// Each level index moves a different top-colour channel with shake; indexes outside 0
			// to 6 leave it unchanged.
			if (index == 0 || index == 3) tColor.r = 1-shakeMgt;
			else if (index == 2 || index == 4 || index == 6) tColor.g = 1-shakeMgt;
			else if (index == 1 || index == 5)  tColor.b = 1-shakeMgt;
			
			cColor.b = Mathf.Clamp01(shakeMgt/2.5f);
		} else {
			// After Ending or while blocked, the colours fade quickly to black, with the bottom
			// blue while blocked.
			tc = Color.Lerp(tc, Color.black, Time.deltaTime * 15);
			cc = Color.Lerp(cc, Color.black, Time.deltaTime * 15);
			bc = Color.Lerp(bc, !MotorScript.blocked ? Color.black : Color.blue, Time.deltaTime * 15);
		}
		
		// One colour per vertex, top to bottom: sc at y 4, tc at 0.6, cc at 0, bc at -0.6, sc at
		// -4. The count must stay at ten to match the vertices.
		mesh.colors = new Color[] {sc, sc, 
								   tc, tc,
								   cc, cc,
								   bc, bc,
								   sc, sc};
		
	}


	public void GradientStart()	{
		// Layers run 0 to 31; the main camera drops this layer and clears only depth, so the
		// lower-depth gradient camera's image shows through.
		gradientLayer = Mathf.Clamp(gradientLayer, 0, 31);    
		camera.clearFlags = CameraClearFlags.Depth;
		camera.cullingMask &= ~(1 << (gradientLayer & 31));
		gradientCam = new GameObject("GradientCam", typeof(Camera)).camera;
		gradientCam.depth = camera.depth - 1;
		// A far plane of 2 still reaches the strip at z 1.
		gradientCam.farClipPlane = 2;
		gradientCam.isOrthoGraphic = true;
		gradientCam.orthographicSize = 0.01f;
		gradientCam.cullingMask = (1 << (gradientLayer & 31));
		gradientCam.backgroundColor = Color.black;
		
		mesh = new Mesh();
		
		mesh.vertices = new Vector3[] { 	new Vector3(-4, 4, 1),					
				  new Vector3(4, 4, 1),
				  new Vector3(-4, 0.6f, 1),
				  new Vector3(4, 0.6f, 1),
				  new Vector3(-4, 0, 1),					
				  new Vector3(4, 0, 1),
				  new Vector3(-4, -0.6f, 1),
				  new Vector3(4, -0.6f, 1),				  
				  new Vector3(-4, -4, 1),
				  new Vector3(4, -4, 1)};
		
		
		
		mesh.triangles = new int[] { 
			0, 1, 2, 
			1, 3, 2, 
			
			2, 3, 4, 
			3, 5,4,
			
			4,5,6,
			5,7,6,
			
			6,7,8,
			7,9,8
		};
		// Builds the material from inline shader source that binds only position and vertex
		// colour, so the strip shows the vertex colours unlit.
		mat = new Material ("Shader \"Vertex Color Only\"{Subshader{BindChannels{Bind \"vertex\", vertex Bind \"color\", color}Pass{}}}");
		
		gradientPlane = new GameObject ("Gradient", new System.Type[] {typeof (MeshFilter), typeof(MeshRenderer)} );
		(gradientPlane.GetComponent (typeof(MeshFilter)) as MeshFilter).mesh = mesh;
		
		gradientPlane.renderer.material = mat;
		gradientPlane.layer = gradientLayer;
		
		tc = Color.black;
		cc = Color.black;
		bc = Color.black;
		
		mesh.colors = new Color[] { sc, sc,
							sc, sc,
							sc, sc,
							sc, sc,
							sc, sc};
							
		// Intro runs last, after the mesh and colours exist.
		Intro();
	}
	
	
	public void Intro() {
		sc = Color.black;
		
		tc = Color.black;
		cc = Color.black;
		bc = Color.black;
			// Level 0 starts in top-down view; later levels start in chase view.
			if (index > 0) on = true;
		
	}
	
	
	/// <summary>
	/// Must be run as a coroutine. Setting end makes GradientUpdate fade to black during the
	/// one-second wait.
	/// </summary>
	public IEnumerator Ending() {
		
		on = false;
		end = true;		
		shakeMgt = 1.5f;
		
		yield return new WaitForSeconds(1.0f);
		
		Application.LoadLevel("Bridge");
		
	}
	
	
}
