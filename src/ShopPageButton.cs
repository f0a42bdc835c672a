/*
 * Switches the shop between its gold, prop and bag pages, which are siblings named GoldPage,
 * PropPage and BagPage under this object's parent, and sets the shop title for each page.
 * currentPage tracks the page on show, so asking for the same page again does nothing. When the
 * shop is enabled with GameUtility.EnterBuyProp set, it opens on the prop page and clears the
 * flag.
 */
using UnityEngine;

public class ShopPageButton : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake to the instance that woke most recently.
	/// </summary>
	public static ShopPageButton instance;
	int currentPage=0;
	
	public GameObject MaxlifeItem;
	public GameObject SuperAngleItem;
	
	void Awake(){
		instance = this;
	}
	
	public void OnEnable(){
		
		if(GameUtility.EnterBuyProp){
			ShowPropPage();
			GameUtility.EnterBuyProp = false;
		}else{
			currentPage=0;
			ShopPanel.instance.TitleLabel.text = LanguageManager.GetText("shop");
		}
	}
	
	public void ShowGoldPage(){
		if(currentPage!=0){
			currentPage = 0;
			transform.parent.FindChild("GoldPage").gameObject.SetActive(true);
			transform.parent.FindChild("PropPage").gameObject.SetActive(false);
			transform.parent.FindChild("BagPage").gameObject.SetActive(false);
			
			
			ShopPanel.instance.TitleLabel.text = LanguageManager.GetText("shop");
		}
	}
	
	public void ShowPropPage(){
		if(currentPage!=1){
			currentPage = 1;
			transform.parent.FindChild("GoldPage").gameObject.SetActive(false);
			transform.parent.FindChild("PropPage").gameObject.SetActive(true);
			transform.parent.FindChild("BagPage").gameObject.SetActive(false);
			
			// One-time items already bought are hidden, and nothing in this class shows them
			// again.
			if(SaveData.maxLive==8){
				MaxlifeItem.SetActive(false);
			}
			if(SaveData.SuperAngle==1){
				SuperAngleItem.SetActive(false);	
			}
			
			ShopPanel.instance.TitleLabel.text = LanguageManager.GetText("shop");
		}
	}
	
	public void ShowBagPage(){
		if(currentPage!=2){
			currentPage = 2;
			transform.parent.FindChild("GoldPage").gameObject.SetActive(false);
			transform.parent.FindChild("PropPage").gameObject.SetActive(false);
			transform.parent.FindChild("BagPage").gameObject.SetActive(true);
			
			ShopPanel.instance.TitleLabel.text = LanguageManager.GetText("bag");
		}
	}
}
