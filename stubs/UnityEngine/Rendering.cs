// Stand-in for Unity's UnityEngine rendering types: renderers with material instances and visibility, Material properties, TextMesh, Camera, particles, animation; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
		public void SetColor(string propertyName, Color c) { colors[propertyName] = c; }
		public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
	}

	public class Renderer : Component
	{
		internal Material[] materialsValue = new Material[0];
		public bool enabled = true;
		public int lightmapIndex = -1;
		internal bool seen;
		public bool isVisible { get { return seen; } }
		// Culling as plainly as the callers need it: a renderer is seen while enabled on an active object in front of the world camera
		// (Camera.main; the UI camera draws UI layers only) within Unity's default far plane; a change sends OnBecameVisible/Invisible
		internal static void Cull()
		{
			Camera cam = Camera.main;
			var changed = new List<Renderer>();
			foreach (GameObject go in Engine.objects)
				foreach (Component c in go.components)
					if (c is Renderer r && !r.destroyed)
					{
						bool now = r.enabled && cam != null && go.activeInHierarchy;
						float d = now ? Vector3.Dot(go.transform.position - cam.transform.position, cam.transform.forward) : 0;
						now = now && d > 0 && d < 1000;
						if (now != r.seen) { r.seen = now; changed.Add(r); }
					}
			foreach (Renderer r in changed)
				if (r.gameObject.activeInHierarchy) foreach (Component s in r.gameObject.components.ToArray()) Engine.Call(s, r.seen ? "OnBecameVisible" : "OnBecameInvisible");
		}
		// one material instance per renderer, made on first use
		public Material material
		{
			get
			{
				if (materialsValue.Length == 0) materialsValue = new[] { new Material() };
				return materialsValue[0] ?? (materialsValue[0] = new Material());
			}
			set
			{
				if (materialsValue.Length == 0) materialsValue = new Material[1];
				materialsValue[0] = value;
			}
		}
		public Material[] materials { get { return (Material[])materialsValue.Clone(); } set { materialsValue = (Material[])value.Clone(); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		// the first enabled, active camera tagged "MainCamera"
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent(typeof(Camera)) is Camera c && c.enabled) return c;
				return null;
			}
		}
		// orthographic, 1 world unit = Screen.width pixels, centred on the camera
		public Ray ScreenPointToRay(Vector3 p)
		{
			Transform t = transform;
			float w = Screen.width;
			return new Ray(t.position + t.right * ((p.x - w / 2) / w) + t.up * ((p.y - Screen.height / 2f) / w), t.forward);
		}
	}

	public class Light : Behaviour { }

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float startSpeed = 5f;
		public void Emit(int count) { }
	}

	public class Animator : Behaviour
	{
		public int layerCount;
		public float speed = 1f;
		public void SetLayerWeight(int layerIndex, float weight) { }
	}
	public class Animation : Behaviour { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
	}
	public class MeshFilter : Component
	{
		public Mesh mesh;
	}
}
