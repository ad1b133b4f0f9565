/*
 * Each physics step, pulls a player-flown aircraft toward a recorded maneuver path, scores how
 * closely it follows, and prompts the pilot about rudder, gear and smoke. Start builds a
 * ManeuverPlayer and looks up the level's controls. FixedUpdate samples the path at the time
 * elapsed since startAircraftTime, puts LinkHud on that sample, and moves the aircraft toward it
 * with strengths chosen by ControlMode and the static SuperMagnet flag. The first 3.5 seconds run
 * a camera intro with a strong pull. The object shuts itself down once less than cuttingSeconds of
 * path remain.
 */
using UnityEngine;

public class MagneticTrailer : MonoBehaviour {
	public Maneuver maneuver;
	public GameObject LinkHud;

	private ManeuverPlayer player;

	/// <summary>
	/// Every path time in FixedUpdate is Time.time minus this value, so it must mark the moment the
	/// path starts.
	/// </summary>
	public static float startAircraftTime;
	public bool manageSmoke=true;
	/// <summary>
	/// Global override; FixedUpdate compares it with CurrentSuperMagnet so a change is applied
	/// once, on the step it happens.
	/// </summary>
	public static bool SuperMagnet;
	public bool CurrentSuperMagnet;
	
	[HideInInspector]
	public float cuttingSeconds=10f;

	private GUI_ThrottleSlider_NGUI throttleSlider;
	private SingleControlManager leftRudder;
	private SingleControlManager rightRudder;
	private SingleControlManager gear;
	private SingleControlManager smoke;

	private Vector3 positionTo;
	private Quaternion rotationTo;
	
	AnimationCurve cameraC = AnimationCurve.EaseInOut(0,0,1,1);

	/// <summary>
	/// The static quality would otherwise keep the last run's value into the next one.
	/// </summary>
	void Awake(){
		quality = 1;
	}

	void Start() {
		player = new ManeuverPlayer(maneuver,ManeuverPlayer.LerpQuality.ForPlayer);

		LinkHud.SetActive(true);
		// Seeds gearDown from the path's first sample, so a gear change is reported only when the
		// aircraft later differs from it.
		gearDown = (player.StateAtBegin().gear==eGearState.DOWN);
		LinkHud.SetActive(true);

		throttleSlider = Level.ActiveLevel.SingleControls["Throttle"].GetComponent<GUI_ThrottleSlider_NGUI>();
		throttleSlider.AutoLocked = true;
		leftRudder = Level.ActiveLevel.SingleControls["LeftRudder"];
		rightRudder = Level.ActiveLevel.SingleControls["RightRudder"];
		
		// Gear is optional here, and every later use checks it for null; the other controls are
		// fetched unconditionally.
		gear = Level.ActiveLevel.SingleControls.ContainsKey("Gear") ? Level.ActiveLevel.SingleControls["Gear"] : null;
		smoke = Level.ActiveLevel.SingleControls["Smoke"];
	}

	private bool Linked=true;
	private float QualityDistanceLimit=20;
	private float QualityAngleLimit=20;

	public static int CurrentQualityPoints;

	
	private float moveMaxDelta=20f;
	private float rotateMaxDelta=20f;
	
	/// <summary>
	/// One tuning triple per ControlMode (0, 1, 2); autoforce2 stays at its default of 0.
	/// </summary>
	private float autoforce0=0.7f;
	private float moveFactor0=1.25f;
	private float rotateFactor0=6.5f; 
	private float autoforce1=0.2f;
	private float moveFactor1=0.7f;
	private float rotateFactor1=2f;
	private float autoforce2;
	private float moveFactor2=0.35f;
	private float rotateFactor2=1f;
	
	/// <summary>
	/// Active values, copied from one triple or scaled up by the intro and SuperMagnet code.
	/// </summary>
	private float autoforce=0.1f;
	private float moveFactor=0.25f;
	private float rotateFactor=1f;
	
	/// <summary>
	/// Smoothed 0..1 strength of the arcade pull, so it fades in and out instead of switching.
	/// </summary>
	private float lerpedSimForce=0f;
	
	private int ControlMode;
	
	private PilotState state;
	
	private bool gearDown;
	private int rudder;
	
	public static float StateQuality;
	
	private static float quality=1;
	/// <summary>
	/// Outside PLAYING this always reads 1, whatever the last computed quality was.
	/// </summary>
	public static float Quality{
		get{
			return Master.GameState != eGameState.PLAYING ? 1f : quality;
		}
	}
	
	private float lastDistance;
	
	
	
	protected void FixedUpdate() {
		if (Master.Paused)
			return;

		if (Time.time-startAircraftTime>player.TotalTime-cuttingSeconds){
			
			if (gear) gear.StopEvidence();
			if (leftRudder) leftRudder.StopEvidence();
			if (rightRudder) rightRudder.StopEvidence();
			if (smoke) smoke.StopEvidence();
			LinkHud.SetActive(false);
			InGamePoints.instance.stopped=true;
			Manager.instance.MagneticTrailer.alpha=0;
			Level.ActiveLevel.SendMessage("TrajectoryEnd");
			gameObject.SetActive(false);
			return;
		}
		
		// Intro window: a is 1 up to 1 s, 0.5 at 2 s and 0 from 3 s, and eased into v; at v=1 the
		// camera sits 4x further back, 2.5x higher and at 70 degrees field of view.
		if (Time.time-startAircraftTime<=3.5f){
			float a=1-Mathf.Clamp01((Time.time-1-startAircraftTime)/2f);
			float v=cameraC.Evaluate(a);
			Level.ActiveLevel.CameraGroup.GetComponentInChildren<CameraSmooth>().distance=Level.ActiveLevel.ActiveAircraft.CameraDistance*(1+v*3);
			Level.ActiveLevel.CameraGroup.GetComponentInChildren<CameraSmooth>().height=Level.ActiveLevel.ActiveAircraft.CameraHeight*(1+v*1.5f);
			Level.ActiveLevel.CameraGroup.GetComponentInChildren<CameraSmooth>().Start();
			Level.ActiveLevel.MainCamera.GetComponent<Camera>().fieldOfView=60+v*10f;
			// From 3 to 3.5 s this branch reapplies the normal tuning each step and turns on touch
			// camera and scoring.
			if (a==0){
				ControlMode=StateManager.ActiveStateManager.ControlMode;
				switch (ControlMode){
					case 0:autoforce=autoforce0;
							moveFactor=moveFactor0;
							rotateFactor=rotateFactor0;
							break;
					case 1:autoforce=autoforce1;
							moveFactor=moveFactor1;
							rotateFactor=rotateFactor1;
							break;
					case 2:autoforce=autoforce2;
							moveFactor=moveFactor2;
							rotateFactor=rotateFactor2;
							break;
				}
				if (SuperMagnet){
					ControlMode=0;
					autoforce=autoforce0*20;
					moveFactor=moveFactor0*20;
					rotateFactor=rotateFactor0*20;
				}
			
				InGamePoints.instance.stopped=false;
				Level.ActiveLevel.CameraGroup.GetComponentInChildren<CameraTouch>().enabled=true;
			}else{
				Level.ActiveLevel.CameraGroup.GetComponentInChildren<CameraTouch>().enabled=false;
				InGamePoints.instance.stopped=true;
				ControlMode=0;
				// During the intro the pull is strengthened up to 11x (at a=1), so the aircraft
				// snaps onto the path.
				autoforce=autoforce0*(1+10*(a));
				moveFactor=moveFactor0*(1+10*(a));
				rotateFactor=rotateFactor0*(1+10*(a));
			}
		}
		if (CurrentSuperMagnet!=SuperMagnet){
				
				if (SuperMagnet){
					ControlMode=0;
					autoforce=autoforce0*20;
					moveFactor=moveFactor0*20;
					rotateFactor=rotateFactor0*20;
				}else{
					ControlMode=StateManager.ActiveStateManager.ControlMode;
					switch (ControlMode){
						case 0:autoforce=autoforce0;
								moveFactor=moveFactor0;
								rotateFactor=rotateFactor0;
								break;
						case 1:autoforce=autoforce1;
								moveFactor=moveFactor1;
								rotateFactor=rotateFactor1;
								break;
						case 2:autoforce=autoforce2;
								moveFactor=moveFactor2;
								rotateFactor=rotateFactor2;
								break;
					}
				}
			CurrentSuperMagnet=SuperMagnet;
		}
		
		
		
		if (Master.GameState == eGameState.PLAYING) {
			state = player.NextAt(Time.time - startAircraftTime);
			
			Aircraft AA = Level.ActiveLevel.ActiveAircraft;
			// The marker sits on the sampled position plus the aircraft's ribbon offset, rotated
			// by the sampled attitude.
			LinkHud.transform.localPosition = state.position + state.rotation * AA.RibonOffset;
			LinkHud.transform.localRotation = state.rotation;

			float distance = Vector3.Distance(AA.transform.position, LinkHud.transform.position);
			float ang = Mathf.Abs(Quaternion.Angle(AA.transform.rotation, LinkHud.transform.rotation));
			
					
			// Once unlinked, no guidance or scoring happens until the aircraft is back within 300
			// units and 90 degrees of the path.
			if (!Linked){
				if (distance<300 && ang<90){
					Linked=true;
				
				}else{
					leftRudder.StopEvidence();
					rightRudder.StopEvidence();
					smoke.StopEvidence();
				}
				
				return;
			}
			
			// Points grow with how hard the path is being flown: inputs (0.5, 0, -0.2) give 50 +
			// 500 + 0 + 200 = 750.
			CurrentQualityPoints=(int)(50f+
				(Mathf.Abs(state.inputs.x)*1000f)+
				(Mathf.Abs(state.inputs.y)*1000f)+
				(Mathf.Abs(state.inputs.z)*1000f));
			

			// Breaking the link hides the trailer indicator and shows every control; guidance
			// stays off until the re-link test above passes.
			if (distance>300 || ang>90){
				Linked=false;
				Manager.instance.MagneticTrailer.alpha=0;
				foreach (GameObject go in ControlPanelManager.instance.CompleteControls)
				{
					go.SetActive(true);
				}
				return;
			}

			// P is the aircraft's offset across the marker's own plane, ignoring how far ahead or
			// behind it is.
			Vector3 vP=LinkHud.transform.InverseTransformPoint(Level.ActiveLevel.ActiveAircraft.transform.position);
			Vector2 P=new Vector2(vP.x, vP.y);
			
			// The indicator is drawn only if the point 25 units ahead of the midpoint is in front
			// of the camera and inside the viewport.
			Vector3 HMidPoint=((LinkHud.transform.position+Level.ActiveLevel.ActiveAircraft.transform.position)/2f)+(Level.ActiveLevel.ActiveAircraft.transform.forward*25);
			Vector3 AuxiliaryPoint=Camera.main.WorldToViewportPoint(HMidPoint);
			if (AuxiliaryPoint.x>=0 && AuxiliaryPoint.x<=1 && AuxiliaryPoint.y>=0 && AuxiliaryPoint.y<=1 && AuxiliaryPoint.z>=0){
				
				Vector3 AA_Z25_vp=Manager.instance.UICamera.ViewportToScreenPoint(AuxiliaryPoint);
				// Converts screen pixels into a UI space 768 units tall, with x measured from the
				// screen centre.
				float displayRatio=768f/Screen.height;
				Vector3 AA_Z25_local=new Vector3(((AA_Z25_vp.x-Screen.width/2)*displayRatio),-768+(AA_Z25_vp.y*displayRatio),0);

				Vector3 LH_Z25=LinkHud.transform.position+(Level.ActiveLevel.ActiveAircraft.transform.forward*25);
				Vector3 LH_Z25_vp=Camera.main.WorldToViewportPoint(LH_Z25);
				Vector3 LH_Z25_s=Manager.instance.UICamera.ViewportToScreenPoint(LH_Z25_vp);
				Vector3 LH_Z25_local=new Vector3((LH_Z25_s.x-Screen.width/2)*displayRatio,-768+(LH_Z25_s.y*displayRatio),0);
				Manager.instance.MagneticTrailer.transform.localPosition=AA_Z25_local;
				
				// Vector3.Angle is unsigned, so the sign of the x difference picks which way the
				// indicator rotates.
				float ang2 = Vector3.Angle(Vector3.up, AA_Z25_local-LH_Z25_local);
				Manager.instance.MagneticTrailer.transform.localEulerAngles=new Vector3(0,0,-ang2*Mathf.Sign((AA_Z25_local-LH_Z25_local).x));
				
				// Invisible when the offset is under about 0.39 units (squared 0.15), fully opaque
				// at about 1.77 (squared 3.15).
				Manager.instance.MagneticTrailer.alpha=Mathf.Clamp01((P.sqrMagnitude/3f)-0.05f);
			}else{
				Manager.instance.MagneticTrailer.alpha=0;
			}
			
			LinkHud.SetActive(true);
			
			// Harder path inputs pull harder: 0.6 with no input, about 1.9 at input magnitude 1.
			float moveX=0.6f+(state.inputs.magnitude*1.3f);
			
			// Example: distance 4 and moveFactor 1.25 give 5 per second (below the 20 cap); times
			// 0.02 s and moveX 0.6 that is a 0.06-unit step.
			float moveDelta=Time.deltaTime*Mathf.Min(distance*moveFactor,moveMaxDelta)*moveX;
			
			// Subtracting this step's velocity offsets the rigidbody's own motion; the factor
			// fades that offset to 0 at the marker and is full beyond 5 units.
			float distanceMoveFactor=Mathf.Clamp01(distance/5f);
			// Rotation pull is full at the marker and drops to 0.2 beyond 40 units; mode 0 doubles
			// it.
			float rotateFalloff=0.2f+(1-Mathf.Clamp01(distance/40f))*0.8f;
			
			
			if (ControlMode==0){
				rotateFalloff*=2f;
				
			}
			
			switch (ControlMode){
				case 0://Simule
				case 1://Gih
					AA.transform.position = Vector3.MoveTowards(AA.transform.position, LinkHud.transform.position-(AA.m_Rigidbody.velocity*Time.deltaTime*distanceMoveFactor), moveDelta);
										
					if (!SuperMagnet){
						AA.transform.rotation = Quaternion.RotateTowards(AA.transform.rotation, LinkHud.transform.rotation, Time.deltaTime *Mathf.Min(ang*rotateFactor, rotateMaxDelta)*moveX*rotateFalloff);
					}else{
						AA.transform.rotation=LinkHud.transform.rotation;
					}
					
					AA.YawInputRef = state.inputs.z;

					
					// In these modes the transform is moved directly, so no extra autopilot force
					// is requested.
					AA.AutoForce = 0;
					
					AA.MagneticGuided=true;
					
					break;
					
				case 2://Arcade
					
					float attenuationForce=1;
					// The arcade pull fades toward zero whenever the aircraft is not in the INVOLO
					// state.
					if (AA.Stato!=eAereoState.INVOLO){
						attenuationForce=0;
					}
					
					lerpedSimForce=Mathf.Lerp(lerpedSimForce,attenuationForce,Time.deltaTime);
					
					// The pull shrinks with distance: 20/(d+20) is 1 at the marker and 0.5 at 20
					// units.
					float attenuation=(20/(Mathf.Abs(distance)+20))*lerpedSimForce*moveX;
					AA.transform.position = Vector3.MoveTowards(AA.transform.position, LinkHud.transform.position-(AA.m_Rigidbody.velocity*Time.deltaTime*distanceMoveFactor), Time.deltaTime*Mathf.Min(distance*moveFactor,moveMaxDelta)*attenuation);
					
					
					// Arcade yaw help applies only while the pilot's rudder has the same sign as
					// the path's rudder.
					if (state.inputs.z!=0 && InputManager.ActiveInputManager.Rudder!=0 && Mathf.Sign(state.inputs.z)==Mathf.Sign(InputManager.ActiveInputManager.Rudder)){
						AA.YawInputRef = state.inputs.z;
					
					
						AA.AutoForce = autoforce;
					
						AA.MagneticGuided=true;
					}
					
					break;
			}
			
			bool ThisGearDown = AA.LandingGearState == eGearState.DOWN || AA.LandingGearState == eGearState.TODOWN;
			if (ThisGearDown != gearDown && InGamePoints.instance!=null) {
				InGamePoints.instance.GearPressed(ThisGearDown);
				gearDown = ThisGearDown;
			}
			int ThisRudder=0;
			if (leftRudder.isCurrentlyPressed) ThisRudder=-1;
			// If both rudders are held, right wins.
			if (rightRudder.isCurrentlyPressed) ThisRudder=1;
			if (ThisRudder != rudder && InGamePoints.instance!=null) {
				InGamePoints.instance.RudderPressed(ThisRudder);
				rudder = ThisRudder;
			}


			// Any unmet prompt below sets this to 0 for the step.
			StateQuality=1;
			// Beyond the MinimumShowedRudder dead band the path wants the pedal held; inside it, a
			// held pedal is a mismatch.
			if (state.inputs.z < -maneuver.MinimumShowedRudder) {
				if (leftRudder.isCurrentlyPressed) leftRudder.StopEvidence();
				else {
					leftRudder.Evidence("Press");
					StateQuality = 0;
				}
			} else {
				if (!leftRudder.isCurrentlyPressed) leftRudder.StopEvidence();
				else {
					leftRudder.Evidence("Release");
					StateQuality = 0;
				}
			}
			if (state.inputs.z > maneuver.MinimumShowedRudder) {
				if (rightRudder.isCurrentlyPressed) rightRudder.StopEvidence();
				else {
					StateQuality = 0;
					rightRudder.Evidence("Press");
				}
			} else {
				if (!rightRudder.isCurrentlyPressed) rightRudder.StopEvidence();
				else {
					StateQuality = 0;
					rightRudder.Evidence("Release");
				}
			}
			
			
			if (state.gear == eGearState.DOWN && 
				(Level.ActiveLevel.ActiveAircraft.LandingGearState == eGearState.UP || Level.ActiveLevel.ActiveAircraft.LandingGearState == eGearState.TOUP)
				|| state.gear == eGearState.UP && (Level.ActiveLevel.ActiveAircraft.LandingGearState == eGearState.DOWN || Level.ActiveLevel.ActiveAircraft.LandingGearState == eGearState.TODOWN)
			){
				StateQuality = 0;
				if (gear != null) {
					if (state.gear == eGearState.DOWN) {
						gear.Evidence("GearDown");
					}else {
						gear.Evidence("GearUp");
					}
				}
			}else{
				if (gear != null) gear.StopEvidence();
			}
			
			// With manageSmoke the path drives smoke directly and never lowers StateQuality;
			// otherwise the pilot is prompted.
			if (manageSmoke){
				Level.ActiveLevel.ActiveAircraft.Smoke=state.smoke;
			}else{
				if (Level.ActiveLevel.ActiveAircraft.Smoke!=state.smoke){
					StateQuality=0;
					if (state.smoke){
						smoke.Evidence("SmokeOn");
					}else{
						smoke.Evidence("SmokeOff");
					}
				}else{
					smoke.StopEvidence();
				}
			}
			
			if (throttleSlider.AutoLocked) {
				Vector3 attenuatedVelocity = LinkHud.transform.position - (AA.transform.position + AA.m_Rigidbody.velocity*Time.deltaTime);
				// Close to the marker the path's brake and throttle are followed tightly (throttle
				// lerp rate 20 per second).
				if (distance<1.5f){
					InputManager.ActiveInputManager.setAirbrake(state.brake);
					InputManager.ActiveInputManager.Potenza = Mathf.Lerp(InputManager.ActiveInputManager.Potenza, state.thottle, Time.deltaTime * 20);
				}else{
					// Adds throttle for the forward gap to the predicted position: a gap 10 units
					// ahead adds 0.8; a negative sum turns into airbrake instead.
					float addAttenuation = Vector3.Dot(attenuatedVelocity, AA.transform.forward)/5 * 0.4f;
					if (state.thottle+addAttenuation<0){ 
						InputManager.ActiveInputManager.Potenza =0;
						InputManager.ActiveInputManager.setAirbrake(Mathf.Clamp01(Mathf.Abs(state.thottle+addAttenuation)+state.brake));
						
					}else{
						InputManager.ActiveInputManager.Potenza = Mathf.Lerp(InputManager.ActiveInputManager.Potenza, state.thottle+addAttenuation,Time.deltaTime*2);
						InputManager.ActiveInputManager.setAirbrake(0);
					}
				}
				throttleSlider.setByCurrentState();
			}

			// Example: distance 2 and angle 2 degrees give quality 1; distance 20 and 20 degrees
			// give 1 - 0.9*0.9 = 0.19; the floor is 0.1.
			quality = 1f - Mathf.Clamp01((distance/QualityDistanceLimit-0.1f +ang/QualityAngleLimit-0.1f)/2f)*0.9f;
			lastDistance=distance;
		}
	}
	
	
	/// <summary>
	/// Debug readout of the current sample; the leading newlines push it below other on-screen
	/// text.
	/// </summary>
	void _OnGUI(){
		
		if (state!=null){
			GUILayout.Label(string.Format("\n\n\n\n\n\nsmoke:{0}\ninput:{1}\ntime:{2}\nRudder:{3:0.000}",
				state.smoke,
				state.inputs,
				Time.time - startAircraftTime,
				state.inputs.z
				
				));
		}
	}

}
