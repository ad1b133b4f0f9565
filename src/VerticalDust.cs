/*
 * Plays a dust cloud on the ground under the parent aircraft during low, powered vertical flight.
 * Each frame it snaps the cloud to the ground and fades it with height.
 */
using UnityEngine;

public class VerticalDust : MonoBehaviour {
    Aircraft aircraft;
    public LayerMask layermask = ((1<<13) | (1<<15));

    void Awake() {
        aircraft = transform.parent.GetComponent<Aircraft>();
    }

    void Update() {
        // Dust needs altitude under 30, vertical mode, power above 0.5, and a state that is
        // neither exploded nor ground-collided.
        if (aircraft.Altitude < 30 && aircraft.Vertical && aircraft.Potenza > 0.5f && aircraft.Stato != eAereoState.ESPLOSO && aircraft.Stato != eAereoState.COLLISIONETERRA)
        {
            if (GetComponent<ParticleSystem>().isPlaying == false) {
                GetComponent<ParticleSystem>().Play();
            }
            Ray ray1 = new Ray(new Vector3(transform.parent.position.x, transform.parent.position.y + 10f, transform.parent.position.z), Vector3.down);
            RaycastHit hit;

            // Casts from 10 units above the aircraft, 50 units down, only against layers 13 and
            // 15.
            if (Physics.Raycast(ray1, out hit, 50, layermask))
            {
                transform.position = new Vector3(transform.position.x, hit.point.y + 0.3f, transform.position.z);
            }
            else
            {
                // With no ground hit, the cloud is parked 30 units below locally and so fades
                // fully.
                transform.localPosition = new Vector3(transform.localPosition.x, -30, transform.localPosition.z); 
            }

            // Size grows with height below the aircraft: local y -12 gives 2.4, clamped between 1
            // and 5.
            GetComponent<ParticleSystem>().startSize = Mathf.Clamp(Mathf.Abs(transform.localPosition.y / 5),1,5);
            // Alpha fades over 30 units after the first 3: local y -18 gives 1 - 15/30 = 0.5.
            GetComponent<ParticleSystem>().startColor = new Color(1f,1f,1f,1f-Mathf.Clamp((Mathf.Abs(transform.localPosition.y)-3) / 30f,0f,1f));
        } else if (GetComponent<ParticleSystem>().isPlaying) {
            // Pause then Clear removes the visible particles at once.
            GetComponent<ParticleSystem>().Pause();
            GetComponent<ParticleSystem>().Clear();
        }

    }
}
