// Stands in for the NGUI UI library: centres the scroll view on the nearest child when a drag ends and
// reports it through onCenter.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);
	public OnCenterCallback onCenter;

	UIScrollView mScrollView;

	void OnEnable()
	{
		Recenter();
	}

	public void Recenter()
	{
		if (mScrollView == null)
		{
			mScrollView = GetComponentInParent<UIScrollView>();
			if (mScrollView == null) return;
			mScrollView.onDragFinished += Recenter;
		}
		UIPanel panel = mScrollView.panel;
		if (panel == null) return;

		// The middle of the panel's clip area, in world space.
		Transform panelTrans = panel.cachedTransform;
		Vector3 centre = panelTrans.TransformPoint(panel.clipOffset);
		Transform closest = null;
		float min = float.MaxValue;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (t.position - centre).sqrMagnitude;
			if (d < min)
			{
				min = d;
				closest = t;
			}
		}
		if (closest == null) return;

		Vector3 offset = panelTrans.InverseTransformPoint(closest.position) - panelTrans.InverseTransformPoint(centre);
		offset.z = 0f;
		SpringPanel.Begin(panel.gameObject, panelTrans.localPosition - offset, 8f);
		if (onCenter != null) onCenter(closest.gameObject);
	}
}
