/*
 * Computes a pitch offset from how fast a position's distance to the main camera changes. Call
 * Process each frame. Calling the static Reset makes every instance reseed on its next Process.
 */
using UnityEngine;
public class DopplerSupport {

    private float lastTimeSample;
    private float lastDoppler;
    private float currentDoppler;
    private float lastDistance;

    /// <summary>
    /// The value -1 is below the initial reset time of 0, so the first Process always seeds.
    /// </summary>
    private float initedAtTime = -1;
    private static float ListenerChangePositionAtTime = 0;

    public static void Reset(){
        ListenerChangePositionAtTime = Time.time;
    }
	
	public float Process( Vector3 position){

        const float approachingModifier = 0.8f;
        const float receedingModifier = 2.5f;

        // Without a main camera it returns 0 and leaves all state untouched.
        if (Camera.main == null)
        {
            return 0;
        }

		float distance;
		float value;

        Vector3 difference = Camera.main.transform.position - position;
        distance = difference.magnitude;

        if (initedAtTime > ListenerChangePositionAtTime)
        {
            // The rate is resampled at most every 0.15 s. Between samples, only the smoothing
            // below runs.
            if (Time.time > lastTimeSample + 0.15f)
            {

                // Positive when the distance shrinks. Example: closing at 40 m/s gives 40 / 200 =
                // 0.2, and the output settles at 0.2 * 2.5 = 0.5.
                value = (lastDistance - distance) / (Time.time - lastTimeSample);

                lastDoppler = value / 200;

                lastTimeSample = Time.time;
                lastDistance = distance;
            }
        }
        else
        {
            // Seeding zeroes both values, so the first frames after a reset return 0 instead of a
            // jump.
            currentDoppler = lastDoppler = 0;
            initedAtTime = Time.time;
            lastTimeSample = Time.time;
            lastDistance = distance;
        }

        currentDoppler = Mathf.Lerp(currentDoppler, lastDoppler, Time.deltaTime * 2);

        if (currentDoppler < 0)
        {
            return currentDoppler * approachingModifier;
        }
        else
        {
            return currentDoppler * receedingModifier;
        }
	}

    /// <summary>
    /// Returns the smoothed value without either modifier.
    /// </summary>
    public float Normalized() {
        return currentDoppler;
    }
}
