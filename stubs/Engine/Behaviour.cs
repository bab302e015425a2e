// Stands in for the Unity engine: behaviours, Invoke and coroutines (run by Host.Frame on scaled time).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour b) Host.Refresh(b);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, live, started;

		// Invokes go on while the object is inactive (as in Unity) and end when it is destroyed.
		public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Inv { owner = this, name = methodName, due = Time.timeD + time });
		public void CancelInvoke() => Host.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
		public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.name == methodName);

		// Runs at once up to the first yield; stops when the object is deactivated or destroyed.
		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCo(this, routine, null);
		public Coroutine StartCoroutine(string methodName, object value = null) => Host.StartCo(this, Host.CallRaw(this, methodName, value, out _) as IEnumerator, methodName);
		public void StopCoroutine(string methodName) => Host.StopCo(c => ReferenceEquals(c.owner, this) && c.name == methodName);

		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal List<IEnumerator> stack = new List<IEnumerator>();
		internal string name;
		internal object wait;
		internal int frame;
		internal double until;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }
}
