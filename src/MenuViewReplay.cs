/*
 * Drives replay playback of the active level from a menu. Opening the view switches the game into
 * replay mode and starts replay 0. The numbered play buttons restart playback from a chosen replay
 * index. Back stops playback, leaves replay mode and loads the level's win view or the end view.
 * Update moves a progress thumb across the screen each frame.
 */
using UnityEngine;

public class MenuViewReplay : MenuView
{
    public UILabel CameraTitle;

    public Transform ThumbReplay;

    public GameObject BtnRecStart;

    public GameObject BtnRecStop;

    private UIRoot mRoot;

    public override void InitView()
    {
        base.InitView();
        this.mRoot = NGUITools.FindInParents<UIRoot>(base.gameObject);
        this.BtnRecStart.SetActive(false);
        this.BtnRecStop.SetActive(false);
        Master.Replay = true;
        Level.ActiveLevel.InitReplay(0);
        Level.ActiveLevel.StartReplay();
    }

    public void Back()
    {
        Level.ActiveLevel.StopReplay();
        Master.Replay = false;
        // Sets timeScale to zero so game time stays frozen while the next view is shown.
        Time.timeScale = 0f;
        if (Master.GameState == eGameState.WIN)
            MenuMaster.instance.LoadView(Level.ActiveLevel.WinViewName);
        else
            MenuMaster.instance.LoadView("End");
    }

    public void Restart()
    {
        Level.ActiveLevel.InitReplay(0);
        Level.ActiveLevel.StartReplay();
    }

    public void PlayPause()
    {
        Level.ActiveLevel.PlayPauseReplay();
    }

    public void View()
    {
        Level.ActiveLevel.NextReplayCamera();
    }

    public void replay_play1Click()
    {
        // Each numbered button calls DopplerSupport.Reset and then starts the replay at one less
        // than its number, so play1 loads replay 0 and play5 loads replay 4.
        DopplerSupport.Reset();
        Level.ActiveLevel.InitReplay(0);
        Level.ActiveLevel.StartReplay();
    }

    public void replay_play2Click()
    {
        DopplerSupport.Reset();
        Level.ActiveLevel.InitReplay(1);
        Level.ActiveLevel.StartReplay();
    }

    public void replay_play3Click()
    {
        DopplerSupport.Reset();
        Level.ActiveLevel.InitReplay(2);
        Level.ActiveLevel.StartReplay();
    }

    public void replay_play4Click()
    {
        DopplerSupport.Reset();
        Level.ActiveLevel.InitReplay(3);
        Level.ActiveLevel.StartReplay();
    }

    public void replay_play5Click()
    {
        DopplerSupport.Reset();
        Level.ActiveLevel.InitReplay(4);
        Level.ActiveLevel.StartReplay();
    }

    private void Update()
    {
        // Width visible under the UI root in its own units, equal to two divided by the root's
        // scale, times the screen aspect; a 1920x1080 screen with scale 0.002 gives 500 * 2 *
        // 1.778 ≈ 1778.
        float visibleWidth = 1f / this.mRoot.transform.localScale.x * 2f * Screen.width / Screen.height;
        // Fraction of the replay already played. Casting the index to float first keeps the
        // division from being integer division. The cast to Level_Replay throws if the active
        // level is another type.
        float progress = (float)((Level_Replay)Level.ActiveLevel).replayIndex / ((Level_Replay)Level.ActiveLevel).ReplayFrameCount;
        // Keeps the thumb 24 units inside each screen edge; with a width of 1000 and progress 0.5,
        // x is -500 + 24 + 952 * 0.5 = 0.
        this.ThumbReplay.localPosition = new Vector3(-visibleWidth / 2f + 24f + (visibleWidth - 48f) * progress, this.ThumbReplay.localPosition.y, this.ThumbReplay.localPosition.z);
    }

    public void RecStart()
    {
    }

    public void RecStop()
    {
    }
}
