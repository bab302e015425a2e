// Stands in for the NGUI UI library: a scroll view (its panel's position is the scroll; the host drags it
// by moving the transform and then calling onDragFinished).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();
	public OnDragNotification onDragFinished;

	Vector3 mStartPosition;
	Vector2 mStartOffset;

	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	void Awake()
	{
		mStartPosition = transform.localPosition;
		if (panel != null) mStartOffset = panel.clipOffset;
	}

	// Stops a running spring and puts the content back where it started.
	public void ResetPosition()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
		transform.localPosition = mStartPosition;
		if (panel != null) panel.clipOffset = mStartOffset;
	}
}
