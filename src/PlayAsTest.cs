/*
 * On start, loads the level prefab named by each PlayBox from Resources and gathers, for
 * standard-maneuver levels, the playAsCollection of the selected maneuver into one debug log.
 */
using UnityEngine;

public class PlayAsTest : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        string log = string.Empty;
        foreach (PlayBox p in PlayBox.PlayBoxes)
        {
            GameObject o = (GameObject)Resources.Load(string.Format("Levels/{0}", p.levelName));
            if (o != null)
            {
                Level l = o.GetComponent<Level>();
                // The "as" cast yields null for any other level type, so those levels are skipped,
                // as are names that load nothing.
                Level_StandardManeuver l2 = l as Level_StandardManeuver;
                if (l2 != null)
                {
                    log += string.Format("\n{0} Play as:{1}",p.levelName, l2.figure.Maneuvers[l2.playAs].playAsCollection);
                }
            }
        }
        Debug.Log(log);
    }

    // Update is called once per frame
    void Update()
    {
	
    }
}
