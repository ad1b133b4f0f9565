/*
 * Lazily reads build, version and distribution codes from the semicolon-separated "buildcode" text
 * resource on first property access and caches them in static fields.
 */
using UnityEngine;

public class DynamicBuildCode {

	private static string _versionCode; 
	private static string _distributionCode; 
	public static string BuildCode { 
		get {
			if(_buildCode == null)
			{
				load();
			}
			return _buildCode;
		}
	} 

	public static string VersionCode { 
		get {
			if(_buildCode == null)
			{
				load();
			}
			return _versionCode;
		}
	} 

	public static string DistributionCode { 
		get {
			if(_distributionCode == null)
			{
				load();
			}
			return _distributionCode;
		}
		set{
			_distributionCode = value;
		}
	} 

	private static string _buildCode =null;
	private static void load()
	{
		TextAsset buildCodeText = Resources.Load("buildcode") as TextAsset;
		// If the resource is missing, the fields stay null, so each later access tries loading
		// again.
		if(buildCodeText != null)
		{
			string[] buildCodeSplit = buildCodeText.text.Split(';');
			_buildCode = buildCodeSplit[0];
			_versionCode = buildCodeSplit[1];
			// For example, "A;B" yields build "A", version "B" and distribution "1".
			if(buildCodeSplit.Length > 2)
			{
				_distributionCode = buildCodeSplit[2];
			}
			else
			{
				_distributionCode = "1";
			}
		}
	}
}
