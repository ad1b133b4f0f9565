/*
 * Draws a cue countdown as five bars plus a title label that pulses around a target alpha.
 * InGamePoints sets the text with SetTitle, the bars with renderState each frame, and may lower
 * the target through TitleTargetAlpha.
 */
using UnityEngine;

public class TimerPoints : MonoBehaviour
{
    public UIWidget[] barre;

    public UILabel title;

    float targetAlpha;

    public float TitleTargetAlpha
    {
        set { targetAlpha = value; }
    }

    void Update()
    {
        // Alpha swings from targetAlpha to 4 × targetAlpha three times per second, so 0.2 gives
        // 0.2 to 0.8 and 0 keeps the title hidden.
        title.alpha = Mathf.Abs(Mathf.Cos(Time.time * Mathf.PI * 3)) * targetAlpha * 3f + targetAlpha;
    }

    public void SetTitle(string labelText, float alpha, bool immediate)
    {
        title.text = labelText;
        // Sets current and target alpha together, so the label needs no ramp; only non-immediate
        // calls pass it to NGUIPop.MakePop.
        targetAlpha = title.alpha = alpha;

        if(!immediate)
            NGUIPop.MakePop(title);
    }

    /// <summary>
    /// A lit bar moves right one step per 0.2 of state, with a fading trail behind it; 0.7 gives
    /// 0.4, 0.6, 0.8, 0.2, 0.2. Exactly 0 dims all bars, while 1 or more, or any negative value,
    /// lights the last one. barre needs at least five entries.
    /// </summary>
    public void renderState(float state)
    {
        if(state == 0)
        {
            barre[0].alpha = 0.2f;
            barre[1].alpha = 0.2f;
            barre[2].alpha = 0.2f;
            barre[3].alpha = 0.2f;
            barre[4].alpha = 0.2f;
            return;
        }
        if(state > 0 && state < 0.4f)
        {
            barre[0].alpha = 0.8f;
            barre[1].alpha = 0.2f;
            barre[2].alpha = 0.2f;
            barre[3].alpha = 0.2f;
            barre[4].alpha = 0.2f;
            return;
        }
        if(state >= 0.4f && state < 0.6f)
        {
            barre[0].alpha = 0.6f;
            barre[1].alpha = 0.8f;
            barre[2].alpha = 0.2f;
            barre[3].alpha = 0.2f;
            barre[4].alpha = 0.2f;
            return;
        }
        if(state >= 0.6f && state < 0.8f)
        {
            barre[0].alpha = 0.4f;
            barre[1].alpha = 0.6f;
            barre[2].alpha = 0.8f;
            barre[3].alpha = 0.2f;
            barre[4].alpha = 0.2f;
            return;
        }
        if(state >= 0.8f && state < 1)
        {
            barre[0].alpha = 0.2f;
            barre[1].alpha = 0.4f;
            barre[2].alpha = 0.6f;
            barre[3].alpha = 0.8f;
            barre[4].alpha = 0.2f;
            return;
        }

        barre[0].alpha = 0.2f;
        barre[1].alpha = 0.2f;
        barre[2].alpha = 0.4f;
        barre[3].alpha = 0.6f;
        barre[4].alpha = 0.8f;
    }
}
