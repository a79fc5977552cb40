/*
 * Drives a gameplay camera and a coloured backdrop drawn by a second camera. Start builds the
 * backdrop camera, mesh and material. Update then eases the camera rig's root toward the player or
 * a chosen target, adds random shake whose strength shakeMgt decays over time, and widens the
 * field of view with shake and roll. GradientUpdate, called from Update, blends the band colours
 * toward targets set by the static on, end and bColor values, which other scripts also read and
 * write. OnGUI draws a progress bar from TimerScript.lvlTimer, and Ending clears on and loads
 * another scene a second later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class CameraScript1 : MonoBehaviour
{
	/// <summary>
	/// Band colours used while on is true: tColor goes to the vertex row at y 0.6, cColor to the
	/// row at y 0.
	/// </summary>
	public Color tColor;
	public Color cColor;
	
	/// <summary>
	/// Layer for the backdrop plane; GradientStart clamps it to 0..31 and removes it from this
	/// camera's culling mask so only the backdrop camera draws it.
	/// </summary>
	private int gradientLayer;
	private Camera gradientCam;
	private Mesh mesh;
	private GameObject gradientPlane;
	private Material mat;
	
	private Transform timer;
	/// <summary>
	/// Current blended colours: sc fills the top and bottom rows, and tc, cc and bc fill the three
	/// middle rows; GradientUpdate eases them every frame.
	/// </summary>
	private Color sc;
	private Color tc;
	private Color cc;
	private Color bc;
	
    public CameraScript1()
	{
		tColor = Color.black;
		cColor = Color.blue;
		gradientLayer = 7;
	}
	
    /// <summary>
    /// Target colour for the lowest middle band: Update sets it blue when a Rocket is targeted, red
    /// when MotorScript.blocked or incoming, and black otherwise.
    /// </summary>
    [NonSerialized]
    public static Color bColor = Color.black;
	[NonSerialized]
	public static bool on;
	
    private Transform motor;
	[NonSerialized]
    public static Transform player;
	[NonSerialized]
	public static Transform target;
	/// <summary>
	/// Shake strength: the S key and other scripts add to it, and Update lowers it by 2.5 per
	/// second down to a floor of 0.1.
	/// </summary>
	[NonSerialized]
	public static float shakeMgt;
	private Vector3 shake;
	private float yAngle;
	/// <summary>
	/// Roll offset, randomised in Start; Update eases it toward zero at rate 5, and zRot follows it
	/// at the same rate.
	/// </summary>
	[NonSerialized]
	public static float zAngle;
	[NonSerialized]
	public static float newFOV = 90;
	/// <summary>
	/// True while following without a rocket target; it makes the backdrop camera's size track
	/// MotorScript.h.
	/// </summary>
	[NonSerialized]
	public static bool skyline;
	private Vector3 newPos;
	private float zRot;
	private int layerMask;
	private RaycastHit hit;
	private float x;
	
	private Transform root;
	[NonSerialized]
	public static bool incoming;
	
	public Texture2D guiColor1;
	public Texture2D guiColor2;
	private int sWidth;
	private int sHeight;
	/// <summary>
	/// Smoothed copy of twice shakeMgt; it drives the root's vertical bob and is added to the field
	/// of view.
	/// </summary>
	private float sin;
	/// <summary>
	/// Set by Ending; once true the bands fade to sc and the root stops straightening its rotation.
	/// </summary>
	private bool end;

    /// <summary>
    /// Bar height is sHeight/100 in integer division, so a 1080-pixel screen gives 10 pixels; the
    /// foreground width is lvlTimer/60 of the screen width, and zero while on is false.
    /// </summary>
    public virtual void OnGUI() {
		UnityEngine.GUI.DrawTexture(new Rect(0, 0, sWidth, sHeight/100), guiColor1);
		if (on)
			UnityEngine.GUI.DrawTexture(new Rect(0, 0, TimerScript.lvlTimer/60*sWidth, sHeight/100), guiColor2);
		else
			UnityEngine.GUI.DrawTexture(new Rect(0, 0, 0, sHeight/100), guiColor2);
	}

    /// <summary>
    /// Screen size is read only here, so the bar keeps the size it had at start.
    /// </summary>
    public virtual void Start()
	{
		on = false;
		sWidth = Screen.width;
		sHeight = Screen.height;
		GradientStart();
		// At 179 Update's else branch first sets 178, and from the next frame the field of view
		// eases toward newFOV.
		camera.fieldOfView = 179;
		newFOV = 90;
		shakeMgt = 2;
		zAngle = Random.Range(-90, 90);
        // The scene must hold objects named Player and Motor, or these lookups fail.
        player = GameObject.Find("Player").transform;
        motor = GameObject.Find("Motor").transform;
		root = transform.root;
        newPos = new Vector3(Random.Range(-10, 10), Random.Range(2, 1), Random.Range(-5, -1));
        x = motor.position.x;
		layerMask = (1 << 11);
    }  
    public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.S))
			shakeMgt++;
		// Scaling the step by timeScale keeps physics at about 100 steps per real second during
		// slow motion.
		Time.fixedDeltaTime = 0.01f*Time.timeScale;
		GradientUpdate();
		if (Input.GetButtonDown("Fire3"))
			StartCoroutine(Ending());
		if(Physics.Raycast(root.position, Vector3.forward, out hit, 500, layerMask))
		{
		}
		zAngle = Mathf.Lerp(zAngle, 0, Time.deltaTime*5);
		zRot = Mathf.Lerp(zRot, zAngle, Time.deltaTime*5);
		// Pitch rises with shake: at the 0.1 floor it is 0.26, and at shakeMgt 2 it is 0.45.
		audio.pitch = 0.25f + (shakeMgt / 10);
		if (shakeMgt > 0.1f)
			shakeMgt -= Time.deltaTime * 2.5f;
		else
			shakeMgt = 0.1f;
		sin = Mathf.Lerp(sin, shakeMgt*2, Time.deltaTime);
		// Shake is a random local rotation of this transform, up to plus or minus shakeMgt degrees
		// per axis, while root carries the smooth motion.
		shake = new Vector3(Random.Range(-shakeMgt, shakeMgt), Random.Range(-shakeMgt, shakeMgt), Random.Range(-shakeMgt, shakeMgt));
		transform.localEulerAngles = shake;
		
		if(!target || CarScript.dead)
			target = player;
		else if (target != player)
		{
			// A target that has fallen behind z -10 is dropped, and the player is followed again.
			if(target)
				if(target.transform.position.z < -10)
					target = player;
			// A target straight ahead makes a 90-degree angle with transform.right, so yAngle is
			// 0. The x offset leans away from the target: a target 10 units right of the root puts
			// x 2 units left of the player.
			yAngle = 90 - Vector3.Angle(transform.right, target.position - root.position);
			x = player.position.x - ((target.position.x - root.position.x)/5);
		}
		else
		{
			x = motor.position.x;
			yAngle = 0;
		}
		if(on)
		{
			// Kept current so that when on turns false the root starts its pull-back from the
			// present x.
			newPos = new Vector3(root.position.x, 2.5f, -10);
			// Height is 1.5 plus half of sin plus a sine wave of amplitude sin, so stronger shake
			// lifts and bobs the camera more; z eases toward -2.5.
			root.position = new Vector3(Mathf.Lerp(root.position.x, x, Time.deltaTime*2.5f), 1.5f + (sin / 2) + (Mathf.Sin(Time.time+sin*2.5f)*sin), Mathf.Lerp(root.position.z, -2.5f, Time.deltaTime*5));
			
			if(target && target.tag == "Rocket")
			{
				if (skyline)
					skyline = false;
				Quaternion tempRot = Quaternion.LookRotation(target.position - root.position);
				root.rotation = Quaternion.Lerp(root.rotation, tempRot, Time.deltaTime*5);
				bColor = Color.blue;
			}
			else
			{
				if (!skyline)
					skyline = true;
				// Each axis is eased separately: pitch toward 0, yaw toward yAngle minus zRot, and
				// roll toward zRot plus a 10-degree wobble that is eased in faster as shakeMgt
				// grows.
				root.eulerAngles = new Vector3(Mathf.LerpAngle(root.eulerAngles.x, 0, Time.deltaTime*10), root.eulerAngles.y, root.eulerAngles.z);
				root.eulerAngles = new Vector3(root.eulerAngles.x, Mathf.LerpAngle(root.eulerAngles.y, yAngle - zRot, Time.deltaTime*5), root.eulerAngles.z);
				root.eulerAngles = new Vector3(root.eulerAngles.x, root.eulerAngles.y, Mathf.LerpAngle(root.eulerAngles.z, zRot + Mathf.Sin(Time.time * 2.5f + shakeMgt * 5) * 10, Time.deltaTime*(1+shakeMgt)));
				if(MotorScript.blocked || incoming)
					bColor = Color.red;
				else
					bColor = Color.black;
			}
		}
		else
		{
			// Runs only on the first frame after leaving the following state. It flashes bc blue
			// once and sets a pull-back point 25 units behind at the motor's x.
			if (skyline)
			{
				skyline = false;
				bc = Color.blue;
			    newPos = new Vector3(motor.position.x, 1.5f, -25);
			}
			bColor = Color.black;
			root.position = Vector3.Lerp(root.position, newPos, Time.deltaTime*5);
			// While ending, newPos.z becomes 25 on each pass, so the root drifts forward instead
			// of straightening.
			if (!end)
				root.rotation = Quaternion.Lerp(root.rotation, Quaternion.identity, Time.deltaTime*5);
			else
				newPos.z = 25;
		}
		// Target is newFOV+25+sin+|zRot|+shakeMgt; for example 90, sin 0.2, zRot 0 and shakeMgt
		// 0.1 give 115.3. Any value reaching 179 is reset to 178.
		if (camera.fieldOfView < 179)
			camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, newFOV+25+sin+Mathf.Abs(zRot)+(shakeMgt), Time.deltaTime*2.5f);
		else
			camera.fieldOfView = 178;
    }

    public virtual void GradientUpdate()
	{
		// Pressing B deletes every saved PlayerPrefs key.
		if (Input.GetKeyDown(KeyCode.B))
			PlayerPrefs.DeleteAll();
		if (InGameMenu.menu)
		{
			// With the menu open the plane slides to x 4 or -4. Dividing the rate by timeScale
			// keeps the slide speed in real time when time is slowed.
			gradientPlane.transform.position = new Vector3(Mathf.Lerp(gradientPlane.transform.position.x,
																InGameMenu.console?4:-4,
																Time.deltaTime*7.5f/Time.timeScale),
            													gradientPlane.transform.position.y, 
            													gradientPlane.transform.position.z);
		}
		else
		{
			gradientPlane.transform.position = new Vector3(0, 
            													gradientPlane.transform.position.y, 
            													gradientPlane.transform.position.z);
		}
		// Smaller size zooms into the middle bands: |MotorScript.h| of 0.75 gives 0.25.
		if (skyline)
			gradientCam.orthographicSize = Mathf.Lerp(gradientCam.orthographicSize, 0.5f-(Mathf.Abs(MotorScript.h)/3), Time.deltaTime);
		else
			gradientCam.orthographicSize = Mathf.Lerp(gradientCam.orthographicSize, 0.1f, Time.deltaTime);
		// The backdrop camera copies this transform's roll, so the bands tilt with the shake.
		gradientCam.transform.eulerAngles = new Vector3(gradientCam.transform.eulerAngles.x, gradientCam.transform.eulerAngles.y, transform.eulerAngles.z);
		if (!end)
		{
			// While running, tc and cc head to tColor and cColor when on is true, and to sc when
			// it is false.
			tc = Color.Lerp(tc, !on?sc:tColor, Time.deltaTime*2);
			cc = Color.Lerp(cc, !on?sc:cColor, Time.deltaTime*2);
			bc = Color.Lerp(bc, bColor, Time.deltaTime*2);
		}
		else
		{
			tc = Color.Lerp(tc, sc, Time.deltaTime);
			cc = Color.Lerp(cc, sc, Time.deltaTime);
			bc = Color.Lerp(bc, sc, Time.deltaTime);
		}
		
		// Ten colours, one for each of the ten vertices, row by row from top to bottom.
		mesh.colors = new [] {sc, sc, tc, tc, cc, cc, bc, bc, sc, sc};
    }

    public virtual void GradientStart()
	{
		gradientLayer = Mathf.Clamp(gradientLayer, 0, 31);
		// Clearing only depth lets the backdrop camera, one depth lower and drawn first, show
		// behind the scene.
		camera.clearFlags = CameraClearFlags.Depth;
		camera.cullingMask = camera.cullingMask & ~(1<<gradientLayer);
		gradientCam = new GameObject("GradientCam", typeof(Camera)).camera;
		gradientCam.depth = camera.depth-1;
		// The plane sits at z 1, inside this far clip plane of 2.
		gradientCam.farClipPlane = 2;
		gradientCam.isOrthoGraphic = true;
		gradientCam.orthographicSize = 0.5f;
		gradientCam.cullingMask = 1<<gradientLayer;
		gradientCam.backgroundColor = Color.black;
		
		mesh = new Mesh();
		// Five rows of two vertices, 8 wide, from y 4 down to -4; the middle rows at 0.6, 0 and
		// -0.6 make narrow bands.
		mesh.vertices = new []
		{
			new Vector3(-4,4,1), new Vector3(4,4,1),
			new Vector3(-4,0.6f,1), new Vector3(4,0.6f,1),
			new Vector3(-4,0,1), new Vector3(4,0,1),
			new Vector3(-4,-0.6f,1), new Vector3(4,-0.6f,1),
			new Vector3(-4,-4,1), new Vector3(4,-4,1)
			
		};
		// Two triangles for each gap between neighbouring rows, giving four bands.
		mesh.triangles = new []{0,1,2, 1,3,2,
								2,3,4, 3,5,4,
								4,5,6, 5,7,6,
								6,7,8, 7,9,8
		};
		// The shader binds only position and vertex colour, so the mesh colours are shown unlit.
		mat = new Material("Shader \"Vertex Color Only\"{Subshader{BindChannels{Bind \"vertex\", vertex Bind \"color\", color}Pass{}}}");
		
		gradientPlane = new GameObject("Gradient", typeof(MeshFilter), typeof(MeshRenderer));
		((MeshFilter)gradientPlane.GetComponent(typeof(MeshFilter))).mesh = mesh;
		gradientPlane.renderer.material = mat;
		gradientPlane.layer = gradientLayer;
		mesh.colors = new [] { sc, sc, sc, sc, sc, sc, sc, sc, sc, sc };
		// Intro sets sc and all three band colours to black and sets on to true.
		Intro();
    }

    public virtual void Intro()
	{
		sc = Color.black;
		tc = sc;
		cc = sc;
		bc = sc;
		on = true;
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so slow motion delays the load of the Bridge scene.
    /// </summary>
    public virtual IEnumerator Ending()
	{
		on = false;
		end = true;
		shakeMgt = 1.5f;
		yield return new WaitForSeconds(1);
        Application.LoadLevel("Bridge");
    }
}
