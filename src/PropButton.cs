/*
 * Drives one in-game prop button, selected by propButtonType: add moves or add time, hammer,
 * rearrange or universal. Start hides the button for players below a level threshold who own none
 * of that prop; otherwise it shows the matching icon after a short delay. Every frame, Update
 * mirrors the owned count from SaveData, or at zero shows the buy badge with a price from
 * ShopPanel.instance.InGamePropPrice, and starts or stops a TweenScale pulse. ButtonFunction
 * either disarms an active hammer or opens GameManager's confirm panel and points its Yes button
 * at a Use or Buy handler by name.
 */
using UnityEngine;

public class PropButton : MonoBehaviour
{
	//道具类型
	public PropType propButtonType;
	//购买按钮
	public GameObject NeedBuy;
	//所需钻石
	public UILabel priceLabel;
	//数量
	public UILabel numberLabel;
	//是否开启放大动画
	private bool IsButtonScale = false;

	//在某一关之前禁用掉相应的道具
	void Start()
	{
		// The button is hidden only when the level is not yet passed and the stock is also empty.
		// For example, passLevel 10 with PropHammer 0 hides the hammer, but PropHammer 2 keeps it
		// visible.
		bool isForbid = false;
		if (propButtonType == PropType.AddMove)
		{
			// The AddMove button serves both level types: time levels check PropAddTime against
			// level 24, and move levels check PropAddMove against level 14.
			if (LevelStructure.instance.levelType == LevelType.TimeLevel)
			{
				if (SaveData.passLevel < 24 && SaveData.PropAddTime <= 0)
				{
					isForbid = true;
				}
			}
			else
			{
				if (SaveData.passLevel < 14 && SaveData.PropAddMove <= 0)
				{
					isForbid = true;
				}
			}

		}
		else if (propButtonType == PropType.DestoryOne)
		{
			if (SaveData.passLevel < 21 && SaveData.PropHammer <= 0)
			{
				isForbid = true;
			}
		}
		else if (propButtonType == PropType.Rearrange)
		{
			if (SaveData.passLevel < 16 && SaveData.PropRearrange <= 0)
			{
				isForbid = true;
			}
		}
		else if (propButtonType == PropType.Universal)
		{
			if (SaveData.passLevel < 18 && SaveData.PropUniversal <= 0)
			{
				isForbid = true;
			}
		}
		if (isForbid)
		{
			// Deactivating the object also stops its Update calls, and initButtonImage is never
			// scheduled in this branch.
			transform.gameObject.SetActive(false);
		}
		else
		{
			// Invoke finds the method by its string name, so renaming initButtonImage would
			// silently stop the icon from appearing.
			Invoke("initButtonImage", 0.1f); //延迟初始化按钮贴图，解决图片变化问题
		}

	}

	//显示对应按钮图标
	void initButtonImage()
	{
		//时间关和步数关按钮的图标切换
		if (propButtonType == PropType.AddMove)
		{
			if (LevelStructure.instance.levelType == LevelType.TimeLevel)
			{
				// Only the matching child under Foreground is switched on; nothing here turns the
				// other icons off.
				transform.FindChild("Foreground").FindChild("AddTime").gameObject.SetActive(true);
			}
			else
			{
				transform.FindChild("Foreground").FindChild("AddMoves").gameObject.SetActive(true);
			}


		}
		else if (propButtonType == PropType.DestoryOne)
		{
			transform.FindChild("Foreground").FindChild("DestoryOne").gameObject.SetActive(true);
		}
		else if (propButtonType == PropType.Rearrange)
		{
			transform.FindChild("Foreground").FindChild("Rearrange").gameObject.SetActive(true);
		}
		else if (propButtonType == PropType.Universal)
		{
			transform.FindChild("Foreground").FindChild("Universal").gameObject.SetActive(true);
		}
	}

	//Button组件中执行的道具功能函数
	void ButtonFunction()
	{
		// A second tap while the hammer is armed disarms it instead of opening the confirm panel.
		// Update then sees isDestoryOne false and stops the hammer pulse.
		if (GameManager.instance.isDestoryOne)   //如果锤子正处于激活状态，文字提示面板往左移动
		{
			GameManager.instance.isDestoryOne = false;
			iTween.MoveAdd(GameManager.instance.HintContent, new Vector3(0.48828125f, 0, 0), 0.2f);
		}
		else   //打开使用道具面板
		{
			// The confirm panel is shared, so each branch below rewrites its label and the Yes
			// button's UIButtonMessage functionName. Yes then sends a Use message when stock is
			// above zero and a Buy message otherwise.
			GameManager.instance.ConfirmPanel.SetActive(true);

			if (propButtonType == PropType.AddMove)
			{
				//时间关和步数关道具的回调函数和提示文本切换
				if (LevelStructure.instance.levelType == LevelType.TimeLevel)
				{
					if (SaveData.PropAddTime > 0)
					{
						GamePropConfirm.instance.ConfirmPropLabel.text = LanguageManager.GetText("useaddtime");
						GamePropConfirm.instance.YesButton.GetComponent<UIButtonMessage>().functionName = "UseAddTime";
					}
					else
					{
						GamePropConfirm.instance.ConfirmPropLabel.text = LanguageManager.GetText("buyuseaddtime");
						GamePropConfirm.instance.YesButton.GetComponent<UIButtonMessage>().functionName = "BuyAddTime";
					}

				}
				else
				{
					if (SaveData.PropAddMove > 0)
					{
						GamePropConfirm.instance.ConfirmPropLabel.text = LanguageManager.GetText("useaddmove");
						GamePropConfirm.instance.YesButton.GetComponent<UIButtonMessage>().functionName = "UseAddMove";
					}
					else
					{
						GamePropConfirm.instance.ConfirmPropLabel.text = LanguageManager.GetText("buyuseaddmove");
						GamePropConfirm.instance.YesButton.GetComponent<UIButtonMessage>().functionName = "BuyAddMove";
					}

				}

			}
			else if (propButtonType == PropType.DestoryOne)
			{
				if (SaveData.PropHammer > 0)
				{
					GamePropConfirm.instance.ConfirmPropLabel.text = LanguageManager.GetText("usehammer");
					GamePropConfirm.instance.YesButton.GetComponent<UIButtonMessage>().functionName = "UseHammer";
				}
				else
				{
					GamePropConfirm.instance.ConfirmPropLabel.text = LanguageManager.GetText("buyusehammer");
					GamePropConfirm.instance.YesButton.GetComponent<UIButtonMessage>().functionName = "BuyHammer";
				}
			}
			else if (propButtonType == PropType.Rearrange)
			{
				if (SaveData.PropRearrange > 0)
				{
					GamePropConfirm.instance.ConfirmPropLabel.text = LanguageManager.GetText("userearrange");
					GamePropConfirm.instance.YesButton.GetComponent<UIButtonMessage>().functionName = "UseRearrange";
				}
				else
				{
					GamePropConfirm.instance.ConfirmPropLabel.text = LanguageManager.GetText("buyuserearrange");
					GamePropConfirm.instance.YesButton.GetComponent<UIButtonMessage>().functionName = "BuyRearrange";
				}
			}
			else if (propButtonType == PropType.Universal)
			{
				if (SaveData.PropUniversal > 0)
				{
					GamePropConfirm.instance.ConfirmPropLabel.text = LanguageManager.GetText("useuniversal");
					GamePropConfirm.instance.YesButton.GetComponent<UIButtonMessage>().functionName = "UseUniversal";
				}
				else
				{
					GamePropConfirm.instance.ConfirmPropLabel.text = LanguageManager.GetText("buyuseuniversal");
					GamePropConfirm.instance.YesButton.GetComponent<UIButtonMessage>().functionName = "BuyUniversal";
				}
			}
		}

	}

	//根据数量状态判断该道具是否可购买
	void Update()
	{
		// This runs every frame, so the labels follow SaveData changes from buying or using props
		// without any notification. At zero stock the number is blanked and the buy badge shows
		// the price. The price index differs per prop: 6 for add time, 5 for add moves, 2 for
		// hammer, 4 for rearrange and 3 for universal.
		if (propButtonType == PropType.AddMove)
		{
			//时间关和步数关道具的数量和价格切换
			if (LevelStructure.instance.levelType == LevelType.TimeLevel)
			{
				if (SaveData.PropAddTime > 0)
				{
					NeedBuy.SetActive(false);
					numberLabel.text = "" + SaveData.PropAddTime;
				}
				else
				{
					numberLabel.text = "";
					NeedBuy.SetActive(true);
					priceLabel.text = "" + ShopPanel.instance.InGamePropPrice[6];
				}
			}
			else
			{
				if (SaveData.PropAddMove > 0)
				{
					NeedBuy.SetActive(false);
					numberLabel.text = "" + SaveData.PropAddMove;
				}
				else
				{
					numberLabel.text = "";
					NeedBuy.SetActive(true);
					priceLabel.text = "" + ShopPanel.instance.InGamePropPrice[5];
				}
			}

			//如果失败面板激活，加步骤的按钮开始播放放大动画
			bool isShowMove = false;
			if (GameManager.instance.LosePanel.activeSelf)
			{
				if (LevelStructure.instance.levelType == LevelType.TimeLevel)
				{
					if (SaveData.PropAddTime > 0 || SaveData.GetGolds() >= ShopPanel.instance.InGamePropPrice[6])
					{
						isShowMove = true;
					}
				}
				else
				{
					if (SaveData.PropAddMove > 0 || SaveData.GetGolds() >= ShopPanel.instance.InGamePropPrice[5])
					{
						isShowMove = true;
					}
				}
			}

			// IsButtonScale makes this a one-shot transition: the move to z -1100 and the tween
			// start happen once when the lose panel appears, and the branch below undoes both when
			// it closes.
			if (GameManager.instance.LosePanel.activeSelf && !IsButtonScale && !GameManager.instance.isBombBurst && isShowMove) //采用较高层级显示
			{
				gameObject.transform.localPosition = new Vector3(236, 0, -1100);
				gameObject.GetComponent<TweenScale>().enabled = true;
				IsButtonScale = true;
			}
			else if (!GameManager.instance.LosePanel.activeSelf && IsButtonScale)   //失败面板关闭，步骤的按钮停止放大动画
			{
				// Scale is reset to 1 because disabling TweenScale leaves the button at whatever
				// scale the tween last set.
				gameObject.transform.localPosition = new Vector3(236, 0, 0);
				gameObject.transform.localScale = new Vector3(1, 1, 1);
				gameObject.GetComponent<TweenScale>().enabled = false;
				IsButtonScale = false;
			}
		}
		else if (propButtonType == PropType.DestoryOne)
		{
			if (SaveData.PropHammer > 0)
			{
				NeedBuy.SetActive(false);
				numberLabel.text = "" + SaveData.PropHammer;
			}
			else
			{
				numberLabel.text = "";
				NeedBuy.SetActive(true);
				priceLabel.text = "" + ShopPanel.instance.InGamePropPrice[2];
			}

			// The hammer button pulses while the hammer is armed, and snaps back to scale 1 once
			// isDestoryOne is cleared, whether by ButtonFunction or any other code.
			if (GameManager.instance.isDestoryOne && !IsButtonScale)
			{
				gameObject.GetComponent<TweenScale>().enabled = true;
				IsButtonScale = true;
			}
			else if (!GameManager.instance.isDestoryOne && IsButtonScale)
			{
				gameObject.transform.localScale = new Vector3(1, 1, 1);
				gameObject.GetComponent<TweenScale>().enabled = false;
				IsButtonScale = false;
			}
		}
		else if (propButtonType == PropType.Rearrange)
		{
			if (SaveData.PropRearrange > 0)
			{
				NeedBuy.SetActive(false);
				numberLabel.text = "" + SaveData.PropRearrange;
			}
			else
			{
				numberLabel.text = "";
				NeedBuy.SetActive(true);
				priceLabel.text = "" + ShopPanel.instance.InGamePropPrice[4];
			}
		}
		else if (propButtonType == PropType.Universal)
		{
			if (SaveData.PropUniversal > 0)
			{
				NeedBuy.SetActive(false);
				numberLabel.text = "" + SaveData.PropUniversal;
			}
			else
			{
				numberLabel.text = "";
				NeedBuy.SetActive(true);
				priceLabel.text = "" + ShopPanel.instance.InGamePropPrice[3];
			}
		}
	}
}
