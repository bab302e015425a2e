// Stands in for the NGUI UI library: a text input field; its label shows the value.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			if (label != null) label.text = value;
		}
	}

	// NGUI's older name for value.
	public string text
	{
		get { return value; }
		set { this.value = value; }
	}
}
