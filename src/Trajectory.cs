/*
 * Loads a recorded flight path from a semicolon-separated text resource into parallel lists, one
 * entry per line, for subclasses to replay.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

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
    /// <summary>
    /// These quality values are static, so they are shared by all instances rather than held per
    /// trajectory.
    /// </summary>
    [HideInInspector]
    public static float qualityDistance;
    [HideInInspector]
    public static float qualityRotation;
    [HideInInspector]
    public static float Quality =1;
    /// <summary>
    /// Each call replaces all four lists, so loading again drops the previous path. Offset shifts
    /// both position columns. A missing resource leaves txt null, and reading .text then throws.
    /// </summary>
    public virtual void Load(string ID,Vector3 Offset)
    {
        Positions =new List<Vector3>();
        Quaternions =new List<Quaternion>();
        Throttles =new List<float>();
        ControlPositions =new List<Vector3>();


        TextAsset txt =(TextAsset)Resources.Load( string.Format("Tutorials/{0}",ID));
        string[] lines =txt.text.Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string line in lines)
        {
            string[] s =line.Split(';');
            // Numbers are written with a dot whatever the culture; empty lines are skipped, and any
            // other line with fewer than ten fields throws.
            CultureInfo inv =CultureInfo.InvariantCulture;
            // Fields 0-2 are the position, 3-5 Euler angles in degrees, 6 the throttle and 7-9 the
            // control position. float.Parse accepts a trailing carriage return as whitespace.
            Positions.Add(new Vector3(float.Parse(s[0],inv),float.Parse(s[1],inv),float.Parse(s[2],inv))+Offset);
            Quaternions.Add(Quaternion.Euler(new Vector3(float.Parse(s[3],inv),float.Parse(s[4],inv),float.Parse(s[5],inv))));
            Throttles.Add(float.Parse(s[6],inv));
            ControlPositions.Add(new Vector3(float.Parse(s[7],inv),float.Parse(s[8],inv),float.Parse(s[9],inv))+Offset);
        }

    }
}
