// A stand-in for the Unity engine: cameras, and what only draws or sounds, keeping the values set on it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public bool isOrthoGraphic;
		public float orthographicSize = 5, fieldOfView = 60, depth, farClipPlane = 1000, nearClipPlane = 0.3f;
		public Rect rect = new Rect(0, 0, 1, 1);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
		public Color backgroundColor;

		public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.camera).FirstOrDefault(c => c != null);

		float aspect => Screen.width * rect.width / (Screen.height * rect.height);
		// Half the view's width and height at distance z.
		Vector2 Half(float z)
		{
			float h = isOrthoGraphic ? orthographicSize : Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2) * z;
			return new Vector2(h * aspect, h);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float vx = (p.x - rect.x * Screen.width) / (rect.width * Screen.width), vy = (p.y - rect.y * Screen.height) / (rect.height * Screen.height);
			var h = Half(p.z);
			return transform.position + transform.rotation * new Vector3((vx * 2 - 1) * h.x, (vy * 2 - 1) * h.y, p.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			var h = Half(l.z);
			return new Vector3(l.x / h.x / 2 + 0.5f, l.y / h.y / 2 + 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var v = WorldToViewportPoint(p);
			return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Font : Object { }
	public class GUISkin : Object { }
	public class AudioClip : Object { }
	public struct LayerMask { public int value; }

	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Material(string shader) { }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string property, Color value) => values[property] = value;
		public Color GetColor(string property) => values.TryGetValue(property, out var v) ? (Color)v : Color.white;
		public void SetTextureOffset(string property, Vector2 offset) => values[property + "Offset"] = offset;
		public void SetTextureScale(string property, Vector2 scale) => values[property + "Scale"] = scale;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material("Diffuse") };
		public Material material { get => materials[0]; set => materials[0] = value; }
	}
	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		/// <summary>
		/// This stub's RecalculateBounds does nothing, whereas Unity recomputes the mesh's bounds
		/// from its vertices.
		/// </summary>
		public void RecalculateBounds() { }
	}
	public class MeshFilter : Component { public Mesh mesh; }

	public class TextMesh : Component
	{
		public string text;
		public float characterSize = 1, lineSpacing = 1;
		public Color color = Color.white;
	}

	public class GUIText : Behaviour
	{
		public string text;
		public Color color = Color.white;
		public int fontSize;
		public Vector2 pixelOffset;
	}
	public class GUITexture : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, pan, time;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play here only sets isPlaying, which stays true until Stop. Unity plays the clip and
		/// clears isPlaying when a clip that does not loop ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public float startWidth, endWidth;
		public void SetVertexCount(int count) => positions = new Vector3[count];
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}
	public class TrailRenderer : Renderer { public float time, endWidth; }
	public class LensFlare : Behaviour { public float brightness; }
	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() => isPlaying = true;
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		/// <summary>
		/// Unlike Unity's event-driven GUI.Button, this stub returns true when Fire1 is released
		/// this frame over the rect. The mouse y is flipped because GUI rects count from the top of
		/// the screen and mousePosition counts from the bottom.
		/// </summary>
		public static bool Button(Rect position, string text) =>
			Input.GetButtonUp("Fire1") && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
