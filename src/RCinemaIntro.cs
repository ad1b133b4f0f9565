/*
 * Plays a scripted intro through a dedicated camera. ShowIntro parses the script and swaps the
 * level's camera group for the intro camera. FixedUpdate then fades a band in and runs each
 * command until its progress reaches 1. After the last command it hands the final camera pose back
 * to the level camera group and fades the band out. Commands and targets reach this object through
 * the static instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class RCinemaIntro : MonoBehaviour
{
	/// <summary>
	/// Alpha change per second, so 0.5 gives a two-second fade in each direction.
	/// </summary>
	const float FADE_VELOCITY = 0.5f;
	
	[HideInInspector] public List<RCinemaIntroTarget> Targets = new List<RCinemaIntroTarget>();
	public enum State
	{
		Stop,
		FadeIn,
		Play,
		FadeOut
	}
	
	public GameObject Camera;
	public UIWidget band;
	
	public UILabelWriter text;
	
	[HideInInspector] public State CurrentState = State.Stop;
	
	float fPosition;
	int commandIndex;
	float fadeState;
	string[] commandStrings;
	RCinemaIntroCommand currentCommand;
	
	public static RCinemaIntro instance;
	
	void Awake(){
		band.color			=	new Color(0,0,0,0);
		text.setText(string.Empty, false);
		// Commands and targets look this component up through instance, so the last one to wake is
		// the one used.
		instance			=	this;
	}
	
	public void ShowIntro(string intro){
		commandStrings	=	intro.Split(new string[]{"\n"},StringSplitOptions.RemoveEmptyEntries);
		commandStrings	=	commandStrings.Where( a=> !String.IsNullOrEmpty(a) && ! a.StartsWith("//")).ToArray();
		commandIndex	=	-1;
		fPosition		=	1;
		fadeState		=	0;
		CurrentState	=	State.FadeIn;
		
		Level.ActiveLevel.CameraGroup.SetActive(false);
		Camera.SetActive(true);
	}
	 
	void FixedUpdate()
	{
		if(CurrentState==State.Stop)return;
		
		if(CurrentState==State.FadeIn){
			MenuMaster.instance.GetView("InGame").gameObject.SetActive(false);
			// The InGame view is hidden on every tick of the fade-in.
			fadeState							=	Mathf.Clamp01(fadeState + Time.deltaTime * FADE_VELOCITY);
			band.color							=	new Color(0,0,0,fadeState);
			if(fadeState==1){
				CurrentState					=	State.Play;
			}
		}
		
		// Commands already run during the fade-in, so the camera moves while the band darkens.
		if(CurrentState==State.Play || CurrentState==State.FadeIn){
			
			if( commandIndex < commandStrings.Length){
				MenuMaster.instance.GetView("InGame").gameObject.SetActive(false);
				if(fPosition==1){
					fPosition		=	0;
					commandIndex++;
					if(commandIndex < commandStrings.Length){
						// Unlike RCinemaCamera, the previous command is not closed here before it
						// is replaced. The commands move the intro camera.
						currentCommand	=	RCinemaIntroCommand.Create(Camera.GetComponent<Camera>(), commandStrings[commandIndex]);
						currentCommand.Start();
					}
				}
				
				if(commandIndex < commandStrings.Length){
					fPosition		=	currentCommand.Update();
				}
			}
		}
		
		// Finish
		if(CurrentState==State.Play && commandIndex == commandStrings.Length){
			CurrentState						=	State.FadeOut;
			Level.ActiveLevel.CameraGroup.SetActive(true);
			// The level camera group takes the intro camera's last position and rotation, so the
			// view continues from where the intro ended.
			Level.ActiveLevel.CameraGroup.transform.position	=	Camera.transform.position;
			Level.ActiveLevel.CameraGroup.transform.rotation	=	Camera.transform.rotation;
			Camera.SetActive(false);
			text.setText(string.Empty, false);
			MenuMaster.instance.GetView("InGame").gameObject.SetActive(true);
		}
			
		if(CurrentState==State.FadeOut){
			fadeState							=	Mathf.Clamp01(fadeState - Time.deltaTime * FADE_VELOCITY);
			band.color							=	new Color(0,0,0,fadeState);
			// fadeState is 1 when fading out begins, so this also takes two seconds.
			if(fadeState==0){
				CurrentState					=	State.Stop;
			}
		}
	}
}
