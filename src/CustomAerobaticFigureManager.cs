/*
 * Keeps the player's own figures as JSON files in one folder, created on demand, under a lazily
 * created shared instance. An index file keeps the figures' file names in list order. Each name
 * also names an info file and a maneuvers file. Loading reads the index, then each figure's info
 * file. Saving writes the index, then every info file. Info and maneuvers pass through shared
 * settings that write public fields and turn vectors into arrays; the index is a plain string list
 * and uses default settings.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

/// <summary>
/// Keeps the player's own figures in files under Application.persistentDataPath/CustomFigures: an
/// index of the figures' file names in list order, each figure's info, and each figure's recorded
/// maneuvers (one Maneuver.Serializable per role).
/// </summary>
public class CustomAerobaticFigureManager
{
	static CustomAerobaticFigureManager instance;

	static readonly JsonSerializerSettings settings = new JsonSerializerSettings
	{
		ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
		ContractResolver = new FieldResolver(),
		Converters = { new VectorConverter() }
	};

	public static CustomAerobaticFigureManager GetInstance()
	{
		if (instance == null)
			instance = new CustomAerobaticFigureManager();
		return instance;
	}

	string Folder
	{
		get
		{
			// Directory.CreateDirectory does nothing when the folder exists. Every path below is
			// built through this getter, so writes never find the folder missing, even just after
			// DeleteAllCustomAerobaticFigures.
			string folder = Path.Combine(Application.persistentDataPath, "CustomFigures");
			Directory.CreateDirectory(folder);
			return folder;
		}
	}

	string IndexFile { get { return Path.Combine(Folder, "index.json"); } }
	string InfoFile(CustomAerobaticFigureInfo info) { return Path.Combine(Folder, info.fileName + ".info.json"); }
	string ManeuversFile(CustomAerobaticFigureInfo info) { return Path.Combine(Folder, info.fileName + ".maneuvers.json"); }

	public void LoadCustomAerobaticFigureInfos(out List<CustomAerobaticFigureInfo> infos)
	{
		infos = new List<CustomAerobaticFigureInfo>();
		if (!File.Exists(IndexFile))
			return;
		// Names whose info file is gone are skipped, so the list returned can be shorter than the
		// index.
		foreach (string fileName in JsonConvert.DeserializeObject<List<string>>(File.ReadAllText(IndexFile)))
		{
			string file = Path.Combine(Folder, fileName + ".info.json");
			if (File.Exists(file))
				infos.Add(JsonConvert.DeserializeObject<CustomAerobaticFigureInfo>(File.ReadAllText(file), settings));
		}
	}

	public void SaveCustomAerobaticFigureInfos(List<CustomAerobaticFigureInfo> infos)
	{
		// The index is rebuilt from the list, so a figure dropped from the list leaves the index,
		// but its files stay until deleted separately.
		File.WriteAllText(IndexFile, JsonConvert.SerializeObject(infos.Select(i => i.fileName).ToList()));
		foreach (CustomAerobaticFigureInfo info in infos)
			SaveCustomAerobaticFigureInfo(info);
	}

	public void SaveCustomAerobaticFigureInfo(CustomAerobaticFigureInfo info)
	{
		File.WriteAllText(InfoFile(info), JsonConvert.SerializeObject(info, settings));
	}

	public void DeleteCustomAerobaticFigureInfo(CustomAerobaticFigureInfo info)
	{
		// Only the info file goes; the maneuvers file and the index entry are handled by their own
		// calls.
		File.Delete(InfoFile(info));
	}

	public bool ExistSavedCustomAerobaticFigureManeuvers(CustomAerobaticFigureInfo info)
	{
		return File.Exists(ManeuversFile(info));
	}

	public void DeleteCustomAerobaticFigureManeuvers(CustomAerobaticFigureInfo info)
	{
		File.Delete(ManeuversFile(info));
	}

	/// <summary>Saves the recorded roles; a null slot is a role not recorded.</summary>
	public void SaveCustomAerobaticFigureManeuvers(CustomAerobaticFigureInfo info, Maneuver[] maneuvers)
	{
		List<Maneuver.Serializable> roles = new List<Maneuver.Serializable>();
		// The slot index is the role: a three-slot array with slot 1 null writes two entries,
		// tagged role 0 and role 2.
		for (int i = 0; i < maneuvers.Length; i++)
			if (maneuvers[i] != null)
				roles.Add(new Maneuver.Serializable(maneuvers[i], (Maneuver.Role)i));
		File.WriteAllText(ManeuversFile(info), JsonConvert.SerializeObject(roles, settings));
	}

	/// <summary>One slot per role, null where the role has no recording; each flies its role's object.</summary>
	public void LoadCustomAerobaticFigureManeuvers(CustomAerobaticFigureInfo info, GameObject[] flyObjects, out Maneuver[] maneuvers)
	{
		maneuvers = new Maneuver[3];
		if (!ExistSavedCustomAerobaticFigureManeuvers(info))
			return;
		// Each entry returns to its role's slot. A role with no matching object in flyObjects, or
		// a null flyObjects, gets a null object: with two objects, role 2 gets null.
		foreach (Maneuver.Serializable role in JsonConvert.DeserializeObject<List<Maneuver.Serializable>>(File.ReadAllText(ManeuversFile(info)), settings))
			maneuvers[(int)role.role] = new Maneuver(role, flyObjects != null && (int)role.role < flyObjects.Length ? flyObjects[(int)role.role] : null);
	}

	public void DeleteAllCustomAerobaticFigures()
	{
		// Recursive delete removes the index and every figure's files; the getter creates the
		// folder first, so it always exists here.
		Directory.Delete(Folder, true);
	}

	// Public fields, as Unity serializes them; classes without a parameterless constructor are made
	// empty and then filled.
	class FieldResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
	{
		public FieldResolver()
		{
			// Serializable types such as CustomAerobaticFigureInfo are written through their
			// public members, not every field.
			IgnoreSerializableAttribute = true;
		}

		protected override Newtonsoft.Json.Serialization.JsonObjectContract CreateObjectContract(System.Type t)
		{
			Newtonsoft.Json.Serialization.JsonObjectContract contract = base.CreateObjectContract(t);
			// Without a parameterless constructor, no constructor runs: GetUninitializedObject
			// makes a blank instance, with field initializers skipped, and the JSON then fills it.
			if (t.GetConstructor(System.Type.EmptyTypes) == null)
			{
				contract.OverrideCreator = null;
				contract.CreatorParameters.Clear();
				contract.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			}
			return contract;
		}
	}

	// Unity's vectors and rotations as arrays of their components.
	class VectorConverter : JsonConverter
	{
		public override bool CanConvert(System.Type t)
		{
			return t == typeof(Vector3) || t == typeof(Quaternion);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			// A Vector3 becomes [x, y, z], a Quaternion [x, y, z, w].
			float[] v = value is Vector3 p ? new[] { p.x, p.y, p.z } : new[] { ((Quaternion)value).x, ((Quaternion)value).y, ((Quaternion)value).z, ((Quaternion)value).w };
			serializer.Serialize(writer, v);
		}

		public override object ReadJson(JsonReader reader, System.Type t, object existing, JsonSerializer serializer)
		{
			float[] v = serializer.Deserialize<float[]>(reader);
			// CanConvert admits only these two types, so anything but Vector3 here is a
			// Quaternion.
			return t == typeof(Vector3) ? (object)new Vector3(v[0], v[1], v[2]) : new Quaternion(v[0], v[1], v[2], v[3]);
		}
	}
}
