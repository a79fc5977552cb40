/*
 * Draws a vertical colour gradient behind the scene. Start makes the host camera clear only depth
 * and skip one layer. It then adds a lower-depth orthographic camera that sees only that layer,
 * and a ten-vertex plane on that layer using a vertex-colour material. Update eases the band
 * colours toward their targets while lightOn is set, writes them into the mesh, zooms with
 * MotorScript.h and copies the main camera's roll. Update relies on mesh, gradientCam and cam,
 * which are set up only in Start's camera branch.
 */
using System;
using UnityEngine;

[Serializable]
public class Gradient : MonoBehaviour
{
	public Color topColor = Color.black;
	public Color centerColor = Color.blue;
	[NonSerialized]
	public static Color bColor = Color.black;
	int gradientLayer = 7;
	private Camera gradientCam;
	private Material mat;
	private Mesh mesh;
	public Transform cam;
	public Color sc;
	private Color tc;
	private Color cc;
	private Color bc;
	public bool lightOn;
	public virtual void On ()
	{
	}
	
	public virtual void Start ()
	{
		tc = sc;
		cc = sc;
		bc = sc;
		// Layer masks are 32 bits wide, so the layer must stay in 0..31 before shifting.
		gradientLayer = Mathf.Clamp (gradientLayer, 0, 31);
		if (!camera) {
			Debug.LogError ("Must attach GradientBackground script to the camera");
		} else {
			cam = Camera.main.transform;
			camera.clearFlags = CameraClearFlags.Depth;
			camera.cullingMask &= ~(1 << gradientLayer);
			// Create second camera
			var go = new GameObject ("Gradient Cam", typeof(Camera));
			gradientCam = go.camera;
			// One step lower depth draws the gradient first; the host camera then draws over it
			// because it clears only depth.
			gradientCam.depth = camera.depth - 1;
			// The plane sits at z=1, so a far clip of 2 keeps it visible.
			gradientCam.farClipPlane = 2;
			gradientCam.isOrthoGraphic = true;
			gradientCam.orthographicSize = 0.5f;
			gradientCam.cullingMask = 1 << gradientLayer;
			// Create gradient plane
			mesh = new Mesh ();
			// Rows at y 4, 0.6, 0, -0.6, -4; an orthographic size of 0.5 shows only y -0.5..0.5,
			// the blend between the top and centre rows.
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
			var plane = new GameObject ("Gradient Plane", typeof(MeshFilter), typeof(MeshRenderer));
			(plane.GetComponent (typeof(MeshFilter)) as MeshFilter).mesh = mesh;
			plane.renderer.material = mat;
			plane.layer = gradientLayer;
		}
	}
	
	public virtual void Update ()
	{
		if (lightOn) {
			tc = Color.Lerp (tc, topColor, Time.deltaTime * 1);
			cc = Color.Lerp (cc, centerColor, Time.deltaTime * 2);
			bc = Color.Lerp (bc, bColor, Time.deltaTime * 5);
		}
		// The first four vertices (rows 4 and 0.6) take tc, row 0 takes cc, and the last four take
		// bc.
		mesh.colors = new Color[] {
tc,
tc,
tc,
tc,
cc,
cc,
bc,
bc,
bc,
bc
};
		// With h=±0.75 the target size is 0.5-0.25=0.25, narrowing the view so the bands appear
		// wider.
		gradientCam.orthographicSize = Mathf.Lerp (gradientCam.orthographicSize, 0.5f - Mathf.Abs (MotorScript.h) / 3, Time.deltaTime);
		Vector3 camAngles = gradientCam.transform.eulerAngles;
		camAngles.z = cam.eulerAngles.z;
		gradientCam.transform.eulerAngles = camAngles;
	}
	
}
