/*
 * Shows one entry in a list of promoted items. LoadItem fills the title, description and link.
 * Start then fetches the icon over the web when its name contains "http", or loads it from
 * Resources under Menu/More otherwise. LoadItem must run before Start, because Start reads the
 * stored icon name only once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class MoreBox : MonoBehaviour {
	public UITexture TexIcon;
	public UILabel LblTitle;
	public UILabel LblDescription;
	public string Url;
	string iconName = string.Empty;   

	// Use this for initialization
    void Start() {
        if (iconName.Contains("http")) {
            StartCoroutine(LoadIcon(iconName));
        }
        else
            TexIcon.mainTexture = (Texture2D) Resources.Load(string.Format("Menu/More/{0}", iconName));
	}

	public void LoadItem(string iconName, string title, string description, string url = "http://www.cyvavan.com") {
        this.iconName = iconName;
        LblTitle.text = title;
        LblDescription.text = description;
        Url = url;
	}

	IEnumerator LoadIcon(string icon) {
		WWW www = new WWW(icon);
		yield return www;
		if(string.IsNullOrEmpty(www.error))
			TexIcon.mainTexture = www.texture;
		www.Dispose();
	}

	public void ItemClick() { 
		// A click logs an analytics event keyed by the shown title, then opens the stored link.
		RAnalytics.CustomEvent("MoreChoose", new Dictionary<string, object> { {"product_name", LblTitle.text} });
		Application.OpenURL(Url);
	}    
}
