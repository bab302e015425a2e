// Stands in for the NGUI UI library: a button that runs its onClick delegates when clicked while enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	// The click message the interface sends to the pressed object.
	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}
