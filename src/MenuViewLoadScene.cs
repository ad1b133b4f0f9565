/*
 * Loads the scene named by the static SceneName 0.2 seconds after the view opens, so SceneName
 * must be set first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuViewLoadScene : MenuView
{
    public static string SceneName;

    public override void InitView()
    {
        base.InitView();
        Invoke("LoadScene", 0.2f);
    }

    void LoadScene()
    {
        SceneManager.LoadScene(SceneName);
    }
}
