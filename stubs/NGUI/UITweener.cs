// Stands in for the NGUI UI library: the base of the tweens. While enabled it moves its factor from 0 to 1
// over `duration` (after `delay`) on real time unless ignoreTimeScale is off, applies the value each frame,
// and at the end applies `to` and disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay = 0f;
	public float duration = 1f;
	public bool ignoreTimeScale = true;

	float mFactor = 0f;
	float mDirection = 1f;
	float mWaited = 0f;

	// Applies the value at factor f (0 = from, 1 = to).
	protected abstract void Sample(float f);

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (mWaited < delay)
		{
			mWaited += dt;
			return;
		}
		mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;
		bool end = mFactor >= 1f || mFactor <= 0f;
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor);
		if (end) enabled = false;
	}

	public void ResetToBeginning()
	{
		mWaited = 0f;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}
}
