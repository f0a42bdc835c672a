/*
 * Builds each scene's objects in code, and Register files the builders in EngineHost.Scenes under
 * their scene names. A stack of helpers does the work: Obj makes a named child that can start
 * inactive, Add and Label put a component on it, Text adds LanguageText to a label, and Button,
 * Toggle and Opener wire NGUI click messages and show/hide tweens. Popups start hidden through
 * Panel. Settings, Shop and LifePanels build popups that take the object they message as a
 * parameter. Sounds fills a component's AudioSource fields by reflection.
 */
using System.Reflection;
using UnityEngine;

namespace Player {

	/// <summary>
	/// The game's scenes, built in code in their plainest form: blank objects stand for art, and a
	/// label stands for any art whose state the player needs to read (stars).
	/// </summary>
	public static partial class Scenes {

		/// <summary>
		/// Each scene name maps to the method that creates that scene's objects.
		/// </summary>
		public static void Register() {
			EngineHost.Scenes["Logo"] = Logo;
			EngineHost.Scenes["Loading"] = Loading;
			EngineHost.Scenes["GameMap"] = GameMap;
			EngineHost.Scenes["GameScene"] = GameScene;
		}

		/// <summary>
		/// A null parent leaves the object at the scene root. Deactivation comes after parenting,
		/// so components added later to an inactive object wait until it is shown before Unity runs
		/// their Awake.
		/// </summary>
		static GameObject Obj(GameObject parent, string name, bool active = true) {
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			if (!active) go.SetActive(false);
			return go;
		}

		/// <summary>
		/// Returns the component rather than the object, so callers reach the object through
		/// .gameObject.
		/// </summary>
		static T Add<T>(GameObject parent, string name, bool active = true) where T : Component, new() {
			return Obj(parent, name, active).AddComponent<T>();
		}

		/// <summary>
		/// The text defaults to empty, and a label created inactive keeps its text for when it is
		/// shown.
		/// </summary>
		static UILabel Label(GameObject parent, string name, string text = "", bool active = true) {
			UILabel l = Add<UILabel>(parent, name, active);
			l.text = text;
			return l;
		}

		// A label whose text is a language key, turned into its text by LanguageText.
		static UILabel Text(GameObject parent, string name, string key) {
			UILabel l = Label(parent, name, key);
			l.gameObject.AddComponent<LanguageText>();
			return l;
		}

		// A button sending fn to target when clicked (NGUI's UIButtonMessage).
		static GameObject Button(GameObject parent, string name, GameObject target, string fn) {
			GameObject go = Obj(parent, name);
			// NGUI delivers clicks only to objects with a collider, so without the BoxCollider the
			// message would never fire.
			go.AddComponent<BoxCollider>();
			UIButtonMessage m = go.AddComponent<UIButtonMessage>();
			m.target = target;
			m.functionName = fn;
			return go;
		}

		// Makes a click on go show or hide target (NGUI's UIButtonTween).
		static GameObject Toggle(GameObject go, GameObject target) {
			// Each call adds another UIButtonTween, so one object can show or hide several
			// targets; LifePanels relies on this.
			go.AddComponent<UIButtonTween>().tweenTarget = target;
			return go;
		}

		/// <summary>
		/// A clickable object with a toggle but no message. Passing a panel as its own target makes
		/// a close button.
		/// </summary>
		static GameObject Opener(GameObject parent, string name, GameObject target) {
			GameObject go = Obj(parent, name);
			go.AddComponent<BoxCollider>();
			return Toggle(go, target);
		}

		// A hidden popup with its title label.
		static GameObject Panel(string name, string titleKey = null) {
			// Created at the root and inactive. The title label is added only when a key is given.
			GameObject p = Obj(null, name, false);
			if (titleKey != null) Text(p, "Title", titleKey);
			return p;
		}

		// Every AudioSource field of c gets a child of that name holding the source.
		static void Sounds(MonoBehaviour c) {
			// GetFields() with no flags lists public fields only. Each AudioSource field gets a
			// child named after the field, replacing any value it held; fields of other types are
			// left alone.
			foreach (FieldInfo f in c.GetType().GetFields())
				if (f.FieldType == typeof(AudioSource)) f.SetValue(c, Add<AudioSource>(c.gameObject, f.Name));
		}

		static void Logo() {
			// FontManager and ChartBoostManager keep their first instance across scene loads and
			// destroy later copies, so building this scene again leaves one of each.
			Obj(null, "GameUtility").AddComponent<GameUtility>();
			Obj(null, "SaveData").AddComponent<SaveData>();
			Obj(null, "FontManager").AddComponent<FontManager>();
			Obj(null, "IAPManager").AddComponent<IAPManager>();
			Obj(null, "PushManager").AddComponent<PushManager>();
			// Kept in a local because the Logo component below takes this same object, not its
			// component.
			GameObject playHaven = Obj(null, "PlayHavenControl");
			playHaven.AddComponent<PlayHavenControl>();
			Obj(null, "UmengObject").AddComponent<UmengObject>();
			Obj(null, "ChartBoostManager").AddComponent<ChartBoostManager>();

			GameObject go = Obj(null, "Logo");
			Logo logo = go.AddComponent<Logo>();
			logo.logoTime = 1f;
			logo.splashTime = 1f;
			logo.UICamera = Add<Camera>(go, "UICamera");
			logo.logoTexture = Obj(go, "LogoTexture");
			logo.GameName = Obj(go, "GameName");
			// Both labels start hidden and carry the same text, so only their names and array
			// positions differ.
			logo.GameNameLan = new GameObject[] { Label(logo.GameName, "NameEn", "Match Three", false).gameObject, Label(logo.GameName, "NameRu", "Match Three", false).gameObject };
			logo.PlayHavenControl = playHaven;
			logo.AdColonyObject = Obj(go, "AdColony");
			logo.LogoSound = Add<AudioSource>(go, "LogoSound");
		}

		static void Loading() {
			GameObject go = Obj(null, "Loading");
			LoadingManager lm = go.AddComponent<LoadingManager>();
			lm.camera = Add<Camera>(go, "Camera");
			lm.loadingLabel = Text(go, "Label", "loading");
		}

		// The setting panel of both scenes: music, sound and push switches.
		static GameObject Settings() {
			GameObject p = Panel("SettingPanel", "settings");
			p.AddComponent<WeakMusic>();
			// One switch per ButtonType value, with the object named after the value.
			foreach (ButtonType t in new ButtonType[] { ButtonType.Music, ButtonType.Sound, ButtonType.Push }) {
				// With a null target, NGUI's UIButtonMessage sends to its own object, so
				// SwitchState reaches the SettingButton added on the same object.
				GameObject b = Button(p, t.ToString(), null, "SwitchState");
				b.AddComponent<SettingButton>().buttonType = t;
				Label(b, "StateOn", "on");
				Label(b, "StateOff", "off");
			}
			// Close toggles the settings panel itself.
			Opener(p, "Close", p);
			return p;
		}

		// The shop of both scenes; in a level its close button calls GameManager.CloseShop.
		static GameObject Shop(GameObject game) {
			GameObject p = Panel("ShopPanel");
			p.AddComponent<WeakMusic>();
			ShopPanel s = p.AddComponent<ShopPanel>();
			s.TitleLabel = Text(p, "Title", "shop");
			// PropPrice and IAPCoins have as many entries as the item buttons (8) and pack buttons
			// (5) built below.
			s.PropPrice = new int[] { 100, 80, 20, 30, 25, 15, 30, 30 };
			s.IAPCoins = new int[] { 10, 60, 130, 300, 800 };
			s.InGamePropPrice = new int[] { 0, 0, 10, 8, 6, 9, 9 };

			// Each page holds a UIPanel child named "Panel ClipView", and its buttons go under
			// that child. The gold page starts active and the prop and bag pages inactive, so gold
			// is the page first seen.
			GameObject gold = Add<UIPanel>(Obj(p, "GoldPage"), "Panel ClipView").gameObject;
			string[] packs = { "BuyCoins10", "BuyCoins60", "BuyCoins130", "BuyCoins300", "BuyCoins800" };
			s.IAPCoinsLabel = new UILabel[5];
			s.IAPPriceLabel = new UILabel[5];
			s.IAPDiscountLabel = new UILabel[5];
			for (int i = 0; i < 5; i++) {
				// Buttons Pack1 to Pack5 send BuyCoins10 and the rest to the panel where ShopPanel
				// sits. Index i ties each button to its entries in the three label arrays.
				GameObject b = Button(gold, "Pack" + (i + 1), p, packs[i]);
				s.IAPCoinsLabel[i] = Label(b, "Coins");
				s.IAPPriceLabel[i] = Label(b, "Price");
				// The discount label sits under an inactive Discount object, so it stays hidden
				// until that parent is turned on.
				s.IAPDiscountLabel[i] = Label(Obj(b, "Discount", false), "Label");
			}

			GameObject prop = Add<UIPanel>(Obj(p, "PropPage", false), "Panel ClipView").gameObject;
			string[] items = { "LifeLimit", "SuperAngle", "FullLife", "Hammer", "Universal", "Rearrange", "AddMove", "AddTime" };
			s.PropPriceLabel = new UILabel[8];
			GameObject[] itemButtons = new GameObject[8];
			for (int i = 0; i < 8; i++) {
				// Each button sends "Buy" plus the item name to the shop, e.g. items[3] gives
				// BuyHammer.
				itemButtons[i] = Button(prop, items[i], p, "Buy" + items[i]);
				s.PropPriceLabel[i] = Label(itemButtons[i], "Price");
			}

			GameObject bag = Add<UIPanel>(Obj(p, "BagPage", false), "Panel ClipView").gameObject;
			// One PropItem per type, named after the value. MaxLife and SuperAngle get a hidden
			// "owned" mark; the rest get a count label.
			foreach (PropItemType t in new PropItemType[] { PropItemType.FullLife, PropItemType.DestoryOne, PropItemType.Universal, PropItemType.Rearrange, PropItemType.AddMove, PropItemType.AddTime, PropItemType.MaxLife, PropItemType.SuperAngle }) {
				PropItem it = Add<PropItem>(bag, t.ToString());
				it.itemType = t;
				if (t == PropItemType.MaxLife || t == PropItemType.SuperAngle) it.MaxLifeImage = Label(it.gameObject, "Owned", "owned", false).gameObject;
				else it.NumLabel = Label(it.gameObject, "Number");
			}

			GameObject tabs = Obj(p, "Tabs");
			ShopPageButton pb = tabs.AddComponent<ShopPageButton>();
			// These are items[0] and items[1], LifeLimit and SuperAngle, so reordering items
			// changes what ShopPageButton holds.
			pb.MaxlifeItem = itemButtons[0];
			pb.SuperAngleItem = itemButtons[1];
			// The tab buttons message the Tabs object, where ShopPageButton lives.
			Button(tabs, "Gold", tabs, "ShowGoldPage");
			Button(tabs, "Prop", tabs, "ShowPropPage");
			Button(tabs, "Bag", tabs, "ShowBagPage");

			s.ConfirmPanel = Obj(p, "ConfirmPanel", false);
			s.ConfirmLabel = Label(s.ConfirmPanel, "Text");
			s.YesButton = Button(s.ConfirmPanel, "Yes", p, "").AddComponent<UIButton>();
			Button(s.ConfirmPanel, "No", p, "ConfirmNO");

			s.IAPLoadingPanel = Obj(p, "IAPLoadingPanel", false);
			Text(s.IAPLoadingPanel, "Text", "buying");
			s.IAPFinishPanel = Obj(p, "IAPFinishPanel", false);
			GameObject fin = Obj(s.IAPFinishPanel, "FinishPanel");
			Label(fin, "doneLabel");
			// The fail label starts hidden beside the visible done label.
			Text(fin, "failLabel", "buyfail").gameObject.SetActive(false);
			Button(s.IAPFinishPanel, "OK", p, "CloseFinishPanel");
			s.PropFinishPanel = Obj(p, "PropFinishPanel", false);
			Text(s.PropFinishPanel, "Text", "buydone");
			Button(s.PropFinishPanel, "OK", p, "CloseFinishPanel");

			if (game != null) Button(p, "Close", game, "CloseShop");
			else Opener(p, "Close", p);
			return p;
		}

		// The full-life and no-lives panels of both scenes, answered by manager (MapManager or
		// GameUIManager); the no-lives panel's Shop button sends shopFn and, on the map, opens shop.
		static GameObject[] LifePanels(GameObject manager, string shopFn, GameObject shop, out UILabel useLabel) {
			// useLabel is handed back so the caller can set the panel's question text. The
			// returned array is ordered { use, none }.
			GameObject use = Panel("UseLifePropPanel");
			useLabel = Label(use, "Text");
			Button(use, "Yes", manager, "UseLifeProp");
			Button(use, "No", manager, "CloseUsePropPanel");
			GameObject none = Panel("NoMoreLifePanel", "nolives");
			Button(none, "Close", manager, "CloseNoMoreLifePanel");
			// The Shop button sends shopFn and carries one tween hiding the no-lives panel; with a
			// shop it carries a second tween for the shop as well.
			GameObject b = Toggle(Button(none, "Shop", manager, shopFn), none);
			if (shop != null) Toggle(b, shop);
			return new GameObject[] { use, none };
		}
	}
}
