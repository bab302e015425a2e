// Stands in for the NGUI UI library: a panel; a scroll view moves it and shifts its clip offset the other way.
using UnityEngine;

public class UIPanel : UIRect
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector2 clipOffset;
	float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}
}
