using UnityEngine;

/// <summary>
/// The device's graphics tier, 0 (lowest) to 3, and what it allows.
/// </summary>
public static class QualitySet
{
	public static int GlobalLevel = 2;

	// 0 for the plain projector shadow, 1 for the detailed blob.
	public static int BlobShadowLevel
	{
		get { return GlobalLevel >= 2 ? 1 : 0; }
	}

	public static bool RealtimeShadows
	{
		get { return GlobalLevel >= 3; }
	}
}
