// Stands in for the NGUI UI library: a sprite widget (no atlas: the name is kept as set).
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName;
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	// Sizes a sprite to its atlas pixels; without an atlas the size stays.
	public void MakePixelPerfect() { }
}
