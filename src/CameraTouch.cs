/*
 * Turns touch or mouse drags that start in the central 60% of the screen into pan and zoom values
 * in -1..1, and feeds them, smoothed, to InputManager each frame. Screen positions are normalized
 * by screen size. A drag counts only after moving more than 0.05, and its live delta is 5 times
 * the offset from the start point. Releasing commits the delta into TargetPan or TargetZoom, while
 * a release without a drag recenters both to 0. One finger or the left button pans; a two-finger
 * pinch or a right-button horizontal drag zooms. Nothing runs unless the game is playing and not
 * paused.
 */
using UnityEngine;

public class CameraTouch : MonoBehaviour {

	// set in start
	protected Rect rectBoundingBox;
	
	//mouse status
	protected int mousedown = -1;
	/// <summary>
	/// These are touch fingerIds, -1 when free; the first finger pans, and a second makes it a
	/// pinch.
	/// </summary>
	protected int fingerId1 = -1;
	protected int fingerId2 = -1;
	protected bool dragging = false;
	/// <summary>
	/// This is the finger gap at pinch start; 0 means it is not yet captured.
	/// </summary>
	protected float initialDistance = 0f;
	
	//finger data
	protected Vector2 firstTouchPosition = Vector2.zero;
	protected Vector2 secondTouchPosition = Vector2.zero;
	
	//for smooth pan and zoom
	protected float TargetZoom = 0f;
	/// <summary>
	/// The committed values persist between gestures; the Delta fields hold the gesture in
	/// progress.
	/// </summary>
	protected float TargetZoomDelta = 0f;
	
	protected Vector2 TargetPan = Vector2.zero;
	protected Vector2 TargetPanDelta = Vector2.zero;
	
	// Use this for initialization
	void Start () {
		// The box covers 20%..80% of width and height in pixels, using the screen size read once
		// here.
		this.rectBoundingBox = new Rect( 0.2f * Screen.width, 0.2f * Screen.height, 0.6f * Screen.width, 0.6f * Screen.height );
	}
	
	/// <summary>
	/// Drops any gesture in progress and recenters the targets; InputManager values still ease
	/// toward them.
	/// </summary>
	public void Reset() {
		this.TargetZoom = 0f;
		this.TargetZoomDelta = 0f;
		
		this.TargetPan = Vector2.zero;
		this.TargetPanDelta = Vector2.zero;
		
		this.dragging = false;
		this.mousedown = -1;
		
		this.initialDistance = 0f;
		this.fingerId1 = -1;
		this.fingerId2 = -1;
	}
	
	// Update is called once per frame
	protected virtual void Update () {
		if( Master.GameState != eGameState.PLAYING || Master.Paused)  {
			return;
		}
		
		if( ! Master.InputKeyboard ) {
				foreach( Touch t in Input.touches ) {
				switch(t.phase) {
				  case TouchPhase.Began:
						if( this.rectBoundingBox.Contains(t.position)) {
							if( this.fingerId1 == -1 ) {
								this.firstTouchPosition = new Vector2( Mathf.Clamp(t.position.x / Screen.width,-1f,1f), 
				                                                  Mathf.Clamp(t.position.y / Screen.height,-1f,1f)  );
								this.fingerId1 = t.fingerId;
							} else {
								this.secondTouchPosition = new Vector2( Mathf.Clamp(t.position.x / Screen.width,-1f,1f), 
				                                                  Mathf.Clamp(t.position.y / Screen.height,-1f,1f)  );
								this.fingerId2 = t.fingerId;
								// The pinch starts from where the first finger is now, not where it began.
								foreach( Touch f in Input.touches ) {
									if( f.fingerId == this.fingerId1 ) {
										this.firstTouchPosition = new Vector2( Mathf.Clamp(f.position.x / Screen.width,-1f,1f), 
				                                                  Mathf.Clamp(f.position.y / Screen.height,-1f,1f)  );
									}
								}
							}
						}
						break;
					case TouchPhase.Moved:
						
						if( this.fingerId2 == -1 ) {
							if(t.fingerId == this.fingerId1) {
								// Example: starting at x 0.5 and moving to 0.6 gives distance x
								// -0.1, so the pan delta is -0.5.
								Vector2 distance = this.firstTouchPosition - new Vector2 ( Mathf.Clamp(t.position.x / Screen.width, -1f, 1f) , Mathf.Clamp(t.position.y / Screen.height,-1f,1f) );
			
								if( ! this.dragging  ) {
									if( distance.magnitude > 0.05f ) {
										this.dragging = true;
									}
								}
						
								if( this.dragging ) {
									this.TargetPanDelta = distance * 5f;
								}
							}
						} else { // second finger;
							// With two fingers down the gesture always counts as a drag, so a
							// release commits rather than recenters.
							this.dragging = true;
							if(t.fingerId == this.fingerId1) {
								this.firstTouchPosition = new Vector2(Mathf.Clamp(t.position.x / Screen.width,-1f,1f), 
				                                                  Mathf.Clamp(t.position.y / Screen.height,-1f,1f));
							} else if( t.fingerId == this.fingerId2 ) {
								this.secondTouchPosition = new Vector2(Mathf.Clamp(t.position.x / Screen.width,-1f,1f), 
				                                                  Mathf.Clamp(t.position.y / Screen.height,-1f,1f));
							}
						}
						
						break;
						
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						
						if( t.fingerId == this.fingerId1 ) {
							if( ! this.dragging ) {
								this.TargetPan = Vector2.zero;
								this.TargetZoom = 0f;
							} else {
								// Pan is committed with clamping, so repeated drags saturate at
								// ±1.
								this.TargetPan = new Vector2( Mathf.Clamp( this.TargetPan.x + this.TargetPanDelta.x, -1f, 1f ),
					                                        Mathf.Clamp( this.TargetPan.y + this.TargetPanDelta.y, -1f, 1f ) );
							}
					
							this.TargetPanDelta = Vector2.zero;
							this.dragging = false;
							
							this.fingerId1 = -1;
						}
						
						// Lifting the second finger commits the pinch zoom and frees the slot.
						if( t.fingerId == this.fingerId2 ) {
							this.TargetZoom = Mathf.Clamp(this.TargetZoom + this.TargetZoomDelta, -1f, 1f);
							this.initialDistance = 0f;
							this.TargetZoomDelta = 0f;
							
							this.secondTouchPosition = Vector2.zero;
							
							this.fingerId2 = -1;
						}
						
						break;
				}
				}
			
				if( this.fingerId2 > -1 ) {
					if( this.initialDistance == 0f ) {
						this.initialDistance = Vector2.Distance( this.firstTouchPosition, this.secondTouchPosition );
					}
					
					// Spreading the fingers makes this negative: a gap of 0.2 growing to 0.3 gives
					// (0.2 - 0.3) * 5 = -0.5.
					this.TargetZoomDelta = ( this.initialDistance - Vector2.Distance( this.firstTouchPosition, this.secondTouchPosition ) ) * 5f;
				}
		} else {
			//mouse
			if( this.mousedown == -1 ) { // first click
				if( Input.GetMouseButtonDown(0) ) {
					if( !this.rectBoundingBox.Contains(Input.mousePosition)) {
						// Returning here also skips the InputManager update at the end for this
						// frame.
						return;
					}
					this.mousedown = 0;
					
					this.firstTouchPosition = new Vector2( Mathf.Clamp(Input.mousePosition.x / Screen.width,-1f,1f), 
				                                                  Mathf.Clamp(Input.mousePosition.y / Screen.height,-1f,1f) );
				} 
				// If both buttons go down together, the right button wins, since it is checked
				// second.
				if( Input.GetMouseButtonDown(1) ) {
					if( !this.rectBoundingBox.Contains(Input.mousePosition)) {
						return;
					}
					this.mousedown = 1;
					
					this.firstTouchPosition = new Vector2( Mathf.Clamp(Input.mousePosition.x / Screen.width,-1f,1f), 
				                                                  Mathf.Clamp(Input.mousePosition.y / Screen.height,-1f,1f) );
				}
			} else {
				// Either button's release ends the gesture, and the early return skips this
				// frame's InputManager update.
				if( Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) ) { //released
					if( !this.dragging ) {
						this.TargetPan = Vector2.zero;
						this.TargetZoom = 0f;
					} else {
						this.TargetPan = new Vector2( Mathf.Clamp( this.TargetPan.x + this.TargetPanDelta.x, -1f, 1f ),
					                                 Mathf.Clamp( this.TargetPan.y + this.TargetPanDelta.y, -1f, 1f ) );
					
						// Unlike touch, a mouse release commits pan and zoom together.
						this.TargetZoom = Mathf.Clamp( this.TargetZoom + this.TargetZoomDelta, -1f, 1f);
					}
					this.TargetPanDelta = Vector2.zero;
					this.TargetZoomDelta = 0f;
					
					this.mousedown = -1;
					this.dragging = false;
					return;
				} else { //down
				
					Vector2 distance = this.firstTouchPosition - new Vector2 ( Mathf.Clamp(Input.mousePosition.x / Screen.width, -1f, 1f) , Mathf.Clamp(Input.mousePosition.y / Screen.height,-1f,1f) );
					
					if( ! this.dragging ) {
						if( distance.magnitude > 0.05f ) {
							this.dragging = true;
						}
					}
				
					if( this.dragging ) {
						if( this.mousedown == 0 ) {
							this.TargetPanDelta = distance * 5f;
						} 
						if( this.mousedown == 1) {
							// Only horizontal movement zooms with the right button.
							this.TargetZoomDelta = distance.x * 5f;
						}
					}
				}
			}
		}
		
		// Each frame, the InputManager values move 5*dt of the way toward committed plus live
		// values, clamped to ±1.
		InputManager.ActiveInputManager.setPanAngle( Vector2.Lerp(InputManager.ActiveInputManager.PanAngle, new Vector2( Mathf.Clamp( this.TargetPan.x + this.TargetPanDelta.x, -1f, 1f ),
					                                        Mathf.Clamp( this.TargetPan.y + this.TargetPanDelta.y, -1f, 1f ) ) , Time.deltaTime * 5f ));

		InputManager.ActiveInputManager.setZoom( Mathf.Lerp(InputManager.ActiveInputManager.Zoom, Mathf.Clamp( this.TargetZoom + this.TargetZoomDelta, -1f, 1f), Time.deltaTime * 5f));
	}
}
