/*
 * Turns one script line into a camera command and drives it. Create picks a subclass from the
 * first word, fills the shared fields from name:value or name=value parameters, and fills unset
 * look and second targets from the first ones. The runner calls Start once, then Update on each
 * fixed step until it returns 1, and Close when the command is replaced. Progress is elapsed time
 * divided by the "for" duration, clamped to 0..1, and is 1 at once when no duration is given.
 */
using UnityEngine;
using System;

public class RCinemaIntroCommand
{
	/// <summary>
	/// Offsets are in the target's local space: TransformDirection rotates them by the target's
	/// rotation before they are added to its position.
	/// </summary>
	protected Vector3	offset					=	Vector3.zero;
	protected Vector3	loffset					=	Vector3.zero;
	protected Vector3	offset2					=	Vector3.zero;
	protected Vector3	loffset2				=	Vector3.zero;
	/// <summary>
	/// Read only by Rotate, as degrees per second around the up axis in the target's space.
	/// </summary>
	protected float		velocity				=	1f;
	/// <summary>
	/// Smoothing rate for MoveTo: each step covers deltaTime*lerp of the remaining gap, e.g.
	/// 0.02*10 = 0.2 per fixed step.
	/// </summary>
	protected float		lerp					=	10f;
	protected float		startTime;
	/// <summary>
	/// -1 means the command leaves the field of view alone.
	/// </summary>
	protected float		pov						=	-1f;
	protected float		startPov;
	/// <summary>
	/// Seconds taken to blend from startPov to pov.
	/// </summary>
	protected float		povlife					=	1f;
	
	protected Transform CameraTransform;
	protected Camera 	camera;
	protected GameObject target;
	protected GameObject looktarget;
	protected GameObject target2;
	protected GameObject looktarget2;
	/// <summary>
	/// Zero means the command completes immediately.
	/// </summary>
	protected float life							=	0;
	
    public virtual void Start()
    {
		startTime								=	Time.time;
    }
	
    public virtual float Update()
    {
		// With no duration, the first call already reports completion, so such a command gets
		// exactly one Update.
		if(life==0)return 1;
		
		return Mathf.Clamp01((Time.time - startTime) / life);
    }
	
    public virtual void Close()
	{
		
	}
	

    public static RCinemaIntroCommand Create(Camera refCamera, string commandVerb)
	{
		
		
		
		// Repeated spaces are skipped. The first word selects the command type and the rest are
		// parameters. A line with no words makes commandSplit[0] throw.
		string[] 				commandSplit			=	commandVerb.Split(new string[]{" "},StringSplitOptions.RemoveEmptyEntries);
		string					command					=	commandSplit[0];
		RCinemaIntroCommand		c						=	null;
		
		switch(command){
		case "text": 			c						=	new RCinemaIntroCommand_Text(commandSplit);break;
		case "sendmessage": 	c						=	new RCinemaIntroCommand_SendMessage(commandSplit);break;
		case "follow": 	c						=	new RCinemaIntroCommand_Follow();break;
		case "set": 	c						=	new RCinemaIntroCommand_Set();break;
		case "rotate":	c						=	new RCinemaIntroCommand_Rotate();break;
		case "pan":		c						=	new RCinemaIntroCommand_Pan();break;
		default:
			throw new ArgumentException("Command '" + command + "' unknowed");
			
		};
		
		if(c!=null){
			
			c.CameraTransform					=	refCamera.transform;
			c.camera							=	refCamera;
			// Records the field of view at creation, which is where UpdatePov's blend starts.
			c.startPov							=	c.camera.fieldOfView;
			// Names are matched together with their separator, so "offset:" never matches
			// "offset2:" or "loffset:". Unknown words are ignored and a repeated name overwrites
			// the earlier value, e.g. "follow target:Car offset:0,2,-5 for:3".
			for(int i=1;i<commandSplit.Length;i++){
				string	pStr	=	commandSplit[i];
				if(isParamName(pStr, "target")){
					c.target		=	getTarget(getParameterString(pStr));
				}
				if(isParamName(pStr, "ltarget")){
					c.looktarget	=	getTarget(getParameterString(pStr));
				}
				if(isParamName(pStr, "offset")){
					c.offset		=	getParameterVector3(pStr);
				}
				if(isParamName(pStr, "loffset")){
					c.loffset		=	getParameterVector3(pStr);
				}
				
				if(isParamName(pStr, "target2")){
					c.target2		=	getTarget(getParameterString(pStr));
				}
				if(isParamName(pStr, "ltarget2")){
					c.looktarget2	=	getTarget(getParameterString(pStr));
				}
				if(isParamName(pStr, "offset2")){
					c.offset2		=	getParameterVector3(pStr);
				}
				if(isParamName(pStr, "loffset2")){
					c.loffset2		=	getParameterVector3(pStr);
				}
				if(isParamName(pStr, "for")){
					c.life			=	getParameterFloat(pStr);
				}
				if(isParamName(pStr, "vel")){
					c.velocity		=	getParameterFloat(pStr);
				}
				if(isParamName(pStr, "lerp")){
					c.lerp			=	getParameterFloat(pStr);
				}
				if(isParamName(pStr, "pov")){
					c.pov			=	getParameterFloat(pStr);
				}
				if(isParamName(pStr, "povperiod")){
					c.povlife		=	getParameterFloat(pStr);
				}
			}
			
			// Fallback order matters: looktarget2 copies looktarget after looktarget has taken its
			// own default. offset2 and loffset2 have no fallback and stay zero unless given.
			if(c.looktarget==null){
				c.looktarget	=	c.target;
			}
			
			if(c.target2==null){
				c.target2		=	c.target;
			}
			if(c.looktarget2==null){
				c.looktarget2	=	c.looktarget;
			}
			
		}
		return c;
	}
	
	static bool isParamName(string param,string paramName){
		return param.StartsWith(paramName+":") || param.StartsWith(paramName+"=");
	}
	
	static string getParameterString(string parameter){
		// Returns the text after the first ':' or '='. A later separator cuts the value short,
		// e.g. "target:A:B" gives "A".
		string[]	parameterSplit		=	parameter.Split(new string[]{":","="},StringSplitOptions.None);
		return parameterSplit[1];
	}
	
	static float getParameterFloat(string parameter){
		// Parsing uses Master.SysCulture, and a malformed number makes float.Parse throw.
		return float.Parse(getParameterString(parameter),Master.SysCulture);
	}
	
	static Vector3 getParameterVector3(string parameter){
		return getVector3(getParameterString(parameter));
	}
	
	static Vector3 getVector3(string value){
		// Expects three comma-separated numbers, e.g. "0,2,-5" gives (0,2,-5). Fewer throw an
		// index error and extra ones are ignored.
		string[]	v		=	value.Split(new string[]{","},StringSplitOptions.None);
		return new Vector3(float.Parse(v[0],Master.SysCulture), float.Parse(v[1],Master.SysCulture), float.Parse(v[2],Master.SysCulture));
	}
	
	/// <summary>
	/// Registered RCinemaIntroTarget objects are searched first, in registration order, by their
	/// own name field. Otherwise GameObject.Find searches the scene and returns null when nothing
	/// matches.
	/// </summary>
	static GameObject getTarget(string targetName){
		if(RCinemaIntro.instance!=null){
			foreach(RCinemaIntroTarget t in RCinemaIntro.instance.Targets){
				if(t.name.Equals(targetName)){
					return t.gameObject;
				}
			}
		}
		
		GameObject	go	=	GameObject.Find(targetName);
		return go;
	}
	
	/// <summary>
	/// Jumps with no smoothing; used where a cut is wanted.
	/// </summary>
	protected void SetTo(Vector3 pos, Vector3 look){
		CameraTransform.position			=	pos;
		CameraTransform.LookAt(look);
	}
	
	protected void SetPov(){
		if(pov==-1 || camera.fieldOfView==pov)return;
		camera.fieldOfView	=	pov;
	}
	
	
	
	/// <summary>
	/// The rotation is smoothed by applying LookAt to get the target rotation, then blending from
	/// the saved rotation toward it at the same rate as the position.
	/// </summary>
	protected void MoveTo(Vector3 pos, Vector3 look){
		CameraTransform.position			=	Vector3.Lerp(CameraTransform.position, pos, Time.deltaTime*lerp);
		Quaternion	backRotation			=	CameraTransform.rotation;
		CameraTransform.LookAt(look);
		CameraTransform.rotation			=	Quaternion.Lerp(backRotation, CameraTransform.rotation,Time.deltaTime*lerp);
	}
	
	protected void UpdatePov(){
		// Blends over povperiod seconds from Start, e.g. startPov 60, pov 40, povperiod 2, 1 s in
		// gives 50. It stops updating once the field of view equals pov exactly.
		if(pov==-1 || camera.fieldOfView==pov)return;
		camera.fieldOfView	=	Mathf.Lerp(startPov, pov, Mathf.Clamp01((Time.time-startTime) / povlife));
	}
	
	
	/// <summary>
	/// Same clamped progress as the base Update; Pan uses it to place the camera between its two
	/// endpoints.
	/// </summary>
	protected float getProgress(){
		if(life==0)return 1;
		
		return Mathf.Clamp01((Time.time - startTime) / life);
	}
	
}
public class RCinemaIntroCommand_Follow : RCinemaIntroCommand
{
    public RCinemaIntroCommand_Follow()
    {
		
    }
	
    public override float Update()
    {
		// Both points are recomputed every step, so a moving target is tracked, with MoveTo
		// smoothing the lag.
		MoveTo(target.transform.position		+	target.transform.TransformDirection(offset), looktarget.transform.position	+	looktarget.transform.TransformDirection(loffset));
		UpdatePov();
		return base.Update();
    }
}

public class RCinemaIntroCommand_Pan : RCinemaIntroCommand
{
    public RCinemaIntroCommand_Pan()
    {
		
    }
	
    public override float Update()
    {
		// Both endpoints are re-evaluated every step before interpolating by progress, so panning
		// between moving targets follows them. MoveTo's smoothing then trails the interpolated
		// point.
		Vector3	to									=	target.transform.position		+	target.transform.TransformDirection(offset);
		Vector3	to2									=	target2.transform.position		+	target2.transform.TransformDirection(offset2);
		Vector3	looktoo								=	looktarget.transform.position	+	looktarget.transform.TransformDirection(loffset);
		Vector3	looktoo2							=	looktarget2.transform.position	+	looktarget2.transform.TransformDirection(loffset2);
		float	progress							=	getProgress();
		
		MoveTo(Vector3.Lerp(to, to2, progress), Vector3.Lerp(looktoo, looktoo2, progress));
		UpdatePov();
		return base.Update();
    }
}

public class RCinemaIntroCommand_Rotate : RCinemaIntroCommand
{
    float	angle;
    public RCinemaIntroCommand_Rotate()
    {
    }
	
    public override float Update()
    {
		// The angle starts at 0 for each new command and grows by velocity degrees per second,
		// spinning the offset around the target.
		angle										+=	Time.deltaTime*velocity;
		MoveTo(target.transform.position		+	target.transform.TransformDirection(Quaternion.AngleAxis(angle, Vector3.up) * offset), looktarget.transform.position	+	looktarget.transform.TransformDirection(loffset));
		UpdatePov();
		return base.Update();
    }
}

public class RCinemaIntroCommand_SendMessage: RCinemaIntroCommand
{
	string message;
	string text;
	
    /// <summary>
    /// The message must be the third word, after a word that Create reads as a parameter such as
    /// target:. Later words become the text, each with a leading space, e.g. "sendmessage
    /// target:Door Open now" gives message "Open" and text " now".
    /// </summary>
    public RCinemaIntroCommand_SendMessage(string[] parameters)
    {
		text						=	string.Empty;
		if(parameters.Length<3){
			throw new ArgumentException("No message parameter on SendMessage command");
		}
		message						=	parameters[2];
		for(int i=3;i<parameters.Length;i++)text	=	text + " " + parameters[i];
    }
	
    public override void Start()
    {
		target.SendMessage(message, text);
    }
}

public class RCinemaIntroCommand_Set : RCinemaIntroCommand
{
    public RCinemaIntroCommand_Set()
    {
    }
	
    /// <summary>
    /// Cuts straight to the framing, then base.Start records the start time that Update and
    /// UpdatePov measure from.
    /// </summary>
    public override void Start()
    {
		SetTo(target.transform.position + target.transform.TransformDirection(offset), looktarget.transform.position	+	looktarget.transform.TransformDirection(loffset));
		SetPov();
		base.Start();
	}
}

public class RCinemaIntroCommand_Text : RCinemaIntroCommand
{
	string text;
	bool   animate						=	true;
	
    /// <summary>
    /// "-add" inserts the label's current text at that point and "-noanimate" turns animation off.
    /// "{nl}" becomes a line break after joining, e.g. "text Hello{nl}world" gives "Hello\nworld".
    /// </summary>
    public RCinemaIntroCommand_Text(string[] parameters)
    {
		text						=	string.Empty;
		if(parameters.Length<2){
			throw new ArgumentException("No parameter on text command");
		}
		for(int i=1;i<parameters.Length;i++){
			if(parameters[i].Equals("-add")){
				text				+=	RCinemaIntro.instance.text.label.text;
			}else if(parameters[i].Equals("-noanimate")){
				animate				=	false;
			}else{
				text				=	text + " " + parameters[i];
			}
		}
		
		text						=	text.Replace("{nl}","\n").Trim();
    }
	
    public override void Start()
    {
		RCinemaIntro.instance.text.setText(text, animate);
    }
}
