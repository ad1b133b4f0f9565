// Stand-in for the Unity engine: rendering data holders. Nothing is drawn; each keeps what the code sets.
using System.Linq;
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		byte[] encoded = new byte[0];
		// Pixels, row 0 at the bottom as in Unity; image decoding is handed to SkiaSharp.
		Color[] pixels = new Color[0];
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		/// <summary>
		/// Format and mipmap are ignored: pixels are always kept as Color values with no mip
		/// levels, where Unity allocates the texture in the given format with a mip chain when
		/// asked.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		// An image as downloaded, decoded as LoadImage does; bytes that are no image keep no size.
		internal Texture2D(byte[] image)
		{
			encoded = image;
			LoadImage(image);
		}
		/// <summary>
		/// Gives back the bytes last loaded, or an empty array for a texture made by size, whatever
		/// SetPixels has changed since; Unity encodes the current pixels as a new PNG.
		/// </summary>
		public byte[] EncodeToPNG() { return encoded; }

		// False, and the texture as it was, when the bytes are no image.
		public bool LoadImage(byte[] data)
		{
			using (SkiaSharp.SKData skData = SkiaSharp.SKData.CreateCopy(data))
			using (SkiaSharp.SKCodec codec = SkiaSharp.SKCodec.Create(skData))
			{
				if (codec == null) return false;
				using (SkiaSharp.SKBitmap bitmap = SkiaSharp.SKBitmap.Decode(codec))
				{
					encoded = data; width = bitmap.Width; height = bitmap.Height;
					pixels = new Color[width * height];
					for (int y = 0; y < height; y++)
						for (int x = 0; x < width; x++)
						{
							SkiaSharp.SKColor c = bitmap.GetPixel(x, height - 1 - y);
							pixels[y * width + x] = new Color(c.Red / 255f, c.Green / 255f, c.Blue / 255f, c.Alpha / 255f);
						}
				}
			}
			return true;
		}
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++) System.Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
			return block;
		}
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int row = 0; row < blockHeight; row++) System.Array.Copy(colors, row * blockWidth, pixels, (y + row) * width + x, blockWidth);
		}
		/// <summary>
		/// Empty: SetPixels already changes the pixel array that GetPixels reads, whereas Unity
		/// needs Apply to upload changes to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public enum TextureFormat { RGB24, ARGB32, RGBA32 }

	public enum RenderTextureFormat { ARGB32, Depth }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum CameraClearFlags { Skybox, SolidColor, Depth, Nothing }
	public enum RenderingPath { UsePlayerSettings, VertexLit, Forward, DeferredLighting }
	[System.Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, DontSave = 52, HideAndDontSave = 61 }

	public class RenderTexture : Texture
	{
		public RenderTextureFormat format;
		public TextureWrapMode wrapMode;
		public bool isPowerOfTwo;
		public RenderTexture() { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; this.format = format; }
	}
}

namespace UnityEngine
{
	public class Material : Object
	{
		public Shader shader;
		public HideFlags hideFlags;
		public readonly System.Collections.Generic.Dictionary<string, float> floats = new System.Collections.Generic.Dictionary<string, float>();
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		public readonly System.Collections.Generic.Dictionary<string, Texture> textures = new System.Collections.Generic.Dictionary<string, Texture>();
		public void SetTexture(string name, Texture texture) { textures[name] = texture; if (name == "_MainTex") mainTexture = texture; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; normals = new Vector3[0]; uv = new Vector2[0]; }
		public void RecalculateBounds() { }
		/// <summary>
		/// Normals become zero vectors, one per vertex, rather than being computed from the
		/// triangles as Unity does.
		/// </summary>
		public void RecalculateNormals() { normals = new Vector3[vertices.Length]; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		// A renderer draws its mesh's parts with one material each; the first is "material".
		public Material[] materials = { new Material() };
		/// <summary>
		/// Both properties give the same instance; in Unity, reading material first makes a copy of
		/// the shared material for this renderer.
		/// </summary>
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
		public Material sharedMaterial { get { return materials[0]; } set { materials[0] = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh
		{
			// Returns the shared mesh itself; Unity's mesh getter copies a shared mesh so that
			// edits stay on this object.
			get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
		public float fieldOfView = 60f;
		public RenderTexture targetTexture;
		public float depth;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;
		public CameraClearFlags clearFlags;
		public bool orthographic;
		public float orthographicSize = 5f;
		public RenderingPath renderingPath;
		public bool useOcclusionCulling = true;
		public Shader replacementShader;
		/// <summary>
		/// The replacement tag is ignored; Unity uses it to pick which subshaders replace each
		/// object's shader.
		/// </summary>
		public void SetReplacementShader(Shader shader, string replacementTag) { replacementShader = shader; }
		/// <summary>Nothing is drawn.</summary>
		public void Render() { }

		/// <summary>Pixels from the screen's bottom left, z the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			// Only a perspective view over the full screen: orthographic, orthographicSize and
			// rect are not used here, though Unity's projection takes them into account.
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float f = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			float z = Mathf.Abs(local.z) < 1e-5f ? 1e-5f : local.z;
			return new Vector3((local.x * f / aspect / z * 0.5f + 0.5f) * Screen.width, (local.y * f / z * 0.5f + 0.5f) * Screen.height, local.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 s = WorldToScreenPoint(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
		// Camera space looks down -z, world space +z.
		public Matrix4x4 cameraToWorldMatrix { get { return Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1f, 1f, -1f)); } }
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
	}

	public class Projector : Behaviour
	{
		public float aspectRatio = 1f;
		public float nearClipPlane = 0.1f;
		public float farClipPlane = 100f;
		public bool orthographic;
		public float orthographicSize = 10f;
		public int ignoreLayers;
		public Material material;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}

	/// <summary>A shader by name; global shader values are kept by name.</summary>
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader, where Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static readonly System.Collections.Generic.Dictionary<string, Matrix4x4> globalMatrices = new System.Collections.Generic.Dictionary<string, Matrix4x4>();
		public static void SetGlobalMatrix(string name, Matrix4x4 value) { globalMatrices[name] = value; }
	}

	/// <summary>Immediate-mode debug text: nothing is drawn.</summary>
	public static class GUILayout
	{
		public static void Label(string text) { }
	}

	/// <summary>Editor drawing: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	[System.Serializable]
	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
	}

	[System.Serializable]
	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	/// <summary>Colours and alphas between their keys, linearly.</summary>
	[System.Serializable]
	public class Gradient
	{
		public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
		public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };
		public void SetKeys(GradientColorKey[] colors, GradientAlphaKey[] alphas) { colorKeys = colors; alphaKeys = alphas; }

		public Color Evaluate(float time)
		{
			Color c = Color.white;
			if (colorKeys.Length > 0)
			{
				int i = 0;
				while (i < colorKeys.Length - 1 && colorKeys[i + 1].time < time) i++;
				GradientColorKey a = colorKeys[i], b = colorKeys[Mathf.Min(i + 1, colorKeys.Length - 1)];
				c = b.time > a.time ? Color.Lerp(a.color, b.color, (time - a.time) / (b.time - a.time)) : (time < a.time ? a.color : b.color);
			}
			if (alphaKeys.Length > 0)
			{
				int i = 0;
				while (i < alphaKeys.Length - 1 && alphaKeys[i + 1].time < time) i++;
				GradientAlphaKey a = alphaKeys[i], b = alphaKeys[Mathf.Min(i + 1, alphaKeys.Length - 1)];
				c.a = b.time > a.time ? Mathf.Lerp(a.alpha, b.alpha, (time - a.time) / (b.time - a.time)) : (time < a.time ? a.alpha : b.alpha);
			}
			return c;
		}
	}

	[System.Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>Values between the keys, linearly; before the first and after the last, the end values.</summary>
	[System.Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		// Keys are joined linearly here, so an ease-in-out curve is its two end keys.
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return Linear(timeStart, valueStart, timeEnd, valueEnd);
		}
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}

	/// <summary>Legacy text on screen and in the world.</summary>
	public class GUIText : Behaviour
	{
		public Material material = new Material();
		public string text = "";
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}
}
