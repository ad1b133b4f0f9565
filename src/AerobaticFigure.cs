/*
 * Stores one aerobatic figure as a Unity asset made from the asset menu: its maneuvers, airshow
 * listing data, briefing graphics, camera script text, and briefing timing and zoom values.
 */
using UnityEngine;

[CreateAssetMenu()]
public class AerobaticFigure : ScriptableObject
{
    [Space(30), Header("Maneuver")]
    public Maneuver[] Maneuvers;

    [Header("Airshow Setting")]
    public string title;
    public string iconName;
    public bool isOfficial;
    public int officialNumber;
    public bool needTakeoffLand;
    public int playAsDefault;

    [Header("BriefingGraphics")]
    [Space(10)]
    public BriefingGraphic[] BriefingGraphics;

    [TextArea(10, 10)]
    public string cameraScript;

    [Space(20), Header("Briefing Setting")]
    public float secondCutFromBegining = 5;
    public float secondCutFromEnd = 5;

    [Space(10)]
    public float acceleration = 5;
    public float waitBeforeRestart = 5;

    [Space(10)]
    public Vector3 briefingZoom = Vector3.one;
}
