/*
 * Abstract offer-wall plugin with two operations, Init and Show, left to platform subclasses.
 */
using UnityEngine;

public abstract class PluginTapjoy : MonoBehaviour 
{

    public abstract void Init();

    public abstract void Show();

}
