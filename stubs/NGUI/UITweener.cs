// Stands in for the NGUI UI library: the base of the tweens. While enabled it moves its factor from 0 to 1
// over `duration` on real time, applies the value each frame, and at the end applies `to` and disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float mFactor = 0f;
	float mDirection = 1f;

	// Applies the value at factor f (0 = from, 1 = to).
	protected abstract void Sample(float f);

	void Update()
	{
		mFactor += (duration > 0f ? Time.unscaledDeltaTime / duration : 1f) * mDirection;
		bool end = mFactor >= 1f || mFactor <= 0f;
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor);
		if (end) enabled = false;
	}

	public void ResetToBeginning()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}
}
