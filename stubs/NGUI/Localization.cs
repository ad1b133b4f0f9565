// Small working replacement for NGUI's Localization: reads the "Localization" CSV text asset
// (first row: KEY and the language names) and looks keys up in the current language.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string[]> entries;
	static string[] languages;
	static string current;

	public static string language
	{
		get { Load(); return current; }
		// Only the stored language changes here; NGUI also tells its widgets to localize again.
		set { Load(); current = value; PlayerPrefs.SetString("Language", value); }
	}

	static void Load()
	{
		if (entries != null) return;
		entries = new Dictionary<string, string[]>();
		languages = new string[0];
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null) return;
		List<string[]> rows = ParseCsv(asset.text);
		if (rows.Count == 0) return;
		languages = rows[0];
		// The language kept in PlayerPrefs, else the first one.
		current = PlayerPrefs.GetString("Language", languages.Length > 1 ? languages[1] : null);
		for (int i = 1; i < rows.Count; i++)
			if (rows[i].Length > 0 && rows[i][0] != "") entries[rows[i][0]] = rows[i];
	}

	public static bool Exists(string key) { Load(); return entries.ContainsKey(key); }

	public static string Get(string key)
	{
		Load();
		string[] row;
		if (key == null || !entries.TryGetValue(key, out row)) return key;
		int column = System.Array.IndexOf(languages, current);
		if (column < 1 || column >= row.Length || row[column] == "") column = 1;
		return column < row.Length ? row[column] : key;
	}

	static List<string[]> ParseCsv(string text)
	{
		List<string[]> rows = new List<string[]>();
		List<string> fields = new List<string>();
		System.Text.StringBuilder field = new System.Text.StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
				else if (c == '"') quoted = false;
				else field.Append(c);
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { fields.Add(field.ToString()); field.Clear(); }
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
				fields.Add(field.ToString()); field.Clear();
				rows.Add(fields.ToArray()); fields.Clear();
			}
			else field.Append(c);
		}
		if (field.Length > 0 || fields.Count > 0) { fields.Add(field.ToString()); rows.Add(fields.ToArray()); }
		return rows;
	}
}
