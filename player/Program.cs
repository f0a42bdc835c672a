/*
 * Runs the game without a screen. It registers the scenes and loads the first one, then reads one
 * command per line, passes it to Do and prints the answer, followed by any scene change and the
 * sounds heard. Do maps each command to Board or EngineHost calls and runs frames after each
 * touch. Show walks every active object to list panels, reachable buttons and shown labels, and
 * adds Board.Grid in the game scene.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Player {

	/// <summary>
	/// The start: does the engine's part (loads the scenes, runs the frames, delivers the
	/// player's touches) for commands read from standard input, one a line.
	/// </summary>
	public static class Program {

		static void Main() {
			// GAME_SAVE sets where preferences are stored; without it they go to playerprefs.txt.
			EngineHost.PrefsPath = Environment.GetEnvironmentVariable("GAME_SAVE") ?? "playerprefs.txt";
			Scenes.Register();
			EngineHost.LoadScene("Logo");
			Console.WriteLine("scene Logo");
			string line;
			// The loop ends at the end of input or once the game requests quit, checked before
			// each read.
			while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null) {
				line = line.Trim();
				if (line.Length == 0) continue;
				// The scene is noted before the command so that a load the command causes is
				// reported after the answer.
				string scene = EngineHost.SceneName;
				string answer;
				try {
					answer = Do(line);
				} catch (Exception e) {
					// Any exception becomes one error line, and the loop goes on with the next
					// command.
					answer = "error: " + e.GetBaseException().Message;
				}
				Console.WriteLine(answer);
				if (EngineHost.SceneName != scene) Console.WriteLine("scene " + EngineHost.SceneName);
				// Heard is cleared after printing, so each list covers one command.
				if (EngineHost.Heard.Count > 0) {
					Console.WriteLine("heard: " + string.Join(", ", EngineHost.Heard));
					EngineHost.Heard.Clear();
				}
			}
			if (EngineHost.QuitRequested) Console.WriteLine("the game quit");
		}

		public static string Do(string line) {
			// The trimmed line is never empty here, so w[0] always exists.
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int[] n = new int[4];
			switch (w[0]) {
			case "show":
				return Show();
			case "click":
				// Substring(5) drops the word click from the raw line, so a path keeps any inner
				// spaces.
				string path = line.Substring(5).Trim();
				GameObject go = EngineHost.Find(path);
				if (go == null) return "no object " + path;
				if (!go.activeInHierarchy) return path + " is not shown";
				EngineHost.Click(go);
				// A frame is run after each touch before the answer is returned.
				EngineHost.Step();
				return "clicked " + path;
			case "drag":
				// A wrong count or a word that is not a number breaks out to the unknown-command
				// answer.
				if (!Numbers(w, n, 4)) break;
				string dragged = Board.Drag(n[0], n[1], n[2], n[3]);
				EngineHost.Step();
				return dragged;
			case "tap":
				if (!Numbers(w, n, 2)) break;
				string tapped = Board.Tap(n[0], n[1]);
				EngineHost.Step();
				return tapped;
			case "key":
				if (w.Length != 2 || w[1] != "escape") break;
				EngineHost.Press(KeyCode.Escape);
				EngineHost.Step();
				EngineHost.Step();	// a panel the key opened starts its labels
				return "pressed escape";
			case "wait":
				float s;
				// Invariant culture makes "0.5" parse the same under any locale; a negative or
				// unparsable time is rejected.
				if (w.Length != 2 || !float.TryParse(w[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out s) || s < 0) break;
				EngineHost.Run(s);
				return "waited " + w[1] + " s";
			case "quit":
				Console.WriteLine("bye");
				Environment.Exit(0);
				break;
			}
			return "unknown command: " + line;
		}

		static bool Numbers(string[] w, int[] n, int count) {
			// The word count must be exact: "drag 1 2 1 3" splits into 5 words for 4 numbers.
			if (w.Length != count + 1) return false;
			for (int i = 0; i < count; i++)
				if (!int.TryParse(w[i + 1], out n[i])) return false;
			return true;
		}

		// The screen as text: the scene, the open panels, the buttons a touch reaches, the shown
		// labels, and a level's board.
		static string Show() {
			List<string> panels = new List<string>(), labels = new List<string>(), buttons = new List<string>();
			foreach (GameObject r in EngineHost.Roots()) Walk(r.transform, r.name, panels, labels, buttons);
			StringBuilder sb = new StringBuilder("scene " + EngineHost.SceneName);
			sb.Append("\npanels: " + (panels.Count > 0 ? string.Join(", ", panels) : "none"));
			sb.Append("\nbuttons: " + string.Join(", ", buttons));
			foreach (string l in labels) sb.Append("\n  " + l);
			if (EngineHost.SceneName == "GameScene") sb.Append("\n" + Board.Grid());
			return sb.ToString();
		}

		static void Walk(Transform t, string path, List<string> panels, List<string> labels, List<string> buttons) {
			// An inactive object hides its whole subtree, because its children are never visited.
			if (!t.gameObject.activeSelf) return;
			BoxCollider box = t.GetComponent<BoxCollider>();
			// A button is listed when it has a message or tween component and either no collider
			// or an enabled one.
			if ((box == null || box.enabled) && (t.GetComponent<UIButtonMessage>() != null || t.GetComponent<UIButtonTween>() != null)) buttons.Add(path);
			// Panels are found by a name ending in Panel or by a UIPanel component.
			if (t.name.EndsWith("Panel") || t.GetComponent<UIPanel>() != null) panels.Add(path);
			UILabel l = t.GetComponent<UILabel>();
			// Labels with zero alpha are left out.
			if (l != null && l.color.a > 0) labels.Add(path + ": " + l.text);
			for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), path + "/" + t.GetChild(i).name, panels, labels, buttons);
		}
	}
}
