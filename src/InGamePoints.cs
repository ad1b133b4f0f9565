/*
 * Keeps the in-flight score display: while playing, each frame it adds up accuracy, adds points
 * scaled by a multiplier and counts a shown bonus up toward its total. It also runs a countdown
 * for queued control cues. NotifyAction queues a cue due 4 seconds later and shows it on the
 * TimerPoints timer. Update advances the front cue's countdown, pops its title when due, then
 * fades or blinks it out. GearPressed, RudderPressed and SmokeButtonPressed add a bonus for a
 * matching input near the due time, while the multiplier steps up or down as its progress bar
 * fills or empties.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class InGamePoints : MonoBehaviour {
    public enum ActionType {
        RudderLeft,
        RudderOff,
        RudderRight,
        GearDown,
        GearUp,
        SmokeOn,
        SmokeOff
    }

    /// <summary>
    /// One queued cue: changeTime is its due time in Time.time seconds, and gained marks a cue
    /// already scored, so it cannot score twice and its title is hidden instead of blinking after
    /// due.
    /// </summary>
    public class NextTimeAction {
        public ActionType type;
        public float changeTime;
        public bool gained;

        /// <summary>
        /// An enum value outside the seven listed falls through to "?".
        /// </summary>
        public string labelText {
            get {
                if(type == ActionType.GearDown)
                    return "GEAR DOWN";
                if(type == ActionType.GearUp)
                    return "GEAR UP";
                if(type == ActionType.SmokeOn)
                    return "SMOKE ON";
                if(type == ActionType.SmokeOff)
                    return "SMOKE OFF";
                if(type == ActionType.RudderOff)
                    return "RUDDER OFF";
                if(type == ActionType.RudderLeft)
                    return "RUDDER LEFT";
                if(type == ActionType.RudderRight)
                    return "RUDDER RIGHT";
                return "?";
            }
        }

        public override string ToString()
        {
            return string.Format("[NextTimeAction: spriteName={0} ActionType={1} changeTime={2}]", labelText, this.type, this.changeTime);
        }
    }

    public UISprite multiplierFiller;
    public UILabel multiplierLabel;
    public UILabel pointsLabel;
    public UILabel extraLabel;
    public Gradient colors;
    public UISprite starsFiller;

    public GameObject progressBar;
    public GameObject progressBarStarsMode0;
    public GameObject progressBarStarsMode1;
    public GameObject progressBarStarsMode2;

    /// <summary>
    /// Fill of the multiplier bar, normally 0 to 1; going above 1 raises the multiplier and going
    /// below 0 lowers it.
    /// </summary>
    float progress = 0;
    /// <summary>
    /// Starts at 0 and becomes 1 in Start; presentMultiplier then keeps it between 1 and 99.
    /// </summary>
    int multiplier = 0;
    [HideInInspector]
    public int points = 0;
    [HideInInspector]
    public int extra = 0;
    [HideInInspector]
    public float totalAccuracy = 0;
    [HideInInspector]
    public float timeAccuracy = 0;

    public float AverageAccuracy {
        // Before any scored frame both are 0, and the float division gives NaN.
        get { return totalAccuracy / timeAccuracy; }
    }

    [HideInInspector]
    public bool manageSmoke = true;

    int currentextra = 0;

    TweenColor tc;
    TweenScale ts;

    AudioSource audioSource;

    /// <summary>
    /// Caches the audio source and the multiplier label's color and scale tweens that
    /// presentMultiplier replays, so Awake must run before any multiplier change.
    /// </summary>
    void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = 0.2f;
        tc = multiplierLabel.GetComponent<TweenColor>();
        ts = multiplierLabel.GetComponent<TweenScale>();
    }

    void Start() {
        // Steps the multiplier from 0 to 1 without sound, which also sets progress to 0 and the
        // label to x1.
        presentMultiplier(1, false);

        // The timer starts with all bars dim and an empty title.
        otherTimer.renderState(0);
        otherTimer.SetTitle(string.Empty, 0, true);

        // Only Campaign and Squadron play show the progress bar and one star-marker set; a
        // ControlMode other than 0, 1 or 2 enables no marker set.
        if(Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.Campaign || Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.Squadron) {
            progressBar.SetActive(true);
            switch(StateManager.ActiveStateManager.ControlMode) {
                case 0:
                    progressBarStarsMode0.SetActive(true);
                    break;
                case 1:
                    progressBarStarsMode1.SetActive(true);
                    break;
                case 2:
                    progressBarStarsMode2.SetActive(true);
                    break;
            }

        }
    }

    /// <summary>
    /// While true, the clock label is frozen and no scoring happens.
    /// </summary>
    [HideInInspector]
    public bool stopped = true;

    /// <summary>
    /// -1 means the clock has not started; the first Update that is not stopped sets it to
    /// Time.time.
    /// </summary>
    public float startTime = -1;
    /// <summary>
    /// If a cue is already running, the front of the queue is removed and the title reset at alpha
    /// 0 before the new cue's title is shown at 0.2, so every call ends with the timer on.
    /// </summary>
    public void NotifyAction(ActionType at)
    {
        if (at == ActionType.SmokeOff || at == ActionType.SmokeOn) {
            if (!manageSmoke)
                return;
        }

        NextTimeAction nt = new NextTimeAction();
        nt.changeTime = Time.time + 4;
        nt.type = at;

        Debug.Log(nt.labelText);
        Debug.Log(otherTimerOn);

        actions.Add(nt);

        if(otherTimerOn)
        {
            otherTimerOn = false;
            otherTitleSetted = false;
            otherTimer.SetTitle(actions[0].labelText, 0.0f, true);
            actions.RemoveAt(0);
        }

        if(!otherTimerOn)
        {
            otherTimerOn = true;
            otherTitleSetted = false;
            otherTimer.SetTitle(nt.labelText, 0.2f, true);
        }
    }

    /// <summary>
    /// Update reads only actions[0]; while the timer is on, the list is never empty, which those
    /// index reads rely on.
    /// </summary>
    List<NextTimeAction> actions = new List<NextTimeAction>();

    void Update()
    {
        if (!stopped)
        {
            if (startTime == -1)
                startTime = Time.time;

            labelTime.text = MenuViewInGame.formatTime(Time.time - startTime);
        }

        if(otherTimerOn)
        {
            // fraction is 0 when a cue is queued, reaches 1 at its due time and rises 0.25 per
            // second; 1 s after due gives 1 - (-1/4) = 1.25.
            float fraction = 1 - ((actions[0].changeTime - Time.time)/4);
            otherTimer.renderState(fraction);

            // otherTitleSetted makes the due-time pop happen once, not every frame.
            if(fraction >= 1 && !otherTitleSetted)
            {
                otherTitleSetted = true;
                otherTimer.SetTitle(actions[0].labelText, 0.2f, false);
            }

            // With another cue waiting, the front cue is dropped at fraction 1.05 (0.2 s after
            // due) and the next cue's title is shown.
            if(actions.Count > 1)
            {
                if(fraction >= 1.05f)
                {
                    actions.RemoveAt(0);
                    otherTitleSetted = false;
                    otherTimer.SetTitle(actions[0].labelText, 0.2f, true);
                }
            }

            // From 0.8 s to 1.2 s after due (fraction 1.2 to 1.3) the bars and title fade
            // linearly; fraction 1.25 gives (1.3 - 1.25)/0.1 = 0.5.
            if(fraction >= 1.2f)
            {
                otherTimer.renderState(Mathf.Clamp01((1.3f - fraction)/(0.1f)));
                otherTimer.TitleTargetAlpha = 0.2f * Mathf.Clamp01((1.3f - fraction)/(0.1f));

                if(fraction < 2 && !actions[0].gained)
                {
                    // A missed cue blinks, damped by (2 - fraction), until fraction 2 (4 s past
                    // due).
                    otherTimer.TitleTargetAlpha = (Mathf.Abs(Mathf.Cos(Time.time * Mathf.PI * fraction)) * 0.8f + 0.2f) * (2f - fraction);
                }
                else if(fraction < 2 && actions[0].gained)
                {
                    // A gained cue's title stays hidden for the rest of its tail.
                    otherTimer.TitleTargetAlpha = 0;
                }
                else if(fraction >= 2)
                {
                    // Four seconds after due the cue is retired and the timer stays off until the
                    // next NotifyAction.
                    otherTimerOn = false;
                    otherTitleSetted = false;
                    otherTimer.SetTitle(actions[0].labelText, 0.0f, true);
                    actions.RemoveAt(0);
                }
            }
        }

        if (Master.GameState == eGameState.PLAYING && !Master.Paused && !stopped) {
            totalAccuracy += MagneticTrailer.Quality * MagneticTrailer.StateQuality * Time.deltaTime;
            timeAccuracy += Time.deltaTime;

            Level_PanStandardManeuver l = Level.ActiveLevel as Level_PanStandardManeuver;

            if (l != null) {
                Color c = colors.Evaluate(MagneticTrailer.Quality * MagneticTrailer.StateQuality);
                starsFiller.color = c;

                // Star bar width is accumulated accuracy over the figure's total time, times 0.2;
                // totalAccuracy 25 with FigureTotalTime 50 gives 0.1.
                starsFiller.GetComponent<UIStretch>().relativeSize = new Vector2(totalAccuracy / l.FigureTotalTime * 0.2f, 1);
            }

            // The per-frame gain is cast to int, dropping the fraction; Quality 0.8,
            // CurrentQualityPoints 100, deltaTime 0.016 and multiplier 3 give 3.84, added as 3.
            points += (int)(MagneticTrailer.Quality * MagneticTrailer.CurrentQualityPoints * Time.deltaTime * multiplier);

            // Steps by extra × deltaTime per frame (at least 1), so counting from 0 takes about
            // one second; the clamp stops it at extra.
            if (currentextra < extra)
                currentextra = (int)Mathf.Clamp(currentextra + Mathf.Max(extra * Time.deltaTime, 1), 0, extra);

            // Quality above 0.5 fills the bar, scaled by StateQuality; below 0.5 it drains four
            // times as hard, and higher multipliers move more slowly. Quality 1, StateQuality 1
            // and multiplier 1 give 0.5/3 ≈ 0.17 per second, about 6 s to fill.
            float metric = MagneticTrailer.Quality - 0.5f;
            if (metric < 0)
                metric *= 4;
            else
                metric *= MagneticTrailer.StateQuality;
            progress = progress + Time.deltaTime * metric / (multiplier + 2);

            multiplierFiller.fillAmount = Mathf.Clamp01(progress);

            if (progress > 1) {
                presentMultiplier(1, true);
            }
            if (progress < 0) {
                presentMultiplier(-1, true);
            }

            // With StateQuality 0, the label and filler pulse red three times per second, red
            // going from 0.6 to 1.0.
            if(MagneticTrailer.StateQuality == 0)
            {
                Color c = new Color(0.6f + Mathf.Abs(Mathf.Cos(Time.time * Mathf.PI * 3))*0.4f, 0, 0);

                multiplierLabel.color = c;
                multiplierFiller.color = c;
            }
            else
            {
                Color c = Color.white;

                multiplierLabel.color = c;
                multiplierFiller.color = c;
            }
        }

        if (Master.GameState == eGameState.PLAYING) {
            // Pads with zeros to 8 characters, with the padding and the digits under separate NGUI
            // color tags; 1234 gives "0000" then "1234". The width holds for values of up to 8
            // digits.
            pointsLabel.text = string.Format("[B0B0B0]{0}[FFFFFF]{1}", "000000000".Substring(0, 8 - points.ToString().Length), points);
            extraLabel.text = string.Format("[B0B0B0]{0}[FFFFFF]{1}", "000000000".Substring(0, 8 - currentextra.ToString().Length), currentextra);
        }
    }


    /// <summary>
    /// A step past 1 or 99 only pins progress at that end. A real step updates the label, replays
    /// both tweens and restarts progress at 0 after a rise or 1 after a drop. It also sets pitch by
    /// level: a rise to x5 plays at 1.5, a drop to x4 at 1.1.
    /// </summary>
    private void presentMultiplier(int m, bool sound) {
        if (m < 0 && this.multiplier == 1) {
            progress = 0;
            return;
        }
        if (m > 0 && this.multiplier == 99) {
            progress = 1;
            return;
        }
        this.multiplier = this.multiplier + m;
        multiplierLabel.text = "x" + multiplier;

        tc.ResetToBeginning();
        tc.enabled = true;
        tc.PlayForward();

        ts.ResetToBeginning();
        ts.enabled = true;
        ts.PlayForward();

        if (m > 0) {
            progress = 0;
            audioSource.pitch = 1 + multiplier * 0.1f;
        } else {
            progress = 1;
            audioSource.pitch = 0.7f + multiplier * 0.1f;
        }
        if (sound) {
            audioSource.Play();
        }
    }

    public static InGamePoints instance;

    public TimerPoints otherTimer;
    /// <summary>
    /// otherTimerOn means a cue is counting down; otherTitleSetted means its due-time title has
    /// been set.
    /// </summary>
    bool otherTimerOn = false;
    bool otherTitleSetted = false;

    public UILabel sumExtra;
    public UILabel labelTime;

    /// <summary>
    /// Scores the earliest-due gear cue not yet gained, and only while a cue runs. Bonus is 4000
    /// minus 3000 per second off time, zero beyond about 1.33 s. Example: 0.5 s off gives 2500.
    /// </summary>
    public void GearPressed(bool gearDown)
    {
        Debug.Log("GearPressed");
        if(otherTimerOn)
        {
            NextTimeAction nt = actions.OrderBy(a => a.changeTime).Where(a => !a.gained && (a.type == ActionType.GearUp || a.type == ActionType.GearDown)).FirstOrDefault();
            if(nt != null)
            {
                // A wrong direction leaves the cue open; a match uses it up even when it is too
                // far off to earn any bonus.
                if((nt.type == ActionType.GearDown && gearDown)
                    || (nt.type == ActionType.GearUp && !gearDown))
                {
                    int ex = (int)(4000 - Mathf.Abs(nt.changeTime - Time.time) * 3000);
                    Debug.LogFormat("extra:{0}", ex);
                    if(ex < 0) ex = 0;
                    extra += ex;
                    if(ex >= 0)
                    {
                        // A late match still shows "+0".
                        sumExtra.text = "+" + ex;
                        sumExtra.GetComponent<TweenAlpha>().ResetToBeginning();
                        sumExtra.GetComponent<TweenAlpha>().PlayForward();
                        sumExtra.GetComponent<TweenPosition>().ResetToBeginning();
                        sumExtra.GetComponent<TweenPosition>().PlayForward();
                    }

                    nt.gained = true;

                    // An early press moves the due time to now; if this is the front cue, its
                    // fraction jumps to 1 and the title pops on the next Update.
                    if (nt.changeTime > Time.time)
                        nt.changeTime = Time.time;
                }
            }
        }
    }

    /// <summary>
    /// Scores rudder cues the same way, with rudder -1 matching RudderLeft, 1 RudderRight and 0
    /// RudderOff; a press 1 s from due earns 4000 - 3000 = 1000.
    /// </summary>
    public void RudderPressed(int rudder)
    {
        if(otherTimerOn)
        {
            NextTimeAction nt = actions.OrderBy(a => a.changeTime).Where(a => !a.gained && (a.type == ActionType.RudderLeft || a.type == ActionType.RudderOff || a.type == ActionType.RudderRight)).FirstOrDefault();
            if(nt != null)
            {
                if((nt.type == ActionType.RudderLeft && rudder == -1)
                    || (nt.type == ActionType.RudderRight && rudder == 1)
                    || (nt.type == ActionType.RudderOff && rudder == 0))
                {
                    int ex = (int)(4000 - Mathf.Abs(nt.changeTime - Time.time) * 3000);
                    Debug.LogFormat("extra:{0}", ex);
                    if(ex < 0) ex = 0;
                    extra += ex;
                    if(ex >= 0)
                    {
                        sumExtra.text = "+" + ex;
                        sumExtra.GetComponent<TweenAlpha>().ResetToBeginning();
                        sumExtra.GetComponent<TweenAlpha>().PlayForward();
                        sumExtra.GetComponent<TweenPosition>().ResetToBeginning();
                        sumExtra.GetComponent<TweenPosition>().PlayForward();
                    }

                    nt.gained = true;

                    if (nt.changeTime > Time.time)
                        nt.changeTime = Time.time;
                }
            }
        }
    }

    /// <summary>
    /// Scores smoke cues the same way: true matches SmokeOn and false matches SmokeOff.
    /// </summary>
    public void SmokeButtonPressed(bool pressed) {
        if(otherTimerOn)
        {
            NextTimeAction nt = actions.OrderBy(a => a.changeTime).Where(a => !a.gained && (a.type == ActionType.SmokeOn || a.type == ActionType.SmokeOff)).FirstOrDefault();
            if(nt != null)
            {
                if((nt.type == ActionType.SmokeOn && pressed)
                    || (nt.type == ActionType.SmokeOff && !pressed))
                {
                    int ex = (int)(4000 - Mathf.Abs(nt.changeTime - Time.time) * 3000);
                    Debug.LogFormat("extra:{0} {1} {2}", ex, nt, Time.time);
                    if(ex < 0)ex = 0;
                    extra += ex;
                    if(ex >= 0)
                    {
                        sumExtra.text = "+" + ex;
                        sumExtra.GetComponent<TweenAlpha>().ResetToBeginning();
                        sumExtra.GetComponent<TweenAlpha>().PlayForward();
                        sumExtra.GetComponent<TweenPosition>().ResetToBeginning();
                        sumExtra.GetComponent<TweenPosition>().PlayForward();
                    }

                    nt.gained = true;

                    if (nt.changeTime > Time.time)
                        nt.changeTime = Time.time;
                }
            }
        }
    }
}
