// Engine stand-in (stubs/UnityEngine): rendering — renderers, materials, textures, cameras and their projection; draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Shader : Object {
		/// <summary>
		/// A Shader named as asked is returned for any name. Unity's Shader.Find returns null when
		/// no shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object {
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object {
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Shader shader { get; set; }

		public Material(Shader shader) {
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source) {
			name = source.name;
			shader = source.shader;
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public Texture GetTexture(string name) { Texture v; return textures.TryGetValue(name, out v) ? v : null; }
		public void SetTexture(string name, Texture value) { textures[name] = value; }
	}

	public class Renderer : Component {
		Material[] mats = new Material[0];
		// Which slots hold this renderer's own copy, made by reading material(s).
		bool[] own = new bool[0];

		public bool enabled { get; set; } = true;

		/// <summary>
		/// Here the bounds are a box at the transform's position, sized by its lossy scale, with
		/// rotation and any mesh ignored. Unity gives the world-space box that encloses the
		/// rendered mesh.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);

		public Material sharedMaterial {
			get { return mats.Length > 0 ? mats[0] : null; }
			set { Slot(0, value, false); }
		}

		public Material[] sharedMaterials {
			get { return (Material[])mats.Clone(); }
			set { mats = (Material[])(value ?? new Material[0]).Clone(); own = new bool[mats.Length]; }
		}

		public Material material {
			get { return mats.Length > 0 ? Own(0) : null; }
			set { Slot(0, value, false); }
		}

		public Material[] materials {
			get {
				for (int i = 0; i < mats.Length; i++) Own(i);
				return (Material[])mats.Clone();
			}
			set { sharedMaterials = value; }
		}

		void Slot(int i, Material m, bool isOwn) {
			if (mats.Length <= i) {
				Array.Resize(ref mats, i + 1);
				Array.Resize(ref own, i + 1);
			}
			mats[i] = m;
			own[i] = isOwn;
		}

		Material Own(int i) {
			if (!own[i] && mats[i] != null) {
				Material copy = new Material(mats[i]);
				copy.name = mats[i].name + " (Instance)";
				Slot(i, copy, true);
			}
			return mats[i];
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class SkinnedMeshRenderer : Renderer {
	}

	public static class Screen {
		/// <summary>
		/// Screen size is a settable fixed value here, 1280 by 720 until changed. Unity's
		/// Screen.width and Screen.height are read-only and report the actual window.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public class Camera : Behaviour {
		float? fixedAspect;

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;

		public float aspect {
			get { return fixedAspect ?? (Screen.height > 0 ? Screen.width / (float)Screen.height : 1f); }
			set { fixedAspect = value; }
		}

		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;

		public static Camera main {
			get {
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		float TanHalf => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		// Camera space: x right, y up, z forward, unscaled.
		Vector3 ToCamera(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
		Vector3 ToWorld(Vector3 cam) { return transform.position + transform.rotation * cam; }

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 c = ToCamera(position);
			float hy = orthographic ? orthographicSize : TanHalf * c.z;
			float hx = hy * aspect;
			return new Vector3(0.5f + 0.5f * c.x / hx, 0.5f + 0.5f * c.y / hy, c.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			float nx = 2f * position.x - 1f, ny = 2f * position.y - 1f;
			float hy = orthographic ? orthographicSize : TanHalf * position.z;
			return ToWorld(new Vector3(nx * hy * aspect, ny * hy, position.z));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) {
			return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
		}

		public Ray ViewportPointToRay(Vector3 position) {
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic) return new Ray(near, transform.forward);
			return new Ray(near, near - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position) {
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}

	public static class Gizmos {
		public static Color color { get; set; } = Color.white;
		/// <summary>
		/// The empty body draws nothing. Unity draws a sphere in the Scene view when this is called
		/// from OnDrawGizmos.
		/// </summary>
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class GeometryUtility {
		// Left, right, bottom, top, near, far; normals point into the frustum.
		public static Plane[] CalculateFrustumPlanes(Camera camera) {
			Transform t = camera.transform;
			Vector3 p = t.position, r = t.right, u = t.up, f = t.forward;
			float near = camera.nearClipPlane, far = camera.farClipPlane;
			Plane[] planes = new Plane[6];
			if (camera.orthographic) {
				float hy = camera.orthographicSize, hx = hy * camera.aspect;
				planes[0] = new Plane(r, p - r * hx);
				planes[1] = new Plane(-r, p + r * hx);
				planes[2] = new Plane(u, p - u * hy);
				planes[3] = new Plane(-u, p + u * hy);
			} else {
				float hy = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad), hx = hy * camera.aspect;
				planes[0] = new Plane(r + f * hx, p);
				planes[1] = new Plane(-r + f * hx, p);
				planes[2] = new Plane(u + f * hy, p);
				planes[3] = new Plane(-u + f * hy, p);
			}
			planes[4] = new Plane(f, p + f * near);
			planes[5] = new Plane(-f, p + f * far);
			return planes;
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) {
			Vector3 c = bounds.center, e = bounds.extents;
			foreach (Plane plane in planes) {
				Vector3 n = plane.normal;
				float reach = Math.Abs(n.x) * e.x + Math.Abs(n.y) * e.y + Math.Abs(n.z) * e.z;
				if (plane.GetDistanceToPoint(c) + reach < 0f) return false;
			}
			return true;
		}
	}
}
