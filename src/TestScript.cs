using UnityEngine;

public class TestScript : MonoBehaviour
{
    private Master master;

    // Use this for initialization
    void Start()
    {
        // Only the call matters here; the returned aircraft is discarded and the master field is
        // never assigned.
        Master.GetRandomAircraft();
    }
	
    // Update is called once per frame
    void Update()
    {
    }
}
