/*
 * A level step that shows its intro through RCinemaIntro on Init and counts as accomplished once
 * that intro reaches its FadeOut state.
 */
using UnityEngine;

public class LevelStep_CinemaIntro : LevelStep 
{
	private bool started;
	private string intro;

	public LevelStep_CinemaIntro(string _intro) 
	{
		intro = _intro;
	}

	public override void Init ()
	{
		RCinemaIntro.instance.ShowIntro(intro);
		started = true;
		base.Init ();
	}

	public override void Update ()
	{
		base.Update ();
		Accomplished = started && RCinemaIntro.instance.CurrentState == RCinemaIntro.State.FadeOut;
	}
}
