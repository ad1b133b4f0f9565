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
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		// An image as downloaded; PNG files give their size from the header.
		internal Texture2D(byte[] image)
		{
			encoded = image;
			if (image.Length >= 24 && image[1] == 'P' && image[2] == 'N' && image[3] == 'G')
			{
				width = image[16] << 24 | image[17] << 16 | image[18] << 8 | image[19];
				height = image[20] << 24 | image[21] << 16 | image[22] << 8 | image[23];
			}
		}
		public byte[] EncodeToPNG() { return encoded; }
	}

	public class RenderTexture : Texture { }
}

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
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
		public void RecalculateNormals() { normals = new Vector3[vertices.Length]; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public Material sharedMaterial;
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
		public Mesh sharedMesh;
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
		public float fieldOfView = 60f;
		public RenderTexture targetTexture;
		public float depth;
		// Camera space looks down -z, world space +z.
		public Matrix4x4 cameraToWorldMatrix { get { return Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1f, 1f, -1f)); } }
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
	}

	public class Projector : Behaviour
	{
		public float aspectRatio = 1f;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}

	/// <summary>Global shader values, kept by name.</summary>
	public static class Shader
	{
		public static readonly System.Collections.Generic.Dictionary<string, Matrix4x4> globalMatrices = new System.Collections.Generic.Dictionary<string, Matrix4x4>();
		public static void SetGlobalMatrix(string name, Matrix4x4 value) { globalMatrices[name] = value; }
	}

	/// <summary>Editor drawing: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	[System.Serializable]
	public class Gradient
	{
		public Color Evaluate(float time) { return Color.white; }
	}

	[System.Serializable]
	public class AnimationCurve
	{
		public float Evaluate(float time) { return 0f; }
	}
}
