/*
 * Flies a roll manoeuvre. Play reads force, angle, closing, movx and movy, works out the bank at
 * which to finish and records the starting attitude. FixedUpdate tracks how far the aircraft has
 * turned and steers pitch and roll toward RSC_position. Near the end it fades the inputs as the
 * bank nears its goal, then closes, and Close zeroes the stick.
 */
using UnityEngine;

public class RSC_PilotRoll : RSequencerCommand {

	private float RSC_force = 0.1f;
	private float RSC_limit = -1.0f;
	private float RSC_closing = -1.0f;
	private float RSC_limitz = -1.0f;
	private Quaternion firstRotation;
	private Quaternion lastRotation;

	private float angleElapsed = 0f;
	private float angleElapsedSum = 0f;

	private ScriptPilot scriptPilot;

	private float RSC_movx = 0.0f;
	private float RSC_movy = 0.0f;
	private float RSC_angle = 0.0f;

	public override void Start() {
		scriptPilot = GetComponent<ScriptPilot>();
		base.Start ();
	}

	public override void Play() {
		string[] parts = commandVerb.Split(new string [] { " " }, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 1; i < parts.Length; i++) {
			string p = parts [i];

			if (isParamName (p, "force")) {
				RSC_force = getParameterFloat (p);
			}
			if (isParamName (p, "closing")) {
				RSC_closing = getParameterFloat (p);
			}
			if (isParamName (p, "angle")) {
				RSC_angle = getParameterFloat (p);
				// The finish bank is the current bank minus angle in the force's direction,
				// wrapped to 0..360: bank 10, angle 90 and a positive force give 280.
				RSC_limitz = Mathf.Repeat (transform.eulerAngles.z - getParameterFloat (p) * Mathf.Sign (RSC_force), 360f);
			}
			if (isParamName (p, "movx")) {
				RSC_movx = getParameterFloat (p);
			}
			if (isParamName (p, "movy")) {
				RSC_movy = getParameterFloat (p);
			}
		}
		// The target bank follows the force's sign wherever the force stands among the parameters.
		if (RSC_limitz != -1.0f) {
			RSC_limitz = Mathf.Repeat (transform.eulerAngles.z - RSC_angle * Mathf.Sign (RSC_force), 360f);
		}
		// Without closing or angle there is no way to decide when to stop.
		if (RSC_closing == -1.0f && RSC_limitz == -1.0f) {
			throw new System.ArgumentException("Format not valid for pilot_roll, use: pilot_roll force:f limit:l angle:lz [movx:mx] [movy:my]");
		}

		// This is the elapsed angle at which exit checks begin: angle 360 with closing 30 starts
		// at 330, and with closing left at -1 the limit is angle plus 1.
		RSC_limit = RSC_angle - RSC_closing;

		base.Play ();
		lastRotation = scriptPilot.transform.rotation;
		startHeading = transform.eulerAngles.y;
		startaltitude = transform.localPosition.y;
		// This sideways axis is level and square to the starting heading, and the movx distance is
		// measured along it.
		right = Quaternion.AngleAxis (90f, Vector3.up) * transform.forward;
		up = transform.up;
		startposition = transform.localPosition;
	}

	public void FixedUpdate() {
		if (!isPlaying) {
			return;
		}

		// conto la rotazione effettuata
		if (Quaternion.Angle(scriptPilot.transform.rotation, lastRotation)>1.0f) {
			// Only steps over 1 degree are added, and lastRotation waits until then, so small
			// changes build up instead of being lost.
			angleElapsedSum += Quaternion.Angle (scriptPilot.transform.rotation, lastRotation);
			lastRotation = scriptPilot.transform.rotation;
		}

		// The up-vector angle spans only 0..180, so the code keeps whichever of it, it plus 180,
		// and 360 minus it lies nearest the running sum: angA 110 with sum 250 picks 250.
		float angA = angleElapsed = Vector3.Angle (up, transform.up);
		float angB = angA+180.0f;
		float angC = 360.0f-angA;
		if (Mathf.Abs(angleElapsed-angleElapsedSum) > Mathf.Abs(angB-angleElapsedSum)) {
			angleElapsed = angB;
		}
		if (Mathf.Abs(angleElapsed-angleElapsedSum) > Mathf.Abs(angC-angleElapsedSum)) {
			angleElapsed = angC;
		}

		Debug.LogFormat ("{0} [{1} {2} {3}]->{4}", angleElapsedSum,  angA, angB, angC, angleElapsed);

		float pitch = RSC_position.x;
		float roll = RSC_position.y;
		float yaw = 0f;

		// prima di alzare devo salire del movy...
		if (!firstRaiseOccur) {
			// Roll is held at 0 until the aircraft has climbed movy above its starting altitude.
			if (transform.localPosition.y < startaltitude+RSC_movy) {
				roll = 0.0f;
			} else {
				firstRaiseOccur = true;
			}
		}

		// prima di traslare devo aver fatto metà giro...
		if (RSC_movx>0f) {
			// Translation starts once the turn passes 180 degrees, and pitch and roll stay at 0
			// until the sideways distance reaches movx.
			if (!canopyTranslateStart && angleElapsed > 0f && (180.0f - angleElapsed < 0.0f)) {
				canopyTranslateStart = true;
				startX = transform.localPosition;
			}
			if (canopyTranslateStart && !canopyTranslateOccur) {
				pitch = 0.0f;
				roll = 0.0f;
				if (Mathf.Abs(Vector3.Dot (transform.localPosition - startX, right))>=RSC_movx) {
					canopyTranslateOccur = true;
				}
			}
		}

		if (!checkexit) {
			// This test also passes once the turn is past the limit, so a large step cannot skip
			// it. thrs is the bank error left at that moment, and lastdelta 1000 marks that there
			// is no earlier error yet.
			if ((RSC_limit - angleElapsed) < 0.1f) {
				lastdelta = 1000.0f;
				thrs = Mathf.Abs (Mathf.DeltaAngle (scriptPilot.transform.localEulerAngles.z, RSC_limitz));
				checkexit = true;
			}
		} else {
			float delta = Mathf.Abs (Mathf.DeltaAngle (scriptPilot.transform.localEulerAngles.z, RSC_limitz));
			// Inputs fade with the remaining bank error: thrs 40 and delta 10 give a quarter of
			// each target.
			pitch = Mathf.Lerp (0f, RSC_position.x, Mathf.Min (thrs, delta)/thrs);
			roll = Mathf.Lerp (0f, RSC_position.y, Mathf.Min (thrs, delta)/thrs);
			yaw = Mathf.Lerp (0f, RSC_position.z, Mathf.Min (thrs, delta)/thrs);

			if (lastdelta < 999f) {
				// The roll ends when the error grows, when the last step was larger than what
				// remains, or when it is within 0.1 degree.
				if (delta > lastdelta || delta < (lastdelta-delta) || delta < 0.1f) {
					Close ();
					return;
				}
			}
			lastdelta = delta;
		}

		scriptPilot.PitchInput = Mathf.Lerp(scriptPilot.PitchInput, pitch, Time.deltaTime * RSC_lerp);
		scriptPilot.RollInput  = Mathf.Lerp(scriptPilot.RollInput,  roll,  Time.deltaTime * RSC_lerp);
		scriptPilot.YawInput   = Mathf.Lerp(scriptPilot.YawInput,   yaw,   Time.deltaTime * RSC_lerp);
	}

	public override void Close() {
		scriptPilot.PitchInput = 0.0f;
		scriptPilot.RollInput = 0.0f;
		scriptPilot.YawInput = 0.0f;
		base.Close ();
	}

	public override string GetCommandDescription() {
		// Progress is a fraction of the requested angle and feeds only the displayed estimates.
		float pA = angleElapsed / RSC_angle;
		float pX = RSC_movx * Mathf.Sin(pA * Mathf.PI / 2);
		float pY = startaltitude + RSC_movy * pA + RSC_movx * Mathf.Sin (pA * Mathf.PI);
		float rotUp = Vector3.Dot(Vector3.up * delta_alt, transform.up);
		return string.Format ("Input Roll force {0:0.00},{1:0.00},{2:0.00} lastdelta:{3} angleElapsed:{4}\nlimit:{5} limitz:{6}\ndeltax:{7:0.00} deltay:{8:0.00}\npos:{9:0.00} alt:{10:0.00}\nstartAlt:{11:0.00} movx:{12:0.00} movy:{13:0.00}\npitchP:{14:0.00} up:{15}", 
			scriptPilot.PitchInput, scriptPilot.RollInput, scriptPilot.YawInput, lastdelta, angleElapsed,
			RSC_limit, RSC_limitz, delta_rpos, delta_alt,
			pA, pY, startaltitude, RSC_movx, RSC_movy,
			rotUp, transform.up
		);
	}

	private float lastdelta;
	private float thrs;
	private bool checkexit = false;
	private float startHeading;

	private float startaltitude;
	private Vector3 right;
	private Vector3 up;
	private Vector3 startposition;
	private float delta_rpos;
	private float delta_alt;

	private bool firstRaiseOccur = false;
	private bool canopyTranslateStart = false;
	private bool canopyTranslateOccur = false;
	private Vector3 startX;
}
