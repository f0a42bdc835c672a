/*
 * Runs the shop screen: it fills the coin-pack and prop price labels, picks which page shows each
 * time it opens, and handles button messages that buy coin packs through IAPManager and props with
 * gold. Buying a prop takes two steps. A BuyX method checks SaveData gold and either sends the
 * player to the gold page or opens ConfirmPanel with YesButton pointed at the matching BuyXYes
 * method. That method charges the gold, grants the item and reports the purchase to Umeng. Coin
 * packs are refused and shown as sold out when IAP is closed, and on jailbroken devices past set
 * limits.
 */
using UnityEngine;

public class ShopPanel : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so other scripts can reach the panel without holding a reference.
	/// </summary>
	public static ShopPanel instance;
	public GameObject ConfirmPanel;
	public UIButton YesButton;
	
	/// <summary>
	/// Gold price per prop, indexed 0 maxlife, 1 super angel, 2 full life, 3 hammer, 4 universal, 5
	/// rearrange, 6 add move, 7 add time, as used by the Buy methods; PropPriceLabel must have at
	/// least this many entries.
	/// </summary>
	public int[] PropPrice;
	/// <summary>
	/// Coins per pack, indexed the same way as the IAPManager product ids 0 to 5; must be at least
	/// as long as IAPCoinsLabel.
	/// </summary>
	public int[] IAPCoins;
	public int[] InGamePropPrice;
	public UILabel[] PropPriceLabel;

	public UILabel[] IAPPriceLabel;
	public UILabel[] IAPDiscountLabel;
	public UILabel[] IAPCoinsLabel;
	public UILabel ConfirmLabel;

	public UILabel TitleLabel;

	public GameObject IAPLoadingPanel;

	public GameObject IAPFinishPanel;
	public GameObject PropFinishPanel;

	/// <summary>
	/// Cap on SaveData.BuyIAPCoins for jailbroken devices: once the total reaches 1000, packs 0 to
	/// 2 are also refused and shown as sold out.
	/// </summary>
	private int JB_CanBuyCoins = 1000;

	// Use this for initialization
	void Awake()
	{
		instance = this;
	}

	void Start () 
	{


		for(int i=0; i < IAPCoinsLabel.Length; i++)
		{
			IAPCoinsLabel[i].text = "" + IAPCoins[i] + " " + LanguageManager.GetText("coins");
		}

		for(int i=0; i < PropPrice.Length; i++)
		{
			PropPriceLabel[i].text = "" + PropPrice[i];
		}

		UpdateIapPrice();

	}


	public void UpdateIapPrice()
	{
		for(int i=0; i<IAPPriceLabel.Length; i++)
		{
			// A pack is sold out when IAP is closed, or on a jailbroken device when it is pack 3
			// or later or the bought total has reached JB_CanBuyCoins; for example, with
			// BuyIAPCoins at 1200 every pack reads Sold out.
			if(GameUtility.CloseIAP || (Umeng.Analytics.IsJailBroken() && (i>2 || SaveData.BuyIAPCoins >= JB_CanBuyCoins)))
			{
				IAPPriceLabel[i].text = "Sold out";

			}else if(IAPManager.instance != null && IAPManager.instance.GetProduct(i)!=null)
			{
				// When a saved price exists, a discount is on and the store price now differs from
				// the saved one, the store price goes to the discount label, the saved price goes
				// to the main label, and the discount label's parent is shown.
				if(SaveData.HasSaveIapPrice() && IAPManager.instance.discount && IAPManager.instance.GetProductPrice(i)!=SaveData.GetIapPrice(i))
				{
					IAPDiscountLabel[i].text = "" + IAPManager.instance.GetProductPrice(i);
					IAPPriceLabel[i].text = SaveData.GetIapPrice(i);
					IAPDiscountLabel[i].transform.parent.gameObject.SetActive(true);
				}else{
					IAPPriceLabel[i].text = "" + IAPManager.instance.GetProductPrice(i);
				}

			}
		}
	}


	/// <summary>
	/// Runs every time the shop opens: it hides the loading overlay, shows the prop or gold page
	/// according to GameUtility.EnterBuyProp, and hides the bag page.
	/// </summary>
	public void OnEnable()
	{

		IAPLoadingPanel.SetActive(false);


		
		if(GameUtility.EnterBuyProp)
		{
			transform.FindChild("PropPage").gameObject.SetActive(true);
			transform.FindChild("GoldPage").gameObject.SetActive(false);
		}else{
			transform.FindChild("GoldPage").gameObject.SetActive(true);
			transform.FindChild("PropPage").gameObject.SetActive(false);
		}

		// Both scroll views are moved back to x = 5 with a zero clip offset, keeping their clip
		// width and height (z, w), so scrolling from an earlier visit is undone.
		transform.FindChild("GoldPage").FindChild("Panel ClipView").localPosition = new Vector3(5f, 0, 0f);
		Vector4 v=transform.FindChild("GoldPage").FindChild("Panel ClipView").GetComponent<UIPanel>().clipRange;
		transform.FindChild("GoldPage").FindChild("Panel ClipView").GetComponent<UIPanel>().clipRange = new Vector4(0f, 0f, v.z, v.w);

		transform.FindChild("PropPage").FindChild("Panel ClipView").localPosition = new Vector3(5f, 0, 0f);
		v=transform.FindChild("PropPage").FindChild("Panel ClipView").GetComponent<UIPanel>().clipRange;
		transform.FindChild("PropPage").FindChild("Panel ClipView").GetComponent<UIPanel>().clipRange = new Vector4(0f, 0f, v.z, v.w);

		transform.FindChild("BagPage").gameObject.SetActive(false);
	}

	void CloseFinishPanel()
	{
		IAPFinishPanel.SetActive(false);
		PropFinishPanel.SetActive(false);
	}

	/// <summary>
	/// BuyCoins10 through BuyCoins1800 start store purchases of products 0 to 5. The first three
	/// obey the jailbreak cap, and the last three are refused outright on jailbroken devices, which
	/// matches the sold-out rule in UpdateIapPrice.
	/// </summary>
	void BuyCoins10()
	{

		if(!GameUtility.CloseIAP)
		{
			if(!Umeng.Analytics.IsJailBroken() || SaveData.BuyIAPCoins < JB_CanBuyCoins)
				IAPManager.instance.PurchaseIAP(0);		
		}



	}

	void BuyCoins60()
	{

		if(!GameUtility.CloseIAP )
		{
			if(!Umeng.Analytics.IsJailBroken() || SaveData.BuyIAPCoins < JB_CanBuyCoins)
				IAPManager.instance.PurchaseIAP(1);
		}



	}

	void BuyCoins130()
	{ 

		if(!GameUtility.CloseIAP)
		{
			if(!Umeng.Analytics.IsJailBroken() || SaveData.BuyIAPCoins < JB_CanBuyCoins)
				IAPManager.instance.PurchaseIAP(2);
		}



	}

	void BuyCoins300()
	{ 

		if(!GameUtility.CloseIAP  && !Umeng.Analytics.IsJailBroken())
			IAPManager.instance.PurchaseIAP(3);


	}

	void BuyCoins800()
	{ 

		if(!GameUtility.CloseIAP  && !Umeng.Analytics.IsJailBroken())
			IAPManager.instance.PurchaseIAP(4);

	}

	void BuyCoins1800()
	{ 

		if(!GameUtility.CloseIAP && !Umeng.Analytics.IsJailBroken())
			IAPManager.instance.PurchaseIAP(5);

	}
	void ConfirmNO()
	{
		ConfirmPanel.SetActive(false);
	}


	void BuyLifeLimit()
	{
		// When the player lacks the gold, the gold page opens instead of a confirmation.
		if(SaveData.GetGolds() < PropPrice[0]) 
		{
			ShopPageButton.instance.ShowGoldPage();
		}else{
			// The confirmation opens only while maxLive is 5; with any other value and enough
			// gold, the tap does nothing.
			if(SaveData.maxLive == 5)
			{
				ConfirmLabel.text = LanguageManager.GetText("buylifelimit");
				ConfirmPanel.SetActive(true);
				// UIButtonMessage calls the method named here when Yes is pressed, so renaming a
				// Yes method breaks its confirm button.
				YesButton.GetComponent<UIButtonMessage>().functionName = "BuyLifeLimitYes";
			}
		}
	}

	/// <summary>
	/// Gold is not checked again here; this relies on the check in BuyLifeLimit that opened the
	/// confirmation. The shop item is hidden afterwards, so this one-time upgrade is not offered
	/// again.
	/// </summary>
	void BuyLifeLimitYes()
	{
		SaveData.AddGolds(-PropPrice[0]);
		SaveData.BuyMaxLife();

		ConfirmPanel.SetActive(false);

		PropFinishPanel.SetActive(true);
		ShopPageButton.instance.MaxlifeItem.SetActive(false);

		// The one-time upgrades are reported as both bought and used, while the consumable props
		// below are reported only as bought.
		Umeng.GA.Buy("maxlife", 1, PropPrice[0]); 
		Umeng.GA.Use("maxlife", 1, PropPrice[0]);
	} 


	void BuySuperAngle()
	{
		if(SaveData.GetGolds() < PropPrice[1]) 
		{
			ShopPageButton.instance.ShowGoldPage();
		}else{
			// The super angel is offered only while SuperAngle is 0.
			if(SaveData.SuperAngle == 0)
			{
				ConfirmLabel.text = LanguageManager.GetText("buysuperangel");
				ConfirmPanel.SetActive(true);
				YesButton.GetComponent<UIButtonMessage>().functionName = "BuySuperAngleYes";
			}
		}
	}

	void BuySuperAngleYes()
	{

		SaveData.AddGolds(-PropPrice[1]);
		SaveData.BuySuperAngle();

		ConfirmPanel.SetActive(false);


		PropFinishPanel.SetActive(true);
		ShopPageButton.instance.SuperAngleItem.SetActive(false);
		Umeng.GA.Buy("superangle", 1, PropPrice[1]); 
		Umeng.GA.Use("superangle", 1, PropPrice[1]);

	}
	

	void BuyFullLife()
	{
		if(SaveData.GetGolds() < PropPrice[2]) 
		{
			ShopPageButton.instance.ShowGoldPage();
		}else{
			ConfirmLabel.text = LanguageManager.GetText("buyfulllifet");
			ConfirmPanel.SetActive(true);
			YesButton.GetComponent<UIButtonMessage>().functionName = "BuyFullLifeYes";
		}
	}

	void BuyFullLifeYes()
	{
		SaveData.AddGolds(-PropPrice[2]);
		// A full-life purchase adds one pack; hammer, universal, rearrange, add move and add time
		// each add three per purchase.
		SaveData.AddPropFullLife(1);
		ConfirmPanel.SetActive(false);

		PropFinishPanel.SetActive(true);

		Umeng.GA.Buy("lifepack", 1, PropPrice[2]); 
		
	}
	

	void BuyHammer()
	{
		if(SaveData.GetGolds() < PropPrice[3]) 
		{
			ShopPageButton.instance.ShowGoldPage();
		}else{
			ConfirmLabel.text = LanguageManager.GetText("buyhammer");
			ConfirmPanel.SetActive(true);
			YesButton.GetComponent<UIButtonMessage>().functionName = "BuyHammerYes";
		}
	}

	void BuyHammerYes()
	{
		SaveData.AddGolds(-PropPrice[3]);
		SaveData.AddPropHammer(3);
		ConfirmPanel.SetActive(false);

		PropFinishPanel.SetActive(true);

		Umeng.GA.Buy("hammer", 1, PropPrice[3]); 
		
	}
	

	void BuyUniversal()
	{
		if(SaveData.GetGolds() < PropPrice[4]) 
		{
			ShopPageButton.instance.ShowGoldPage();
		}else{
			ConfirmLabel.text = LanguageManager.GetText("buyuniversal");
			ConfirmPanel.SetActive(true);
			YesButton.GetComponent<UIButtonMessage>().functionName = "BuyUniversalYes";
		}
	}

	void BuyUniversalYes()
	{
		SaveData.AddGolds(-PropPrice[4]);
		SaveData.AddPropUniversal(3);
		ConfirmPanel.SetActive(false);

		PropFinishPanel.SetActive(true); 
	
		Umeng.GA.Buy("universal", 1, PropPrice[4]); 
	}
	

	void BuyRearrange()
	{
		if(SaveData.GetGolds() < PropPrice[5]) 
		{
			ShopPageButton.instance.ShowGoldPage();
		}else{
			ConfirmLabel.text = LanguageManager.GetText("buyrearrange");
			ConfirmPanel.SetActive(true);
			YesButton.GetComponent<UIButtonMessage>().functionName = "BuyRearrangeYes";
		}
	}

	void BuyRearrangeYes()
	{
		SaveData.AddGolds(-PropPrice[5]);
		SaveData.AddPropRearrange(3);
		ConfirmPanel.SetActive(false);

		PropFinishPanel.SetActive(true);

		Umeng.GA.Buy("rearrange", 1, PropPrice[5]); 
		
	}


	void BuyAddMove()
	{
		if(SaveData.GetGolds() < PropPrice[6]) 
		{
			ShopPageButton.instance.ShowGoldPage();
		}else{
			ConfirmLabel.text = LanguageManager.GetText("buyaddmove");
			ConfirmPanel.SetActive(true);
			YesButton.GetComponent<UIButtonMessage>().functionName = "BuyAddMoveYes";
		}
	}

	void BuyAddMoveYes()
	{
		SaveData.AddGolds(-PropPrice[6]);
		SaveData.AddPropAddMove(3);
		ConfirmPanel.SetActive(false);

		PropFinishPanel.SetActive(true); 
		
		Umeng.GA.Buy("addmove", 1, PropPrice[6]); 
	}




	void BuyAddTime()
	{
		if(SaveData.GetGolds() < PropPrice[7]) 
		{
			ShopPageButton.instance.ShowGoldPage();
		}else{
			ConfirmLabel.text = LanguageManager.GetText("buyaddtime");
			ConfirmPanel.SetActive(true);
			YesButton.GetComponent<UIButtonMessage>().functionName = "BuyAddTimeYes";
		}
	}

	void BuyAddTimeYes()
	{
		SaveData.AddGolds(-PropPrice[7]);
		SaveData.AddPropAddTime(3);
		ConfirmPanel.SetActive(false);

		PropFinishPanel.SetActive(true); 
	
		Umeng.GA.Buy("addtime", 1, PropPrice[7]); 
 		
	}







}
