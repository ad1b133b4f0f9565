/*
 * Makes sure the main expansion file is on the device before the intro scene loads. When the file
 * path is missing, Start requests a fetch. loadLevel polls until the path appears, opens the file
 * through WWW and loads the scene. On failure the button returns, and Download restarts the same
 * fetch-and-poll path.
 */
using System.Collections;
using UnityEngine;

public class OOBDownload : MonoBehaviour {

    public UILabel Label;
	public GameObject BtnDownload;

    string expPath;
    string logtxt;
    bool downloadStarted = false;

    // Use this for initialization
    void Start() {
        // Keeps the screen from dimming or sleeping while the file is fetched.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (expPath == null) {
            Label.text = "External storage is not available!";
			if(BtnDownload.activeSelf)
				BtnDownload.SetActive(false);
		}
        else {
            var mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            if (mainPath == null) {
                GooglePlayDownloader.FetchOBB();
                StartCoroutine(loadLevel());
            }
            else
                StartCoroutine(loadLevel());
        }
    }

    protected IEnumerator loadLevel() {
		if(BtnDownload.activeSelf)
			BtnDownload.SetActive(false);
		
        string mainPath;
        do {
            // Checks every half second with no time limit, so it waits for as long as the path
            // stays null.
            yield return new WaitForSeconds(0.5f);
            mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
        } while (mainPath == null);

        // Only the first coroutine to get past the wait opens the file; a second one started by
        // Download in the meantime goes straight to the scene load.
        if (!downloadStarted) {
            downloadStarted = true;

            var uri = "file://" + mainPath;
            Debug.Log(uri);
            var www = WWW.LoadFromCacheOrDownload(uri, 0);
            yield return www;

            Debug.Log("Fine www");
            // On a load error the scene stays put, the error is logged and the button comes back
            // for another try.
            if (www.error == null)
                Application.LoadLevel("intro");
            else {
                Debug.Log(www.error);
                downloadStarted = false;
                BtnDownload.SetActive(true);
            }
        }

        else
            Application.LoadLevel("intro");
    }

    public void Download() {
		if(BtnDownload.activeSelf)
			BtnDownload.SetActive(false);
		
        GooglePlayDownloader.FetchOBB();
        StartCoroutine(loadLevel());
    }
}
