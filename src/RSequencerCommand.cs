using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One line of a sequencer script, added to the scripted object as a component: the verb first,
/// then parameters written name:value or name=value. The common ones are read for every command:
/// target (an object of the sequencer's targets, or by name), position and offset (x,y,z), value,
/// lerp and for (seconds the command lasts; 0 until the command closes itself). The plain command
/// is the "wait" verb: it only lasts its seconds.
/// </summary>
public class RSequencerCommand : MonoBehaviour
{
	static readonly Dictionary<string, Type> verbs = new Dictionary<string, Type>
	{
		{ "wait", typeof(RSequencerCommand) },
		{ "pilot_roll", typeof(RSC_PilotRoll) },
		{ "waitspeed", typeof(RSC_WaitSpeed) },
		{ "follow", typeof(RSC_PilotFollow) },
		{ "gear", typeof(RSC_PilotGear) },
		{ "hook", typeof(RSC_PilotHook) },
		{ "throttle_cobra", typeof(RSC_PilotThrottleCobra) },
		{ "set", typeof(RSC_Set) }
	};

	public string commandVerb;
	public GameObject RSC_target;
	public Vector3 RSC_position;
	public Vector3 RSC_offset;
	public float RSC_value;
	public float RSC_lerp = 1f;
	public float RSC_for;
	public float startTime;
	public bool isPlaying;

	internal bool started;
	internal bool closed;
	List<GameObject> targets = new List<GameObject>();

	/// <summary>Adds the command of the line's verb to go, its common parameters read.</summary>
	public static RSequencerCommand Create(GameObject go, string line, List<GameObject> targets)
	{
		string verb = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[0];
		Type type;
		if (!verbs.TryGetValue(verb, out type))
			throw new ArgumentException("Unknown sequencer command: " + verb);
		RSequencerCommand command = (RSequencerCommand)go.AddComponent(type);
		command.commandVerb = line;
		command.targets = targets ?? new List<GameObject>();
		string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 1; i < parts.Length; i++)
		{
			string p = parts[i];
			if (command.isParamName(p, "target")) command.RSC_target = command.getTarget(command.getParameterString(p));
			if (command.isParamName(p, "position")) command.RSC_position = command.getParameterVector3(p);
			if (command.isParamName(p, "offset")) command.RSC_offset = command.getParameterVector3(p);
			if (command.isParamName(p, "value")) command.RSC_value = command.getParameterFloat(p);
			if (command.isParamName(p, "lerp")) command.RSC_lerp = command.getParameterFloat(p);
			if (command.isParamName(p, "for")) command.RSC_for = command.getParameterFloat(p);
		}
		return command;
	}

	public virtual void Start()
	{
		started = true;
	}

	public virtual void Update()
	{
		if (isPlaying && RSC_for > 0 && Time.time - startTime >= RSC_for)
			Close();
	}

	public virtual void Play()
	{
		isPlaying = true;
		startTime = Time.time;
	}

	/// <summary>Ends the command; the sequencer goes on with the next line.</summary>
	public virtual void Close()
	{
		isPlaying = false;
		closed = true;
	}

	public virtual string GetCommandDescription()
	{
		return commandVerb;
	}

	public bool isParamName(string p, string name)
	{
		return p.StartsWith(name + ":") || p.StartsWith(name + "=");
	}

	public string getParameterString(string p)
	{
		int at = p.IndexOfAny(new[] { ':', '=' });
		return at < 0 ? string.Empty : p.Substring(at + 1);
	}

	public float getParameterFloat(string p)
	{
		return float.Parse(getParameterString(p), Master.SysCulture);
	}

	public Vector3 getParameterVector3(string p)
	{
		string[] v = getParameterString(p).Split(',');
		return new Vector3(float.Parse(v[0], Master.SysCulture), float.Parse(v[1], Master.SysCulture), float.Parse(v[2], Master.SysCulture));
	}

	/// <summary>The sequencer's target of that name, else the scene's object of that name.</summary>
	public GameObject getTarget(string name)
	{
		foreach (GameObject target in targets)
			if (target != null && target.name == name)
				return target;
		return GameObject.Find(name);
	}
}
