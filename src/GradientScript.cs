/*
 * Builds the same camera-and-plane gradient background, then fades it in. GradientStart sets up
 * the cameras and mesh and then starts Intro. Intro sets sc to black, waits one second and then
 * sets started and on. While started, GradientUpdate eases the inner rows toward tColor, cColor
 * and bColor and copies this camera's roll. Otherwise it fades them back to sc. Pressing B toggles
 * between the two branches. The outermost rows always carry sc.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class GradientScript : MonoBehaviour
{
	public Color tColor = Color.black;
	public Color cColor = Color.blue;
	Color bColor = Color.black;
	int gradientLayer = 7;
	private Camera gradientCam;
	private Mesh mesh;
	private GameObject gradientPlane;
	private Material mat;
	private Color sc;
	private Color tc;
	private Color cc;
	private Color bc;
	private bool on;
	private bool started;
	public virtual void Start ()
	{
		started = false;
		on = false;
		GradientStart ();
	}
	
	public virtual void GradientStart ()
	{
		gradientLayer = Mathf.Clamp (gradientLayer, 0, 31);
		camera.clearFlags = CameraClearFlags.Depth;
		// The &31 keeps the shift count inside the 32-bit mask.
		camera.cullingMask &= ~(1 << (gradientLayer & 31));
		// Create second camera
		var go = new GameObject ("GradientCam", typeof(Camera));
		gradientCam = go.camera;
		gradientCam.depth = camera.depth - 1;
		gradientCam.farClipPlane = 2;
		gradientCam.isOrthoGraphic = true;
		gradientCam.orthographicSize = 0.5f;
		gradientCam.cullingMask = 1 << (gradientLayer & 31);
		// Black background for the gradient camera.
		gradientCam.backgroundColor = Color.black;
		// Create gradient plane
		mesh = new Mesh ();
		mesh.vertices = new Vector3[] {
new Vector3 (-4, 4, 1),
new Vector3 (4, 4, 1),
new Vector3 (-4, 0.6f, 1),
new Vector3 (4, 0.6f, 1),
new Vector3 (-4, 0, 1),
new Vector3 (4, 0, 1),
new Vector3 (-4, -0.6f, 1),
new Vector3 (4, -0.6f, 1),
new Vector3 (-4, -4, 1),
new Vector3 (4, -4, 1)};
		mesh.triangles = new int[] {0, 
			1, 
			2, 
			1, 
			3, 
			2, 
			2, 
			3, 
			4, 
			3, 
			5, 
			4, 
			4, 
			5, 
			6, 
			5, 
			7, 
			6, 
			6, 
			7, 
			8, 
			7, 
			9, 
			8};
		mat = new Material ("Shader \"Vertex Color Only\"{Subshader{BindChannels{" + "Bind \"vertex\", vertex Bind \"color\", color" + "}" + "Pass{}}}");
		gradientPlane = new GameObject ("Gradient", typeof(MeshFilter), typeof(MeshRenderer));
		(gradientPlane.GetComponent (typeof(MeshFilter)) as MeshFilter).mesh = mesh;
		gradientPlane.renderer.material = mat;
		gradientPlane.layer = gradientLayer;
		// These colours are assigned before Intro runs, so they use whatever sc holds at this
		// point.
		mesh.colors = new Color[] {
sc,
sc,
sc,
sc,
sc,
sc,
sc,
sc,
sc,
sc
};
		StartCoroutine (Intro ());
	}
	
	public virtual void Update ()
	{
		GradientUpdate ();
	}

	public virtual IEnumerator Intro ()
	{
		// StartCoroutine runs this part at once, up to the yield, so the colours start at black.
		sc = Color.black;
		tc = sc;
		cc = sc;
		bc = sc;
		yield return new WaitForSeconds (1);
		started = true;
		on = true;
	}

	public virtual void GradientUpdate ()
	{
		if (Input.GetKeyDown (KeyCode.B)) {
			started = !started;
		}
		if (started) {
			// When on is false, the top and centre colours head back to sc instead of their
			// targets.
			tc = Color.Lerp (tc, (!on) ? sc : tColor, Time.deltaTime * 0.5f);
			cc = Color.Lerp (cc, (!on) ? sc : cColor, Time.deltaTime * 2);
			bc = Color.Lerp (bc, bColor, Time.deltaTime * 1);
			// Rows y=±4 keep sc; rows 0.6, 0 and -0.6 take tc, cc and bc.
			mesh.colors = new Color[] {
sc,
sc,
tc,
tc,
cc,
cc,
bc,
bc,
sc,
sc
};
			Vector3 camAngles = gradientCam.transform.eulerAngles;
			camAngles.z = transform.eulerAngles.z;
			gradientCam.transform.eulerAngles = camAngles;
		} else {
			// The colours are written before the fade step, so the mesh shows last frame's values.
			mesh.colors = new Color[] {
sc,
sc,
tc,
tc,
cc,
cc,
bc,
bc,
sc,
sc
};
			// A rate of 5 fades back faster than the rates used for easing in.
			tc = Color.Lerp (tc, sc, Time.deltaTime * 5);
			cc = Color.Lerp (cc, sc, Time.deltaTime * 5);
			bc = Color.Lerp (bc, sc, Time.deltaTime * 5);
		}
	}
	
}
