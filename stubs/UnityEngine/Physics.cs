// Stand-in for the Unity engine: physics without a solver. Called each fixed step by PlayerLoop.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public static class Physics
	{
		internal static void Step() { }
	}
}
