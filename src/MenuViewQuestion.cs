/*
 * Shows a yes/no prompt whose text is looked up from the static questionKey, and forwards Yes and
 * No presses to whichever static delegates the caller set beforehand.
 */
using UnityEngine;

public class MenuViewQuestion : MenuView
{
    public delegate void YesNoDelegate();

    public static string questionKey;

    public static YesNoDelegate YesDelegate;

    public static YesNoDelegate NoDelegate;

    public UILabel question;

    public override void InitView()
    {
        question.text = Localization.Get(questionKey);
        base.InitView();
    }

    public void Yes()
    {
        if (YesDelegate != null)
            YesDelegate();
    }

    public void No()
    {
        if (NoDelegate != null)
            NoDelegate();
    }
}
