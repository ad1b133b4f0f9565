/*
 * Serializable data for one briefing graphic: prefab name, text, offset, rotation, scale, time and
 * index.
 */
using System;
using UnityEngine;

[Serializable] 
public class BriefingGraphic
{
    /// <summary>
    /// BG=>Briefing Graphic
    /// </summary>
    public string BGPrefab;
    public string ID = string.Empty;
    [Multiline]
    public string BGText = string.Empty;
    public Vector3 BGOffset = Vector3.zero;
    public Vector3 BGRotation = Vector3.zero;
    public Vector3 BGScale = Vector3.one;
    public float BGTime;
    public int Index;
}
