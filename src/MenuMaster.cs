using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Opens one MenuView at a time among its child views, keeping the names of those left behind so
/// that Back returns along them.
/// </summary>
public class MenuMaster : MonoBehaviour
{
	public static MenuMaster instance;

	public string StartView;

	// Activated to start loading the selected level.
	public GameObject LoadingBriefing;

	public MenuView[] Views;

	MenuView currentView;
	readonly List<string> history = new List<string>();
	bool loadingLevel;

	// The view opened last; another may stay shown under it.
	public MenuView CurrentView
	{
		get { return currentView; }
	}

	protected virtual void Awake()
	{
		instance = this;
		if (Views == null || Views.Length == 0)
			Views = GetComponentsInChildren<MenuView>(true);
	}

	protected virtual void Start()
	{
		if (!string.IsNullOrEmpty(StartView))
			LoadView(StartView);
	}

	// Once LoadingBriefing shows, the selected play box's level scene is loaded.
	protected virtual void Update()
	{
		if (LoadingBriefing != null && LoadingBriefing.activeSelf && !loadingLevel)
		{
			loadingLevel = true;
			PlaySceneLevel(Master.SelectedPlayBox.sceneName);
		}
	}

	public MenuView GetView(string viewName)
	{
		return Views.FirstOrDefault(v => v.name == viewName);
	}

	public void LoadView(string viewName)
	{
		OpenView(viewName, true);
	}

	// Views have no transition to wait for, so this opens the view at once like LoadView.
	public void LoadViewImmediate(string viewName)
	{
		OpenView(viewName, true);
	}

	public void Back()
	{
		if (history.Count == 0)
			return;
		string previous = history[history.Count - 1];
		history.RemoveAt(history.Count - 1);
		OpenView(previous, false);
	}

	void OpenView(string viewName, bool remember)
	{
		MenuView view = GetView(viewName);
		if (view == null)
		{
			Debug.LogError("MenuMaster: no view named " + viewName);
			return;
		}
		if (currentView != null && currentView != view)
		{
			if (remember)
				history.Add(currentView.name);
			currentView.gameObject.SetActive(false);
		}
		currentView = view;
		view.gameObject.SetActive(true);
		view.InitView();
	}

	/// <summary>
	/// Loads a scene through the LoadScene view when this menu has one, else at once.
	/// </summary>
	public static void PlaySceneLevel(string sceneName)
	{
		MenuViewLoadScene.SceneName = sceneName;
		if (instance != null && instance.GetView("LoadScene") != null)
			instance.LoadView("LoadScene");
		else
			SceneManager.LoadScene(sceneName);
	}
}
