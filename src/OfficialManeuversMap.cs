/*
 * Asset, creatable from the asset menu, that pairs each aerobatic figure with a playBoxID string.
 */
using System;
using UnityEngine;


[CreateAssetMenu]
public class OfficialManeuversMap : ScriptableObject
{
	[Serializable]
    public class OfficialManeuverMap
    {
        public AerobaticFigure figure;
		public string playBoxID;
    }

    public OfficialManeuverMap[] figures;
}
