using UnityEngine;
// this script is used to generate movement of the wave mesh
public class Horz : MonoBehaviour {

	void Start () {
	
	}
	void FixedUpdate(){

		Mesh mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;	
		Vector3[] vertices= mesh.vertices;
		for(int i=0;i<vertices.Length;i++){
				// Every vertex gets a new height each physics step: -2..2, plus 0..shakeMgt*10.
				vertices[i].y=Random.Range(-2.0f,+2.0f)+Random.Range(0, CameraScript.shakeMgt*10);
		}
		 mesh.vertices = vertices;
		 // Bounds are recomputed so culling follows the moved vertices.
		 mesh.RecalculateBounds();
	}
}
