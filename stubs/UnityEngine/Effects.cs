// Stand-in for the Unity engine: particles, animations and line renderers as data holders that
// keep what the code sets and answer what it reads. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing;
		public Color startColor = Color.white;
		public float startSpeed = 5f;
		public float startSize = 1f;
		public int maxParticles = 1000;
		float rateMin = 10f, rateMax = 10f;

		public struct MinMaxCurve
		{
			public float constantMin;
			public float constantMax;
			public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }
		}

		/// <summary>A view of the system's emission, as Unity's modules are.</summary>
		public struct EmissionModule
		{
			internal ParticleSystem system;
			public MinMaxCurve rate
			{
				get { return new MinMaxCurve(system.rateMin, system.rateMax); }
				set { system.rateMin = value.constantMin; system.rateMax = value.constantMax; }
			}
		}

		public EmissionModule emission { get { return new EmissionModule { system = this }; } }
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void Clear() { }
	}

	/// <summary>The legacy particle emitter.</summary>
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission = 10f;
		public float maxEmission = 10f;
		public int particleCount;
		public void ClearParticles() { particleCount = 0; }
	}

	public class AnimationState
	{
		public float normalizedTime;
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string blended;
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				// A name never asked for gets a new state in this stub, unlike Unity, which
				// returns null for a clip the Animation doesn't hold.
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}
		/// <summary>
		/// Only records the name, while Unity fades the clip in over time.
		/// </summary>
		public void Blend(string name) { blended = name; }
	}

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		public Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}
}
