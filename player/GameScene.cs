/*
 * Builds the game scene's object tree. A root carries GameManager, GameOperations and GamePrefabs,
 * and the tree also holds the level and piece prefabs, the cameras, the board root with its
 * ColumnManager, the sound manager, and the UI with its labels, booster buttons and panels. Each
 * object comes from the Scenes helpers, and its reference is stored in a manager field. Board and
 * Program later read those fields for the board singletons, the win and lose panels and the
 * labels.
 */
using UnityEngine;

namespace Player {

	public static partial class Scenes {

		static void GameScene() {
			GameObject go = Obj(null, "Game");
			GameManager gm = go.AddComponent<GameManager>();
			go.AddComponent<GameOperations>();
			GamePrefabs gp = go.AddComponent<GamePrefabs>();
			// Both scenes call Levels.All, which caches its array, so they share the same level
			// prefabs; the first level is then set as tempLevelPrefabs.
			gm.levelPrefabs = Levels.All();
			gm.tempLevelPrefabs = gm.levelPrefabs[0];
			// Fill writes into both GameManager and GamePrefabs, so both are added before it runs.
			Board.Fill(gm, gp);
			gm.MainCamera = Add<Camera>(go, "MainCamera");
			gm.UICamera = Add<Camera>(go, "UICamera");
			gm.StarBarY = 1.2f;
			// ColumnManager sits on its own Board root, apart from the Game root that carries the
			// managers.
			Obj(null, "Board").AddComponent<ColumnManager>();
			SoundFxManager fx = Obj(null, "Sound").AddComponent<SoundFxManager>();
			Sounds(fx);
			fx.BG = new AudioSource[] { Add<AudioSource>(fx.gameObject, "BG1"), Add<AudioSource>(fx.gameObject, "BG2") };
			// Five destroy sound sources, named objectDestroy0 to objectDestroy4.
			fx.objectDestroy = new AudioSource[5];
			for (int i = 0; i < 5; i++) fx.objectDestroy[i] = Add<AudioSource>(fx.gameObject, "objectDestroy" + i);

			// The level's screen: score, moves, targets, boosters.
			GameObject ui = Obj(null, "UI");
			GameUIManager gu = ui.AddComponent<GameUIManager>();
			gm.GameBG = Obj(ui, "GameBG");
			gm.GameLevelBG = new GameObject[] { Obj(gm.GameBG, "LevelBG1", false), Obj(gm.GameBG, "LevelBG2", false) };
			gm.ScoreLabel = Label(ui, "ScoreLabel");
			gm.MovesTimesLabel = Label(ui, "MovesTimesLabel", "Moves:");
			gm.MovesLabel = Label(ui, "MovesLabel");
			gm.MovesLabel.gameObject.AddComponent<TweenScale>();
			gm.TargetGameObject = new GameObject[3];
			gm.TargetLabel = new UILabel[3];
			for (int i = 0; i < 3; i++) {
				gm.TargetGameObject[i] = Obj(ui, "Target" + (i + 1), false);
				gm.TargetLabel[i] = Label(gm.TargetGameObject[i], "Count");
			}
			gu.CoinLabel = Label(ui, "CoinLabel");
			gm.HintContent = Obj(ui, "HintContent");
			Obj(ui, "Girl").AddComponent<Animator>().gameObject.AddComponent<Girl>();
			// There is one button for each of these four PropType values, named after its value
			// and given ButtonFunction. Every button gets the same five icon children under
			// Foreground, AddTime among them, though no AddTime button is made.
			foreach (PropType t in new PropType[] { PropType.AddMove, PropType.DestoryOne, PropType.Rearrange, PropType.Universal }) {
				GameObject b = Button(ui, t.ToString(), null, "ButtonFunction");
				b.AddComponent<TweenScale>();
				PropButton pb = b.AddComponent<PropButton>();
				pb.propButtonType = t;
				GameObject fg = Obj(b, "Foreground");
				foreach (string icon in new string[] { "AddTime", "AddMoves", "DestoryOne", "Rearrange", "Universal" }) Obj(fg, icon, false);
				pb.NeedBuy = Obj(b, "NeedBuy");
				pb.priceLabel = Label(pb.NeedBuy, "Price");
				pb.numberLabel = Label(b, "Number");
			}

			gm.BonusPanel = Panel("BonusPanel");

			gm.WinPanel = Panel("WinPanel");
			WinPanel w = gm.WinPanel.AddComponent<WinPanel>();
			w.TitleText = Label(gm.WinPanel, "Title");
			w.ScoreText = Label(gm.WinPanel, "Score");
			// WinPanel's three Heart fields hold the star labels, each with the text "*".
			w.Heart1 = Label(gm.WinPanel, "Star1", "*", false).gameObject;
			w.Heart2 = Label(gm.WinPanel, "Star2", "*", false).gameObject;
			w.Heart3 = Label(gm.WinPanel, "Star3", "*", false).gameObject;
			// Share is switched off right after it is made, and its AddCoin child hangs below it.
			w.ShareButton = Button(gm.WinPanel, "Share", gm.WinPanel, "WinShare");
			w.ShareButton.SetActive(false);
			w.AddCoinObject = Obj(w.ShareButton, "AddCoin", false);
			Button(gm.WinPanel, "Next", gm.WinPanel, "NextLevel");
			Button(gm.WinPanel, "Replay", gm.WinPanel, "ReplayLevel");

			gm.LosePanel = Panel("LosePanel");
			LosePanel l = gm.LosePanel.AddComponent<LosePanel>();
			l.TitleText = Label(gm.LosePanel, "Title");
			l.ScoreText = Label(gm.LosePanel, "Score");
			l.FailedText = Label(gm.LosePanel, "Failed");
			Button(gm.LosePanel, "Map", gm.LosePanel, "BackMap");
			Button(gm.LosePanel, "Retry", gm.LosePanel, "RetryLevel");

			gm.ConfirmPanel = Panel("ConfirmPanel");
			GamePropConfirm c = gm.ConfirmPanel.AddComponent<GamePropConfirm>();
			c.ConfirmPropLabel = Label(gm.ConfirmPanel, "Text");
			// Yes gets an empty message name and a UIButton that the confirm component keeps,
			// while No gets ConfirmNO.
			c.YesButton = Button(gm.ConfirmPanel, "Yes", gm.ConfirmPanel, "").AddComponent<UIButton>();
			Button(gm.ConfirmPanel, "No", gm.ConfirmPanel, "ConfirmNO");

			// The shop here is built with the Game root and activated at once, unlike the map
			// scene's Shop(null).
			gm.ShopPanel = Shop(go);
			gm.ShopPanel.SetActive(true);
			Button(ui, "ShopButton", ui, "ShowShop");

			gm.WarnningPanel = Panel("WarnningPanel");
			gm.WarnningPanel.AddComponent<WarnningPanel>().WarnningText = Text(gm.WarnningPanel, "Text", "nomoremoves");

			gm.SettingPanel = Settings();
			gm.PausePanel = Panel("PausePanel", "pause");
			gm.PausePanel.AddComponent<WeakMusic>();
			// Pause and Resume are both tied to the pause panel through Toggle, and their messages
			// are addressed to the UI root.
			Toggle(Button(ui, "PauseButton", ui, "PauseGame"), gm.PausePanel);
			Toggle(Button(gm.PausePanel, "Resume", ui, "ResumeGame"), gm.PausePanel);
			Button(gm.PausePanel, "Retry", ui, "RetryGameOption");
			Button(gm.PausePanel, "Quit", ui, "QuitGameOption");
			Opener(gm.PausePanel, "Setting", gm.SettingPanel);

			gm.QuitPanel = Panel("QuitPanel", "quit");
			gm.QuitPanel.AddComponent<WeakMusic>();
			// The quit answers are addressed to the Game root, which carries GameManager, rather
			// than to the UI root.
			Button(gm.QuitPanel, "Yes", go, "QuitLevel");
			Button(gm.QuitPanel, "No", go, "BackLevel");

			gu.TutorialPanel = Panel("TutorialPanel");
			TutorialPanel tp = gu.TutorialPanel.AddComponent<TutorialPanel>();
			tp.TutorialGameObject = new GameObject[14];
			// Fourteen tutorial prefabs, named Tutorial1 to Tutorial14.
			for (int i = 0; i < 14; i++) tp.TutorialGameObject[i] = EngineHost.Prefab("Tutorial" + (i + 1));
			Button(gu.TutorialPanel, "Close", ui, "CloseTutorialPanel");

			gu.LevelDesPanel = Panel("LevelDesPanel");
			LevelDesPanel d = gu.LevelDesPanel.AddComponent<LevelDesPanel>();
			d.ShowTime = 2f;
			d.DesText = Label(gu.LevelDesPanel, "Text");
			Button(gu.LevelDesPanel, "Go", gu.LevelDesPanel, "BeginGame");

			// LifePanels returns the use-life panel first and the no-more-life panel second, and
			// hands back the use-life label through out.
			GameObject[] life = LifePanels(ui, "ShowShop", null, out gu.UseLifeLabel);
			gu.UseLifePropPanel = life[0];
			gu.NoMoreLifePanel = life[1];
		}
	}
}
