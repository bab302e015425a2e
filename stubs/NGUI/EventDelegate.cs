// Stands in for the NGUI UI library: a call of a named method on a behaviour, kept in button lists.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	MonoBehaviour mTarget;
	string mMethodName;

	public void Set(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public void Execute()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
		MethodInfo m = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (m != null) m.Invoke(mTarget, null);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// A copy, so a delegate may change the list it runs from.
		foreach (EventDelegate del in new List<EventDelegate>(list)) del.Execute();
	}

	public override bool Equals(object obj)
	{
		EventDelegate del = obj as EventDelegate;
		return del != null && ReferenceEquals(del.mTarget, mTarget) && del.mMethodName == mMethodName;
	}

	public override int GetHashCode()
	{
		return mMethodName == null ? 0 : mMethodName.GetHashCode();
	}
}
