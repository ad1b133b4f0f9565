/*
 * Holds the aircraft at a set altitude while it waits for its speed to reach RSC_value, then
 * closes the command. Start records the starting speed and the altitude to hold. Update sets
 * pitch, roll and yaw inputs each frame and checks whether the speed has reached the target.
 */
using UnityEngine;

public class RSC_WaitSpeed : RSequencerCommand
{
	private ScriptPilot scriptPilot;
	private float startSpeed;
	private float currentAltitude;
	private float pitchInputTarget;
	private float rollInputTarget;
	private bool mantainAsset=true;

	public override void Start()
	{
		scriptPilot = GetComponent<ScriptPilot>();
		startSpeed = scriptPilot.Velocita;
		currentAltitude = transform.position.y;
		// Token 0 is skipped; any later token can turn off the altitude hold or set the altitude
		// to hold instead of the current height.
		string[] verbs = commandVerb.Split(new string[]{" "}, System.StringSplitOptions.RemoveEmptyEntries);
		for(int i=1;i<verbs.Length;i++)
		{
			string verb=verbs[i];
			if(verb.Equals("no_maintainasset")) mantainAsset=false;
			if(isParamName(verb,"altitude")) 
			{
				currentAltitude=getParameterFloat(verb);
			}
		}
		base.Start();
	}
	
	public override void Update()
	{
		if(!isPlaying) return;
		if(mantainAsset)
		{
			float altitudeError = currentAltitude - transform.position.y;
			float currentZAngle = transform.eulerAngles.x;
			// The pitch limit grows from 0 to 15 degrees over the 20 units of speed above 1.2
			// times stall speed. For example, with a stall speed of 50 and a speed of 70, the
			// limit is 15 * (70 - 60) / 20 = 7.5 degrees.
			float maxPitchAngle = 15f * Mathf.Clamp01((scriptPilot.Velocita - scriptPilot.StallSpeed*1.2f)/(20f));
			// An altitude error of 200 or more uses the full limit. An error of 100 below the
			// target gives -0.5 times the limit, which is nose up in Unity's pitch sign.
			float targetPitchAngle = -Mathf.Clamp(altitudeError/200, -1, 1)*maxPitchAngle;
			pitchInputTarget = Mathf.Clamp(Mathf.DeltaAngle(currentZAngle, targetPitchAngle)/10, -1, 1)*0.35f;		
			// Rolls against the height of the right wing tip, and the correction gets weaker as
			// the speed rises.
			rollInputTarget = transform.right.y/scriptPilot.Velocita*100;
			float yawInputTarget=0;
			scriptPilot.PitchInput = Mathf.Lerp(scriptPilot.PitchInput, pitchInputTarget, Time.deltaTime*RSC_lerp);
			scriptPilot.RollInput = Mathf.Lerp(scriptPilot.RollInput, rollInputTarget, Time.deltaTime*RSC_lerp);
			scriptPilot.YawInput = Mathf.Lerp(scriptPilot.YawInput, yawInputTarget, Time.deltaTime*RSC_lerp);
		}
		// Starting slower than the target means waiting until the speed rises to it.
		if(RSC_value-startSpeed>0.0f &&  scriptPilot.Velocita>=RSC_value)
		{
			Close();
		}
		// Otherwise, including a target equal to the start speed, waits until the speed drops to
		// it.
		if(RSC_value-startSpeed<=0.0f && scriptPilot.Velocita<=RSC_value)
		{
			Close();
		}
	}
	
	public override string GetCommandDescription()
	{
		return string.Format("Wait speed{0:0.00} current:{1:0.00} pitchInputTarget:{2} rollInputTarget:{3}", RSC_value, scriptPilot.Velocita, pitchInputTarget, rollInputTarget);
	}}
