// Stands in for the NGUI UI library: a widget's colour and alpha.
using UnityEngine;

public class UIWidget : UIRect
{
	public Color color = Color.white;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}
