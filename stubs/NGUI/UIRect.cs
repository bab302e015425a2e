// Stands in for the NGUI UI library: the base of widgets and panels, what TweenAlpha fades.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}
