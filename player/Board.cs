/*
 * Builds the game scene's piece, cell, star, icon and score prefabs, prints the live board as a
 * text grid, and turns column and row numbers into the mouse messages a drag or tap sends to
 * pieces. Fill runs while the scene is being built and only writes manager fields. Grid, Drag and
 * Tap read the running level through the ColumnManager, GameOperations, LevelStructure and
 * GameManager singletons. Each of them first checks HasBoard, so it returns a message instead of
 * reading a board that is not there.
 */
using System.Text;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The board's prefabs (blank objects stand for art), the board as text, and touches on its pieces.
	/// Columns count from 0 at the left, rows from 0 at the top.
	/// </summary>
	public static class Board
	{
		/// <summary>
		/// Six piece colours, numbered 1 to 6; array index i holds colour i + 1.
		/// </summary>
		const int Colours = 6;

		public static void Fill(GameManager gm, GamePrefabs gp)
		{
			// Each of the four coloured sets gets one prefab per colour at the same index, which
			// lets the power links below pair the sets by index.
			gm.playingObjectPrefabs = new GameObject[Colours];
			gm.horizontalPrefabs = new GameObject[Colours];
			gm.verticalPrefabs = new GameObject[Colours];
			gm.bombPrefabs = new GameObject[Colours];
			for (int i = 0; i < Colours; i++) {
				int colour = i + 1;
				gm.playingObjectPrefabs[i] = Piece("P" + colour, ObjectType.Color, SpecialObjectType.None, colour);
				gm.horizontalPrefabs[i] = Piece("H" + colour, ObjectType.Color, SpecialObjectType.Line, colour);
				// Vertical line pieces differ from horizontal ones only by the isVertical flag set
				// next; both carry SpecialObjectType.Line, and Mark reads that flag to print '|'
				// or '-'.
				gm.verticalPrefabs[i] = Piece("V" + colour, ObjectType.Color, SpecialObjectType.Line, colour);
				gm.verticalPrefabs[i].GetComponent<PlayingObject>().isVertical = true;
				gm.bombPrefabs[i] = Piece("B" + colour, ObjectType.Color, SpecialObjectType.Bomb, colour);
			}
			gm.universalPlayingObjectPrefab = Piece("Universal", ObjectType.Universal, SpecialObjectType.Universal, 0);
			gm.keyPlayingObjectPrefab = Piece("Key", ObjectType.Key, SpecialObjectType.None, 0);
			gm.stonePlayingObjectPrefab = Piece("Stone", ObjectType.Stone, SpecialObjectType.Stone, 0);
			// Every coloured piece, special or not, points at the line prefabs of its own colour;
			// for example index 2, colour 3, gets H3 and V3.
			GameObject[][] sets = { gm.playingObjectPrefabs, gm.horizontalPrefabs, gm.verticalPrefabs, gm.bombPrefabs };
			foreach (GameObject[] set in sets) {
				for (int i = 0; i < Colours; i++) {
					PlayingObject piece = set[i].GetComponent<PlayingObject>();
					piece.horizontalPowerPrefab = gm.horizontalPrefabs[i];
					piece.verticalPowerPrefab = gm.verticalPrefabs[i];
				}
			}
			// Universal and stone pieces have colour 0, so they borrow the line prefabs at index
			// 0, which are colour 1; the key gets no power prefabs.
			foreach (GameObject other in new[] { gm.universalPlayingObjectPrefab, gm.stonePlayingObjectPrefab }) {
				other.GetComponent<PlayingObject>().horizontalPowerPrefab = gm.horizontalPrefabs[0];
				other.GetComponent<PlayingObject>().verticalPowerPrefab = gm.verticalPrefabs[0];
			}
			// Cell prefabs go in the order plain, glass, double glass, cage, the same order as the
			// " gGc" marks that Levels and Mark use for cell values 0 to 3.
			gm.cellPrefab = new[] { Blank("Cell"), Blank("Glass"), Blank("DoubleGlass"), Blank("Cage") };

			gp.StarBarPrefab = Blank("StarBar");
			// The fill bar is made a child of the star bar prefab, so it travels with it.
			Blank("FillObject").transform.parent = gp.StarBarPrefab.transform;
			gp.EmpStar1Prefab = Blank("EmptyStar1");
			gp.EmpStar2Prefab = Blank("EmptyStar2");
			gp.Star1Prefab = Blank("Star1");
			gp.Star2Prefab = Blank("Star2");
			gp.Star3Prefab = Blank("Star3");
			gp.normalIconPrefab = new GameObject[Colours];
			for (int i = 0; i < Colours; i++) gp.normalIconPrefab[i] = Blank("Icon" + (i + 1));
			gp.glassIconPrefab = Blank("GlassIcon");
			gp.specialIconPrefab = new GameObject[9];
			// One icon for each value 0 to 8, each named from that number cast to
			// SpecialObjectType.
			for (int i = 0; i < 9; i++) gp.specialIconPrefab[i] = Blank("SpecialIcon" + (SpecialObjectType)i);
			gp.keyIconPrefab = Blank("KeyIcon");
			gp.tempTextMeshPrefab = Blank("CountText");
			gp.tempTextMeshPrefab.AddComponent<TextMesh>();
			gp.winStarPrefab = Blank("WinStar");
			gp.floatScorePrefab = Blank("FloatScore");
			// The floating score shows its number through a child label, and its lifeTime is 1.0.
			FloatScore floatScore = gp.floatScorePrefab.AddComponent<FloatScore>();
			GameObject label = Blank("Label");
			label.transform.parent = gp.floatScorePrefab.transform;
			floatScore.textLabel = label.AddComponent<UILabel>();
			floatScore.lifeTime = 1.0f;
		}

		static GameObject Blank(string name)
		{
			return EngineHost.Prefab(name);
		}

		static GameObject Piece(string name, ObjectType type, SpecialObjectType special, int colour)
		{
			// Every piece gets a collider and a PlayingObject holding its type, special kind and
			// colour; callers pass colour 0 for the universal, key and stone pieces.
			GameObject go = EngineHost.Prefab(name);
			go.AddComponent<BoxCollider>();
			PlayingObject piece = go.AddComponent<PlayingObject>();
			piece.objectType = type;
			piece.specialObjectType = special;
			piece.colour = colour;
			return go;
		}

		static bool HasBoard()
		{
			// The scene name, each singleton and the column array are all checked, so Grid, Drag
			// and Tap answer with a message outside a level instead of reading null.
			return EngineHost.SceneName == "GameScene" && ColumnManager.instance != null && GameOperations.instance != null
				&& ColumnManager.instance.gameColumns != null && LevelStructure.instance != null;
		}

		static PlayingObject At(int c, int r)
		{
			return GameOperations.instance.At(c, r);
		}

		public static string Grid()
		{
			if (!HasBoard()) return "no board";
			ColumnScript[] columns = ColumnManager.instance.gameColumns;
			int rows = LevelStructure.instance.numberOfRows;
			StringBuilder text = new StringBuilder();
			// Header cells are padded to 4 characters, the width of a 3-character mark plus its
			// space, and the 4-space indent matches a row label of 2 digits plus 2 spaces, so the
			// columns line up.
			text.Append("board, " + columns.Length + " columns x " + rows + " rows:\n    ");
			for (int c = 0; c < columns.Length; c++) text.Append(c.ToString().PadRight(4));
			text.Append("\n");
			for (int r = 0; r < rows; r++) {
				text.Append(r.ToString().PadLeft(2) + "  ");
				for (int c = 0; c < columns.Length; c++) text.Append(Mark(columns[c], r) + " ");
				text.Append("\n");
			}
			text.Append("marks: 1-6 colour, then - row line, | column line, * bomb, + time, 1-9 count bomb's moves; U universal, K key, S stone, .. empty, ## no cell; last g glass, G double glass, c cage");
			GameOperations go = GameOperations.instance;
			// Each hint piece is printed as its column and its index in the column, in the same
			// order as Drag's four numbers.
			if (go.hintObject1 != null && go.hintObject2 != null)
				text.Append("\nhint: drag " + go.hintObject1.columnScript.columnIndex + " " + go.hintObject1.indexInColumn
					+ " " + go.hintObject2.columnScript.columnIndex + " " + go.hintObject2.indexInColumn);
			return text.ToString();
		}

		static string Mark(ColumnScript column, int r)
		{
			// A position with no cell returns its 3-character mark at once, without a cell-layer
			// letter.
			if (column.itemAvailability[r] == 0) return "## ";
			PlayingObject piece = (PlayingObject)column.playingObjectsScriptList[r];
			string mark;
			if (piece == null) mark = "..";
			else if (piece.objectType == ObjectType.Key) mark = "K ";
			else if (piece.objectType == ObjectType.Stone) mark = "S ";
			else if (piece.objectType == ObjectType.Universal) mark = "U ";
			else {
				// A plain coloured piece keeps a space, so every coloured mark is the colour digit
				// plus one character; a vertical line of colour 2 prints "2|".
				string kind = " ";
				if (piece.specialObjectType == SpecialObjectType.Line) kind = piece.isVertical ? "|" : "-";
				else if (piece.specialObjectType == SpecialObjectType.Bomb) kind = "*";
				else if (piece.specialObjectType == SpecialObjectType.Time) kind = "+";
				else if (piece.specialObjectType == SpecialObjectType.CountBomb) kind = "" + Mathf.Min(piece.bombCount, 9);
				mark = piece.colour + kind;
			}
			// The cell value picks the last character from " gGc": 0 gives a space, 1 glass, 2
			// double glass and 3 a cage, so colour 4 on glass prints "4 g".
			return mark + " gGc"[column.Cell(r)];
		}

		static string Blocked()
		{
			GameManager gm = GameManager.instance;
			// The checks run in this order, so a paused game is reported even when the level is
			// also over; an empty string means none of these GameManager states applies.
			if (gm.IsGamePause()) return " (the game is paused: the board took no touch)";
			if (gm.levelEnd || gm.WinPanel.activeSelf || gm.LosePanel.activeSelf) return " (the level is over: the board took no touch)";
			if (gm.isBusy) return " (the board is busy: it took no touch)";
			return "";
		}

		static string Where(int c, int r)
		{
			return "column " + c + " row " + r;
		}

		public static string Drag(int c, int r, int c2, int r2)
		{
			if (!HasBoard()) return "no board here";
			// Both pieces are looked up before the distance test, so a missing piece is reported
			// ahead of a pair that are not neighbours.
			PlayingObject first = At(c, r), second = At(c2, r2);
			if (first == null) return "no piece at " + Where(c, r);
			if (second == null) return "no piece at " + Where(c2, r2);
			// Neighbours differ by exactly one step along one axis. (2,3) and (3,3) give 1 and
			// pass, while the diagonal (2,3) and (3,4) gives 2 and a cell paired with itself gives
			// 0; both of those fail.
			if (Mathf.Abs(c - c2) + Mathf.Abs(r - r2) != 1) return Where(c, r) + " and " + Where(c2, r2) + " are not neighbours";
			// The state is read before the messages go out, so the note describes the board as the
			// touch found it.
			string blocked = Blocked();
			// The messages go in this order: a press on the first piece, the pointer entering the
			// second, and a release on the first. DontRequireReceiver lets a piece with no handler
			// pass without an error.
			first.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			second.gameObject.SendMessage("OnMouseEnter", null, SendMessageOptions.DontRequireReceiver);
			first.gameObject.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
			return "dragged " + Where(c, r) + " onto " + Where(c2, r2) + blocked;
		}

		public static string Tap(int c, int r)
		{
			if (!HasBoard()) return "no board here";
			PlayingObject piece = At(c, r);
			if (piece == null) return "no piece at " + Where(c, r);
			string blocked = Blocked();
			// The hammer note is read before the tap and is shown only when nothing blocked the
			// board.
			string hammer = GameManager.instance.isDestoryOne ? " with the hammer" : "";
			piece.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			piece.gameObject.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
			return "tapped " + Where(c, r) + (blocked == "" ? hammer : blocked);
		}
	}
}
