using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class RemoteIntroAds : MonoBehaviour
{
	public string UrlTarget;
	protected string urlTarget = string.Empty;
	
	private void Awake ()
	{
		urlTarget = UrlTarget;

		// A saved version that differs from the current build discards the stored banner, so the
		// inspector URL is used.
		if(DynamicBuildCode.VersionCode!=PlayerPrefs.GetString("Version",string.Empty))
		{
			PlayerPrefs.DeleteKey("Remote_Banner");
		}
		
		string remoteBanner = PlayerPrefs.GetString("Remote_Banner", string.Empty);
		Debug.Log(remoteBanner);
		if(!string.IsNullOrEmpty(remoteBanner))
		{	
			try
			{
				// The stored value is "target URL;image URL". If it has no ';', parts[1] throws,
				// and the catch restores UrlTarget.
				string [] parts = remoteBanner.Split(';');
				
				urlTarget = parts[0];
				
				StartCoroutine(loadImage(parts[1]));
			}
			catch(Exception ex)
			{
				urlTarget = UrlTarget;
				Debug.Log(ex.ToString());

			}
		}
	}

	private void Update ()
	{
		if (!Master.InputKeyboard)
		{
			if (Input.touchCount > 0)
			{
				// Disabling the component stops Update, so the URL is opened only once.
				enabled = false;
				Application.OpenURL(urlTarget);
			}
		}
		else if (Input.GetMouseButtonDown(0))
		{
			enabled = false;
			Application.OpenURL(urlTarget);
		}
	}

	private IEnumerator loadImage(string imageUrl)
	{	
		// The title keeps its leading '/': an image URL ending in "/ad.jpg" gives "/ad.jpg".
		string filetitle = imageUrl.Substring(imageUrl.LastIndexOf("/"));
		Debug.Log(filetitle);
		if(!string.IsNullOrEmpty(filetitle))
		{
			string filename = string.Format("{0}/{1}.png", Application.persistentDataPath, filetitle);
		
			// The first run downloads the image, shows it and caches it as a PNG; later runs load
			// that cached file instead.
			if(!File.Exists(filename))
			{
				Debug.Log("save");	
				WWW www = new WWW(imageUrl);
				yield return www;
				
				if(string.IsNullOrEmpty(www.error))
				{			
					Texture2D image = www.texture;	
					GetComponent<UITexture>().mainTexture = image;
					var bytes = image.EncodeToPNG();
					File.WriteAllBytes(filename, bytes);	
				}
			}
			else
			{
				Debug.Log("load");
				WWW www = new WWW("file:///"+filename);
				yield return www;
				
				if(string.IsNullOrEmpty(www.error))
				{			
					Texture2D image = www.texture;
					GetComponent<UITexture>().mainTexture = image;
				}
			}
		}
	}
	
}
