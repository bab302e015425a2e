/*
 * Base for platform notification plug-ins, each set up through Init.
 */
using UnityEngine;

public abstract class PluginNotification : MonoBehaviour
{
	public abstract void Init();
}
