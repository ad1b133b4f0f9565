using UnityEngine;

public class EngineFire : MonoBehaviour {
	
	// Use this for initialization
    void Start() {
	
	}
	
	// Update is called once per frame
    void Update() {
        // Divides speed by 0.514444, the knots-to-m/s ratio, and scales the result into particle
        // start speed.
        float kmspeed = StateManager.ActiveStateManager.Speed / 0.514444f;

        GetComponent<ParticleSystem>().startSpeed = kmspeed / 10f;
    }
}
