/*
 * On click, maps the button's configured item type to a store product id and, when an id comes
 * back, shows the button and loading windows and passes the id to the store window's OnPurchase.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour {

	public enum SHOP_ITEM_TYPE
	{
		NONE,
		GOLD1,
		GOLD2,
		GOLD3,
		GOLD4,
		GOLD5,
		No_ADS
	}
	
	public ShopButton.SHOP_ITEM_TYPE shopItemType;
	
	void Awake()
	{
	}
	
	void OnClick()
	{
		string productId = SelectItem();
		
		if(productId != null)
		{
			
			UIManager.Manager.Buttonxwindow(true);
			UIManager.manager.loadingwindow(true);
			UIManager.Manager.storeWindow.OnPurchase(productId);
		}
	}
	
	private string SelectItem()
	{
		switch (shopItemType) 
		{
			// gold
		case ShopButton.SHOP_ITEM_TYPE.GOLD1 :
			return "com.raltania.superballadv.gold1";
		case ShopButton.SHOP_ITEM_TYPE.GOLD2 :
			return "com.raltania.superballadv.gold2";
		case ShopButton.SHOP_ITEM_TYPE.GOLD3 :
			return "com.raltania.superballadv.gold3";
		case ShopButton.SHOP_ITEM_TYPE.GOLD4 :
			return "com.raltania.superballadv.gold4";
		case ShopButton.SHOP_ITEM_TYPE.GOLD5 :
			return "com.raltania.superballadv.gold5";
		case ShopButton.SHOP_ITEM_TYPE.No_ADS:
			// No_ADS returns null and shows a message when isADS is already true, so no purchase
			// starts; NONE also falls through to null.
			if(GameInstanse.Instance.isADS == true)
			{
				UIManager.manager.ShowSytemPopupString(StringDataManager.Manager.menuStringData[120]);
					return null;
			}
			return "com.raltania.superballadv.noads";	
		}
		return null;
	}
}
