// Stand-in for the Unity engine: Resources.Load over the Resources folder beside the program.
// .txt .bytes .csv .xml give a TextAsset; .json gives a prefab
// {"name", "active", "tag", "layer", "components":[{"type","enabled","fields"}], "children":[...]}
// or an asset {"asset":"ClassName","fields":{...}}. Field values: numbers, strings, booleans, enums
// by name, arrays, vectors and colours as arrays, serializable classes as objects,
// {"resource":"path"}, {"child":"Panel/Label"} for an object of the same prefab, {"placeholder":true}.
// A file that holds only {"resource":"path"} is that resource under a second path (a prefab variant
// with no changes).
// Resources.Save (stand-in only, as the editor saves a changed asset) writes an asset in that format.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal string content;
		internal byte[] data;
		public TextAsset() { content = ""; data = new byte[0]; }
		public TextAsset(string text) { content = text; data = System.Text.Encoding.UTF8.GetBytes(text); }
		public string text { get { return content; } }
		public byte[] bytes { get { return data; } }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".txt", ".bytes", ".csv", ".xml" };

		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			Object o;
			if (cache.TryGetValue(path, out o) && o) return o;
			string file = Path.Combine(Root, path);
			foreach (string ext in textExtensions)
				if (File.Exists(file + ext))
				{
					byte[] data = File.ReadAllBytes(file + ext);
					o = new TextAsset { content = System.Text.Encoding.UTF8.GetString(data), data = data, name = Path.GetFileName(path) };
				}
			if (o == null && File.Exists(file + ".json"))
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file + ".json")))
				{
					JsonElement alias;
					o = doc.RootElement.TryGetProperty("resource", out alias) ? Load(alias.GetString()) : PrefabReader.Read(doc.RootElement, Path.GetFileName(path));
				}
			}
			if (o != null) cache[path] = o;
			return o;
		}

		public static T Load<T>(string path) where T : Object { return Adapt(Load(path), typeof(T)) as T; }
		public static Object Load(string path, Type type) { return Adapt(Load(path), type); }
		/// <summary>
		/// The load happens at once and the request is already done when returned; Unity loads in
		/// the background and finishes over later frames.
		/// </summary>
		public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { asset = Load(path), isDone = true }; }
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type), isDone = true }; }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { asset = Load<T>(path), isDone = true }; }
		/// <summary>
		/// Frees nothing, and loaded objects stay in the cache; Unity unloads assets that are no
		/// longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		/// <summary>Writes an asset to a file in the asset format (stand-in only, as the editor saves a
		/// changed asset); the next Load of that path reads the file again.</summary>
		public static void Save(Object asset, string path, string file)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllText(file, AssetWriter.Write(asset));
			cache.Remove(path);
		}

		internal static string PathOf(Object o)
		{
			if (o is Component c) o = c.gameObject;
			foreach (KeyValuePair<string, Object> entry in cache)
				if (ReferenceEquals(entry.Value, o)) return entry.Key;
			return null;
		}

		internal static Object Adapt(Object o, Type type)
		{
			if (o == null || type.IsInstanceOfType(o)) return o;
			if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
			return null;
		}
	}

	static class AssetWriter
	{
		static readonly System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;

		internal static string Write(Object asset)
		{
			System.Text.StringBuilder b = new System.Text.StringBuilder();
			b.Append("{\"asset\": \"").Append(asset.GetType().Name).Append("\", \"fields\": ");
			Fields(b, asset, typeof(ScriptableObject));
			return b.Append("}\n").ToString();
		}

		// The fields Unity serializes: public ones and those marked SerializeField, not NonSerialized.
		static void Fields(System.Text.StringBuilder b, object o, Type stop)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = o.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
				fields.InsertRange(0, t.GetFields(flags).Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized));
			b.Append('{');
			for (int i = 0; i < fields.Count; i++)
			{
				if (i > 0) b.Append(", ");
				b.Append('"').Append(fields[i].Name).Append("\": ");
				Value(b, fields[i].GetValue(o));
			}
			b.Append('}');
		}

		static void Value(System.Text.StringBuilder b, object v)
		{
			if (v == null) b.Append("null");
			else if (v is string s) b.Append(JsonSerializer.Serialize(s));
			else if (v is bool x) b.Append(x ? "true" : "false");
			else if (v is Enum) b.Append('"').Append(v).Append('"');
			else if (v is float f) b.Append(f.ToString("0.####", inv));
			else if (v is double d) b.Append(d.ToString("0.####", inv));
			else if (v.GetType().IsPrimitive) b.Append(System.Convert.ToString(v, inv));
			else if (v is Vector2 v2) Numbers(b, v2.x, v2.y);
			else if (v is Vector3 v3) Numbers(b, v3.x, v3.y, v3.z);
			else if (v is Vector4 v4) Numbers(b, v4.x, v4.y, v4.z, v4.w);
			else if (v is Quaternion q) Numbers(b, q.x, q.y, q.z, q.w);
			else if (v is Color c) Numbers(b, c.r, c.g, c.b, c.a);
			else if (v is Rect r) Numbers(b, r.x, r.y, r.width, r.height);
			else if (v is Object o)
			{
				string path = Resources.PathOf(o);
				// An object not loaded through Resources is written as a placeholder, not as a
				// reference to that object as Unity saves it.
				b.Append(path != null ? "{\"resource\": " + JsonSerializer.Serialize(path) + "}" : "{\"placeholder\": true}");
			}
			else if (v is IList list)
			{
				b.Append('[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0) b.Append(',');
					// Objects of a serializable class go one to a line.
					if (list[i] != null && !list[i].GetType().IsPrimitive && !(list[i] is string) && !(list[i] is Enum)) b.Append("\n ");
					Value(b, list[i]);
				}
				b.Append(']');
			}
			else Fields(b, v, null);
		}

		static void Numbers(System.Text.StringBuilder b, params float[] n)
		{
			b.Append('[').Append(string.Join(", ", n.Select(x => x.ToString("0.####", inv)))).Append(']');
		}
	}

	static class PrefabReader
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static Type FindType(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			foreach (Assembly a in AllAssemblies())
			{
				Type[] all;
				try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
				t = all.FirstOrDefault(x => x.FullName == name) ?? all.FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x));
				if (t != null) break;
			}
			if (t == null) throw new InvalidDataException("No class named " + name);
			types[name] = t;
			return t;
		}

		// The loaded assemblies and those they reference, loaded as needed.
		static IEnumerable<Assembly> AllAssemblies()
		{
			List<Assembly> found = AppDomain.CurrentDomain.GetAssemblies().ToList();
			for (int i = 0; i < found.Count; i++)
				foreach (AssemblyName n in found[i].GetReferencedAssemblies())
					if (!found.Any(a => a.FullName == n.FullName))
						try { found.Add(Assembly.Load(n)); } catch (Exception) { }
			return found;
		}

		internal static Object Read(JsonElement e, string name)
		{
			JsonElement v;
			if (e.TryGetProperty("asset", out v))
			{
				Type t = FindType(v.GetString());
				Object asset = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.CreateInstance(t) : (Object)Activator.CreateInstance(t);
				asset.name = name;
				if (e.TryGetProperty("fields", out v)) SetFields(asset, v, null);
				return asset;
			}
			List<Action> fieldSetters = new List<Action>();
			GameObject root = Build(e, fieldSetters, null);
			if (!e.TryGetProperty("name", out v)) root.name = name;
			foreach (Action a in fieldSetters) a();
			return root;
		}

		static GameObject Build(JsonElement e, List<Action> setters, GameObject root)
		{
			JsonElement v;
			GameObject g = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject", true);
			if (root == null) root = g;
			if (e.TryGetProperty("active", out v)) g.selfActive = v.GetBoolean();
			if (e.TryGetProperty("tag", out v)) g.tag = v.GetString();
			if (e.TryGetProperty("layer", out v)) g.layer = v.GetInt32();
			if (e.TryGetProperty("components", out v))
				foreach (JsonElement ce in v.EnumerateArray())
				{
					string typeName = ce.GetProperty("type").GetString();
					Component c = typeName == "Transform" ? g.transform : CreateComponent(g, FindType(typeName));
					JsonElement f;
					if (ce.TryGetProperty("enabled", out f) && c is Behaviour b) b.enabled = f.GetBoolean();
					if (ce.TryGetProperty("fields", out f))
					{
						JsonElement fields = f.Clone();
						GameObject r = root;
						setters.Add(() => SetFields(c, fields, r));
					}
				}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement child in v.EnumerateArray())
				{
					GameObject cg = Build(child, setters, root);
					cg.transform.parentTransform = g.transform;
					g.transform.children.Add(cg.transform);
				}
			return g;
		}

		static Component CreateComponent(GameObject g, Type t)
		{
			Component c = (Component)Activator.CreateInstance(t);
			c.owner = g;
			Cloner.FillSerializable(c);
			g.components.Add(c);
			return c;
		}

		static void SetFields(object target, JsonElement fields, GameObject root)
		{
			foreach (JsonProperty p in fields.EnumerateObject())
			{
				MemberInfo m = FindMember(target.GetType(), p.Name);
				if (m == null) throw new InvalidDataException(target.GetType().Name + " has no field " + p.Name);
				if (m is FieldInfo fi) fi.SetValue(target, Convert(p.Value, fi.FieldType, root));
				else ((PropertyInfo)m).SetValue(target, Convert(p.Value, ((PropertyInfo)m).PropertyType, root));
			}
		}

		static MemberInfo FindMember(Type type, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null; t = t.BaseType)
			{
				MemberInfo m = (MemberInfo)t.GetField(name, flags) ?? t.GetProperty(name, flags);
				if (m != null && (!(m is PropertyInfo pi) || pi.CanWrite)) return m;
			}
			return null;
		}

		static object Convert(JsonElement e, Type t, GameObject root)
		{
			var inv = System.Globalization.CultureInfo.InvariantCulture;
			if (e.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t == typeof(bool)) return e.GetBoolean();
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt32());
			if (t.IsPrimitive) return System.Convert.ChangeType(e.GetDouble(), t, inv);
			if (t == typeof(Vector2)) return new Vector2(N(e, 0), N(e, 1));
			if (t == typeof(Vector3)) return new Vector3(N(e, 0), N(e, 1), N(e, 2));
			if (t == typeof(Vector4)) return new Vector4(N(e, 0), N(e, 1), N(e, 2), N(e, 3));
			if (t == typeof(Quaternion)) return e.GetArrayLength() == 3 ? Quaternion.Euler(N(e, 0), N(e, 1), N(e, 2)) : new Quaternion(N(e, 0), N(e, 1), N(e, 2), N(e, 3));
			if (t == typeof(Color)) return new Color(N(e, 0), N(e, 1), N(e, 2), e.GetArrayLength() > 3 ? N(e, 3) : 1f);
			if (t == typeof(Rect)) return new Rect(N(e, 0), N(e, 1), N(e, 2), N(e, 3));
			if (t.IsArray)
			{
				Type et = t.GetElementType();
				Array a = Array.CreateInstance(et, e.GetArrayLength());
				int i = 0;
				foreach (JsonElement x in e.EnumerateArray()) a.SetValue(Convert(x, et, root), i++);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement x in e.EnumerateArray()) list.Add(Convert(x, t.GetGenericArguments()[0], root));
				return list;
			}
			JsonElement v;
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (e.TryGetProperty("resource", out v)) return Resources.Load(v.GetString(), t);
				if (e.TryGetProperty("child", out v))
				{
					Transform found = v.GetString() == "" ? root.transform : root.transform.Find(v.GetString());
					if (found == null) throw new InvalidDataException("No child " + v.GetString() + " in " + root.name);
					return t == typeof(GameObject) ? found.gameObject : t == typeof(Transform) ? (object)found : found.gameObject.GetComponent(t);
				}
				if (e.TryGetProperty("placeholder", out v)) return Placeholder(t);
				throw new InvalidDataException("An object field takes resource, child or placeholder");
			}
			object o = Activator.CreateInstance(t, true);
			SetFields(o, e, root);
			return o;
		}

		static float N(JsonElement e, int i) { return (float)e[i].GetDouble(); }

		static Object Placeholder(Type t)
		{
			if (t == typeof(GameObject)) return new GameObject("placeholder", true);
			if (typeof(Component).IsAssignableFrom(t))
			{
				GameObject g = new GameObject("placeholder", true);
				return t == typeof(Transform) ? g.transform : CreateComponent(g, t);
			}
			Object o = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.CreateInstance(t) : (Object)Activator.CreateInstance(t);
			o.name = "placeholder";
			return o;
		}
	}
}
