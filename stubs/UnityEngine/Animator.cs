// Part of the plain stand-in for the Unity engine, which is not rebuilt here.
using System.Collections.Generic;

namespace UnityEngine
{
	// Remembers the state played and the parameters set; nothing is animated.
	public class Animator : Behaviour
	{
		public float speed = 1f;

		// The state named by the last Play, null before any.
		public string currentState { get; private set; }

		// How many times Update was called from a script, and the parameters it saw the last time.
		public int updateCount { get; private set; }
		public IReadOnlyDictionary<string, object> parametersAtLastUpdate { get; private set; } = new Dictionary<string, object>();

		Dictionary<string, object> values = new Dictionary<string, object>();
		public IReadOnlyDictionary<string, object> parameters { get { return values; } }

		// A copy made by Instantiate starts with its own, empty set.
		internal override Component Copy()
		{
			var copy = (Animator)base.Copy();
			copy.values = new Dictionary<string, object>();
			return copy;
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			currentState = stateName;
		}

		public void SetBool(string name, bool value) { values[name] = value; }
		public bool GetBool(string name)
		{
			object value;
			return values.TryGetValue(name, out value) && value is bool && (bool)value;
		}

		public void Update(float deltaTime)
		{
			updateCount++;
			parametersAtLastUpdate = new Dictionary<string, object>(values);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(currentState, 1f);
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string stateName;
		readonly float stateLength;

		internal AnimatorStateInfo(string stateName, float length)
		{
			this.stateName = stateName;
			stateLength = length;
		}

		// Every state lasts one second here.
		public float length { get { return stateLength; } }
	}
}
