// Stand-in for the Google Play expansion-file (OBB) downloader: this device has no external
// storage, so there is no expansion path and nothing is fetched.
using UnityEngine;

public static class GooglePlayDownloader
{
	public static string GetExpansionFilePath()
	{
		return null;
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return null;
	}

	public static void FetchOBB()
	{
		Debug.Log("GooglePlayDownloader: no external storage to fetch into");
	}
}
