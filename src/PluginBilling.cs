/*
 * Abstract billing: PluginBillingAOS's Init connects the store, and Purchase takes a product id.
 */
using UnityEngine;

public abstract class PluginBilling : MonoBehaviour
{
	public abstract void Init();

	public abstract void Purchase(string productId);
}
