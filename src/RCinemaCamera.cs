/*
 * Runs a script of one-line camera commands on this object's camera. Play splits the text into
 * lines, and FixedUpdate starts each command in turn, advancing once the current one reports
 * progress 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

[RequireComponent( typeof(Camera))]
public class RCinemaCamera : MonoBehaviour
{
	[HideInInspector] public List<RCinemaIntroTarget> Targets = new List<RCinemaIntroTarget>();
	public enum State
	{
		Stop,
		Play
	}
	
	public TextAsset Inputs;
	[TextArea(10,20)] public string TextInputs;
	[HideInInspector] public State CurrentState = State.Stop;
	
	float fPosition;
	int commandIndex;
	string[] commandStrings;
	RCinemaIntroCommand currentCommand;
	
	public void Play(){
		if(Inputs!=null){
			Play(Inputs.text);
		}else{
			Play(TextInputs);
		}
	}
	public void Play(string intro){
		commandStrings	=	intro.Split(new string[]{"\n"},StringSplitOptions.RemoveEmptyEntries);
		// Lines starting with // count as comments and are dropped.
		commandStrings	=	commandStrings.Where( a=> !String.IsNullOrEmpty(a) && ! a.StartsWith("//")).ToArray();
		// Index -1 with position 1 makes the first FixedUpdate advance straight to command 0.
		commandIndex	=	-1;
		fPosition		=	1;
		CurrentState	=	State.Play;
	}
	
	void FixedUpdate()
	{
		// The Stop check comes first, so commandStrings is not read before Play has set it.
		if(CurrentState==State.Stop || commandStrings.Length==0)return;
		
		if(CurrentState==State.Play){
			if(commandIndex < commandStrings.Length){
				if(fPosition==1){
					fPosition		=	0;
					commandIndex++;
					if(commandIndex < commandStrings.Length){
						// Close runs only when a next command replaces the current one; after the
						// last command the state simply becomes Stop.
						if(currentCommand!=null)currentCommand.Close();
						
						currentCommand	=	RCinemaIntroCommand.Create(GetComponent<Camera>(), commandStrings[commandIndex]);
						currentCommand.Start();
						Debug.Log(commandStrings[commandIndex]);
					}else{
						CurrentState	=	State.Stop;
					}
				}
				
				if(commandIndex < commandStrings.Length){
					fPosition		=	currentCommand.Update();
				}
				
			}
		}
	}
}
