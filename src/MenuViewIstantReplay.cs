/*
 * On open, starts the active level's instant replay from its InstantReplayStartFrom point. Skip
 * stops the replay, freezes game time with Time.timeScale 0, and opens the level's win view after
 * a win or the "End" view otherwise.
 */
using UnityEngine;

public class MenuViewIstantReplay : MenuView {
	
	public override void InitView(){
		base.InitView();
		
		Master.Replay = true;
		Level.ActiveLevel.InitIstantReplay(Level.ActiveLevel.InstantReplayStartFrom);
		Level.ActiveLevel.StartReplay();
	}

    public void Skip()
    {
		Level.ActiveLevel.StopReplay();

        Master.Replay = false;
        Time.timeScale = 0;

        if( Master.GameState == eGameState.WIN )
        {
            MenuMaster.instance.LoadView(Level.ActiveLevel.WinViewName);
        }
        else
        {
            MenuMaster.instance.LoadView("End");
        }
    }

}
