using UnityEngine;

/// <summary>
/// The store of gold packs and no-ads; its buttons are ShopButtons, which block input, show the
/// loading window and skip an owned no-ads before they come here.
/// </summary>
public class StoreWindow : MonoBehaviour
{
	void OnEnable()
	{
		GameInstanse.Instance.backList.Add(gameObject);
	}

	public void OnPurchase(string productId)
	{
		Singleton<Plugins>.Inst.Billing.Purchase(productId);
	}
}
