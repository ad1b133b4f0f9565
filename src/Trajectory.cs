using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Script load csv file
/// </summary>
public class Trajectory : MonoBehaviour
{
    [HideInInspector]
    public List<Vector3> Positions =new List<Vector3>();
    [HideInInspector]
    public List<Quaternion> Quaternions =new List<Quaternion>();
    [HideInInspector]
    public List<Vector3> ControlPositions =new List<Vector3>();
    [HideInInspector]
    public List<float> Throttles =new List<float>();
    [HideInInspector]
    public static float qualityDistance;
    [HideInInspector]
    public static float qualityRotation;
    [HideInInspector]
    public static float Quality =1;
    public virtual void Load(string ID,Vector3 Offset)
    {
        Positions =new List<Vector3>();
        Quaternions =new List<Quaternion>();


        // The path is read from Resources/Tutorials/<ID>; each line is one sample separated by
        // ';'.
        TextAsset txt =(TextAsset)Resources.Load( string.Format("Tutorials/{0}",ID));
        string[] lines =txt.text.Split('\n');
        foreach (string line in lines)
        {
            // Columns 0-2 hold the position, 3-5 Euler angles in degrees, 6 the throttle, 7-9 the
            // control position; Offset shifts both positions.
            string[] s =line.Split(';');
            // float.Parse uses the current culture, and any line with fewer than ten fields
            // throws, including an empty trailing line.
            Positions.Add(new Vector3(float.Parse(s[0]),float.Parse(s[1]),float.Parse(s[2]))+Offset);
            Quaternions.Add(Quaternion.Euler(new Vector3(float.Parse(s[3]),float.Parse(s[4]),float.Parse(s[5]))));
            // Throttles and ControlPositions are not reset here, so loading again appends to
            // earlier data.
            Throttles.Add(float.Parse(s[6]));
            ControlPositions.Add(new Vector3(float.Parse(s[7]),float.Parse(s[8]),float.Parse(s[9]))+Offset);
        }

    }
}
