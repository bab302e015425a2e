/*
 * iOS subclass of PluginTapjoy whose Init and Show have empty bodies, so calls on iOS do nothing.
 */
using UnityEngine;

public class PluginTapjoyIOS : PluginTapjoy
{

    public override void Init()
    {

    }

    public override void Show()
    {
        
    }
}
