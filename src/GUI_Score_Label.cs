/*
 * Shows the level score and a delta that fades out. AddedScore refreshes the score, colors and
 * shows the delta, and starts a one-second timer. Update then lowers the delta's alpha from 1 to 0
 * and hides it.
 */
using UnityEngine;

public class GUI_Score_Label : MonoBehaviour 
{
	public UILabel ScoreLabel;
	public UILabel DeltaLabel;

	protected float timeLeft;
	protected bool added;

	/// <summary>
	/// The default format has an empty zero section, so a score of 0 shows nothing. A unit, when
	/// given, is appended after a space.
	/// </summary>
	public void UpdateScore(string scoreFormat = "{0:#,##0;-#,##0;}", string scoreUnit = "") {
		ScoreLabel.text = string.Format(Master.AppCulture, scoreFormat, Level.ActiveLevel.Score);

		if (!string.IsNullOrEmpty(scoreUnit)) {
			ScoreLabel.text += string.Format(" {0}", scoreUnit);
		}
	}

	public void AddedScore(int Score)
	{
		ScoreLabel.text = string.Format(Master.AppCulture, "{0:#,##0}", Level.ActiveLevel.Score);

		// Only positive deltas are green; zero and negatives are red.
		if (Score > 0)
			DeltaLabel.color = new Color(0f, 1f, 0f, 1f);
		else
			DeltaLabel.color = new Color(1f, 0f, 0f, 1f);
		
		// The sign is always shown: 250 gives "+250", and 0 gives "0".
		DeltaLabel.text = string.Format(Master.AppCulture, "{0:+#,##0;-#,##0;0}", Score);	

		DeltaLabel.enabled = true;

		added = true;
		timeLeft = 1f;
	}
	
	private void Update() 
	{		
		if (added)
		{
			if (timeLeft > 0.0f)
			{
				timeLeft-=Time.deltaTime;
				// The alpha is set to the time left, so it fades linearly over about one second.
				DeltaLabel.color = new Color(DeltaLabel.color.r, DeltaLabel.color.g, DeltaLabel.color.b, timeLeft);
			}
			else
			{
				added = false;
				DeltaLabel.enabled = false;
			}
		}
	}
}
