/*
 * Prepares the main menu scene when it starts. It resumes normal time, releases unused assets,
 * loads play boxes and makes sure a Manager object exists. It then opens the view to show, starts
 * menu music and, when ads are enabled, loads the banners.
 */
using UnityEngine;

public class MenuMasterMenu : MenuMaster
{
	protected override void Start()
	{
		MenuUtils.StopActivityIndicator();
		Time.timeScale = 1.0f;
		Resources.UnloadUnusedAssets();
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		
		PlayBox.LoadPlayBoxes();
		
		// The Manager prefab is created only if none exists, so returning to this scene does not
		// make duplicates.
		if (GameObject.Find("Manager") == null)
		{
			GameObject manager = (GameObject)Instantiate(Resources.Load("Menu/Manager"));
			manager.name = "Manager";
		}
		
		// A menu remembered in Master.ActiveMenu is restored first; StartView is used only when
		// none is stored.
		if (string.IsNullOrEmpty(Master.ActiveMenu))
		{
			if (!string.IsNullOrEmpty(StartView))
				LoadView(StartView);
		}
		else
			LoadView(Master.ActiveMenu);
		
		MenuMusic.instance.GameMode = false;
		
		// On the first visit clips 0 and 1 are played; later visits play only clip 1.
		if (!Master.IntroMusicPlayed)
		{
			Master.IntroMusicPlayed = true;
			MenuMusic.instance.PlayClips(0, 1);
		}
		else
			MenuMusic.instance.PlayClip(1);

		GameObject iAD = GameObject.Find("iAD");
		if (iAD != null && Master.Ads)
		{
			iAD.GetComponent<iAD>().LoadBanner();
			iAD.GetComponent<iAD>().LoadInterstitialMenu();
		}
	}
}
