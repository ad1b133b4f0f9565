/*
 * Follow camera for the active aircraft, stepped in FixedUpdate. The rig is placed currentDistance
 * behind Target along a smoothed copy of its rotation, with speed-based height damping, a lead
 * along the nose and an 8-unit minimum gap at low speed. It is then shaken by weather turbulence
 * and turned to look ahead of the aircraft. Its first child, cameraObject, is orbited around the
 * aircraft by pan angles or auto-rotation, and eases back to rest once both angles are zero. In
 * view 0 the child is also held at least 1 unit above ground found by a downward raycast.
 */
using UnityEngine;

public class CameraSmooth : MonoBehaviour {
	
	public Transform Target;
	
	public float distance = 10.0f;
	public float height = 4.0f;
	public float heightDamping = 3.0f;
	public float rotationDamping = 2.0f;
	
	public float Pause = 1.0f;
	public float TimeBack = 3.0f;
	
	/// <summary>
	/// Pan input; both at zero means no orbit and starts the ease back to rest.
	/// </summary>
	private float AngleX, AngleY;// used by pan angle
	private float smoothedBank;
	
	public bool rotating = false;
	
	private Transform cameraObject;
	private float currentX;
	private float currentY;
	
	private float currentDistance = 10.0f;
	private float runningHeight;
	private float heightDampingFactor;
	
	/// <summary>
	/// -1 asks for a one-off snap to rest, a positive value eases back for that many seconds, and 0
	/// is idle.
	/// </summary>
	private float timeBack = -1f;
	
	private Quaternion smoothedRotation;
	private bool hitted = false;
	
	private void Awake() {
		// Needs at least one child; Reset checks childCount but this does not.
		this.cameraObject = this.transform.GetChild(0);
	}

	public void Start () {
		this.currentDistance = this.distance;
		this.runningHeight = this.height;
	}
	
	
	float factor = 1.0f; //1 = no smooth
	
	public void SmoothIn() {
		this.factor = 0.5f;
	}
	
	public void Reset() {
		this.AngleX = 0.0f;
		this.AngleY = 0.0f;
		
		this.currentX = 0.0f;
		this.currentY = 0.0f;
		
		if(this.transform.childCount > 0) {
			this.cameraObject = this.transform.GetChild(0);
			this.cameraObject.localPosition = Vector3.zero;
			this.cameraObject.localRotation = Quaternion.identity;
		}
		
		this.runningHeight = this.height;
	}
	
	public void SetPanAngle(Vector2 PanAngle) {
		if( !this.rotating ) {
			this.AngleX = PanAngle.x;
			this.AngleY = PanAngle.y;
		}
	}
	
	/// <summary>
	/// Both branches put the child at rest; switching off restores the normal distance, and
	/// switching on pulls back to 60 units.
	/// </summary>
	public void ToggleRotation() { 
		this.rotating = !this.rotating;
		if( !this.rotating ) { // spegne
			this.AngleX = 0.0f;
			this.AngleY = 0.0f;
			
			this.currentX = 0.0f;
			this.currentY = 0.0f;
			
			
			
			this.cameraObject.localPosition = Vector3.zero;
			this.cameraObject.localRotation = Quaternion.identity;
			
			this.runningHeight = this.height;
			
			this.currentDistance = this.distance;
			this.SmoothIn();
		} else { //accende
			this.AngleX = 0.0f;
			this.AngleY = 0.0f;
			
			this.currentX = 0.0f;
			this.currentY = 0.0f;
			
			
			
			this.cameraObject.localPosition = Vector3.zero;
			this.cameraObject.localRotation = Quaternion.identity;
			
			this.runningHeight = this.height;
			
			this.currentDistance = 60f;
		}
	}
	
	private Vector3 positionTurbolenceOffset = Vector3.zero;
	void FixedUpdate () {
		this.smoothedBank = Mathf.LerpAngle(this.smoothedBank, this.Target.transform.eulerAngles.z, Time.deltaTime * 4f);
		
		// The value is 1 + clamp((100 - speed)/10, 0, 3): 4 at speed 70, and 1 at 100 or more.
		this.heightDamping = 1.0f + Mathf.Min(3.0f, Mathf.Max(0f,(100f-Level.ActiveLevel.ActiveAircraft.Velocita)/10.0f))  ;
		
		// The height offset is full in level flight and drops to 0 at 90 degrees of pitch.
		float InclinazioneOrizzonte = Mathf.Abs(Mathf.Cos( Level.ActiveLevel.ActiveAircraft.transform.eulerAngles.x * Mathf.Deg2Rad ));
			
        float wantedRotationAngle = Target.transform.eulerAngles.y;
		
		
        float wantedHeight = Target.transform.position.y + this.runningHeight * InclinazioneOrizzonte;
        float currentRotationAngle = this.transform.eulerAngles.y;
        float currentHeight = this.transform.position.y;

        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, this.rotationDamping * Time.deltaTime);

		this.smoothedRotation = Quaternion.Lerp(this.smoothedRotation, Target.transform.rotation, this.rotationDamping * Time.deltaTime);
		
		if( !Level.ActiveLevel.ActiveAircraft.Vertical ) {
        	// The target grows with speed: at half MaxSpeed with heightDamping 1 it is 1 + 7.5 =
        	// 8.5; vertical mode heads for 20 instead.
        	this.heightDampingFactor = Mathf.Lerp(this.heightDampingFactor ,this.heightDamping + ((Level.ActiveLevel.ActiveAircraft.Velocita / Level.ActiveLevel.ActiveAircraft.MaxSpeed )  * 15), Time.deltaTime * 5.0f);
		} else {
			this.heightDampingFactor = Mathf.Lerp(this.heightDampingFactor, 20f,Time.deltaTime);
		}
		
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, this.heightDampingFactor * Time.deltaTime);
		
        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
        
		// The point lies behind Target along the smoothed forward, plus 0.9 of one step's travel
		// along Target.forward.
		Vector3 pos = Target.transform.position - (this.smoothedRotation * Vector3.forward ) * this.currentDistance + ( Level.ActiveLevel.ActiveAircraft.Velocita * this.Target.forward  * Time.deltaTime*0.9f );
		
		pos = new Vector3( pos.x, Mathf.Lerp(currentHeight, pos.y, Time.deltaTime), pos.z );
		
		// Below speed 100, a point nearer than 8 units is pushed out along the same line to
		// exactly 8.
		if( Level.ActiveLevel.ActiveAircraft.Velocita < 100f && Vector3.Distance(this.Target.transform.position, pos) < 8f ) {
			pos = Target.transform.position - ((Target.transform.position - pos).normalized * 8f);
		}
		
		
		this.factor = Mathf.Lerp(this.factor, 1f, Time.deltaTime);
		this.factor = 1f;
		
		this.transform.position = Vector3.Lerp(this.transform.position, pos, this.factor);

		
		// This local shadows the field: speed/StallSpeed*1.5 clamped to 0..4, so 1.5 at stall
		// speed and 4 from about 2.67 times stall.
		float factor = Mathf.Clamp( Level.ActiveLevel.ActiveAircraft.Velocita / Level.ActiveLevel.ActiveAircraft.StallSpeed * 1.5f, 0f, 4f );
		
		this.positionTurbolenceOffset = Vector3.Lerp( this.positionTurbolenceOffset, new Vector3( RW_WeatherSet.instance.turbolenceX * factor, RW_WeatherSet.instance.turbolenceY * factor, RW_WeatherSet.instance.turbolenceX * factor), Time.deltaTime);
		
		
		this.transform.position += this.positionTurbolenceOffset;
		 
		float velocitaScalata = Mathf.Clamp(Level.ActiveLevel.ActiveAircraft.Velocita / Level.ActiveLevel.ActiveAircraft.CameraVelocitySmoothFactor, Level.ActiveLevel.ActiveAircraft.CameraVelocitySmoothMin, Level.ActiveLevel.ActiveAircraft.CameraVelocitySmoothMax );
		
		// The aim point is the midpoint of two points, one ahead along the velocity direction and
		// one ahead along the nose, both at the clamped look-ahead distance.
		Vector3 velCentro = ( ( this.Target.transform.position + this.Target.GetComponent<Rigidbody>().velocity.normalized * velocitaScalata ) + ( this.Target.transform.position + this.Target.transform.forward * velocitaScalata ) ) / 2f; 
		
		// Slow or vertical flight aims along the nose only.
		if( this.Target.GetComponent<Rigidbody>().velocity.magnitude < 10f || Level.ActiveLevel.ActiveAircraft.Vertical ) { // HANDLE VELOCITY
			velCentro = this.Target.transform.position + this.Target.transform.forward * velocitaScalata;
		}
		
		
		this.transform.rotation = Quaternion.Lerp( this.transform.rotation, this.Target.transform.rotation, 4f * Time.deltaTime);
		this.transform.rotation = Quaternion.Lerp( this.transform.rotation, Quaternion.LookRotation( velCentro - this.transform.position, this.transform.up),  3f*Time.deltaTime);
		
		if( this.rotating ) {
			this.AngleY = 0f;
			// Here deltaTime is the fixed step, so AngleX gains 1, or 180 degrees of orbit, every
			// 5 seconds.
			this.AngleX += Time.deltaTime/5f;
		}
		
		// While shaking, the orbit block is skipped and the child keeps its last offset.
		if( !Level.ActiveLevel.IsShacking ) {
			if(this.AngleX == 0f && this.AngleY == 0f) { // torna a bomba
				if( this.timeBack < 0f ) {
					this.timeBack = 0f;
					
					this.cameraObject.localPosition = Vector3.zero;
					this.cameraObject.localRotation = Quaternion.identity;
					
					this.runningHeight = this.height;
				} else if( this.timeBack > 0f ) {
					// The child eases back for TimeBack seconds; once timeBack turns negative, the
					// branch above snaps it to exact rest and parks timeBack at 0.
					this.timeBack -= Time.deltaTime;
					
					this.currentX = 0f;
					this.currentY = 0f;
					
					this.cameraObject.localPosition = Vector3.Lerp( this.cameraObject.localPosition, Vector3.zero, Time.deltaTime * 3f );
					this.cameraObject.localRotation = Quaternion.Lerp( this.cameraObject.localRotation, Quaternion.identity, Time.deltaTime * 3f);
					
					this.runningHeight = Mathf.Lerp(this.runningHeight, this.height, Time.deltaTime * 3f);
				}
			} else { //rotate 
				this.timeBack = this.TimeBack;
				
				this.currentX = Mathf.Lerp( this.currentX, this.AngleX * 180f, Time.deltaTime*3f);
				this.currentY = Mathf.Lerp( this.currentY, this.AngleY * 20f, Time.deltaTime*3f );
							
				// Resetting first makes the angles absolute; the orbit centre is the aircraft one
				// step ahead.
				this.cameraObject.localPosition = Vector3.zero;
				this.cameraObject.localRotation = Quaternion.identity;
				
				this.cameraObject.RotateAround( this.Target.position + Level.ActiveLevel.ActiveAircraft.Velocity * Time.deltaTime, Level.ActiveLevel.ActiveAircraft.transform.right, this.currentY );
				this.cameraObject.RotateAround( this.Target.position + Level.ActiveLevel.ActiveAircraft.Velocity * Time.deltaTime, this.transform.up, -this.currentX );
			} 
		}
		
		if(Level.ActiveLevel.currentView == 0) {
			// The ray starts 100 above the child and reaches 200 down, limited to layers 13 and
			// 15.
			Ray r = new Ray( new Vector3(this.cameraObject.position.x, this.cameraObject.position.y + 100f, this.cameraObject.position.z),Vector3.down);
			RaycastHit hit;
			int mask = (1 << 13) | (1 << 15);
			
			if( Physics.Raycast(r,out hit, 200f, mask) ) {
				// Ground within 1 unit below the child lifts it to 1 unit of clearance.
				if( hit.point.y + 1f > this.cameraObject.position.y ) {
					this.hitted = true;
					this.cameraObject.position = new Vector3(this.cameraObject.position.x, hit.point.y + 1f, this.cameraObject.position.z );
				} else {
					// hitted makes the child return to rest once after the lift ends.
					if( hitted ) {
						this.hitted = false;
						this.cameraObject.localPosition = Vector3.zero;
					}
				}
			} else {
				if( hitted ) {
					this.hitted = false;
					this.cameraObject.localPosition = Vector3.zero;
				}
			}
		}
	}
}
