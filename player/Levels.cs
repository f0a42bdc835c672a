/*
 * Builds the level prefabs on the first call to All and keeps them in a static array, so the map
 * scene and the game scene get the same array and the same objects. Level turns a text layout into
 * one child column per layout column, each with item and cell arrays one row long. Get adds a
 * level to the list and hands back its LevelStructure, so ratios and tutorial indexes can be set
 * afterwards. Goal replaces the empty target arrays.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The 20 level prefabs, built once a process. A layout is a row a string, top row first, a
	/// character a column: '.' a piece, '#' no cell, 's' a stone, 'g' glass, 'G' double glass, 'c' a cage.
	/// </summary>
	public static class Levels
	{
		static GameObject[] all;

		public static GameObject[] All()
		{
			if (all != null) return all;
			List<GameObject> list = new List<GameObject>();
			// Eight identical rows of seven or eight pieces, shared by several levels; Level only
			// reads these arrays.
			string[] full7 = Rows(8, ".......");
			string[] full8 = Rows(8, "........");

			// 1-3: score
			list.Add(Level(1, LevelType.Normal, full7, 5, 15, 0, 1200, 2000, 3000));
			list.Add(Level(2, LevelType.Normal, new[] {
				"#.....#", ".......", ".......", ".......", ".......", ".......", ".......", "#.....#" }, 5, 15, 0, 1300, 2100, 3200));
			// Get adds the level in the same way as list.Add, so each level's position in the list
			// stays its number minus one.
			LevelStructure level = Get(list, Level(3, LevelType.Normal, full8, 6, 20, 0, 1500, 2300, 3300));
			// TutorialIndex is set separately from the level number; level 11 uses 10 and level 17
			// uses 14.
			level.TutorialIndex = 2;
			// 4: glass
			level = Get(list, Level(4, LevelType.ClearGlass, new[] {
				".......", ".......", "..ggg..", ".ggggg.", ".ggggg.", "..ggg..", ".......", "......." }, 5, 20, 0, 800, 1400, 2000));
			level.TutorialIndex = 4;
			// 5: time
			list.Add(Level(5, LevelType.TimeLevel, full7, 5, 0, 60, 1500, 2500, 3800));
			// 6: clear objects
			level = Get(list, Level(6, LevelType.ClearObject, full7, 5, 20, 0, 600, 1000, 1500));
			level.TutorialIndex = 6;
			// Goal pairs types and counts by index: here type 1 needs 25 and type 2 needs 25.
			Goal(level, new[] { 1, 2 }, new[] { 25, 25 });
			// 7: keys
			level = Get(list, Level(7, LevelType.FallObject, Rows(6, "......."), 5, 25, 0, 1000, 2500, 4000));
			level.TutorialIndex = 7;
			Goal(level, new[] { 0 }, new[] { 2 });
			// 8: specials
			level = Get(list, Level(8, LevelType.SpecialObject, full7, 5, 20, 0, 600, 1000, 1500));
			// Special levels give their target types as SpecialObjectType values cast to int.
			Goal(level, new[] { (int)SpecialObjectType.Line }, new[] { 2 });
			// 9: score with stones
			level = Get(list, Level(9, LevelType.Normal, new[] {
				".......", ".......", ".......", "s.....s", ".......", "...s...", ".......", "......." }, 5, 20, 0, 1700, 2600, 3600));
			level.TutorialIndex = 9;
			level.StoneRatio = 20;
			// 10: double glass and cages
			list.Add(Level(10, LevelType.ClearGlass, new[] {
				"#.....#", ".......", ".gGgGg.", ".c...c.", ".gGgGg.", ".......", ".......", "#.....#" }, 5, 22, 0, 800, 1400, 2000));
			// 11: score with count bombs
			level = Get(list, Level(11, LevelType.Normal, full7, 5, 20, 0, 1200, 2000, 3000));
			level.TutorialIndex = 10;
			level.CountBombRatio = 25;
			level.MaxBombCount = 2;
			// 12: time with time pieces
			level = Get(list, Level(12, LevelType.TimeLevel, full8, 6, 0, 45, 1500, 2500, 4000));
			// Time levels such as this one pass 0 moves and a time of 60 or 45; all other levels
			// pass a move count and time 0.
			level.AddTimeRatio = 40;
			// 13: bombs and lines
			level = Get(list, Level(13, LevelType.SpecialObject, full8, 5, 25, 0, 700, 1200, 1800));
			level.TutorialIndex = 11;
			Goal(level, new[] { (int)SpecialObjectType.Bomb, (int)SpecialObjectType.Line }, new[] { 1, 2 });
			// 14: keys round holes
			level = Get(list, Level(14, LevelType.FallObject, new[] {
				".......", "..#.#..", ".......", ".......", "#.....#", ".......", "......." }, 5, 30, 0, 1500, 3000, 5000));
			Goal(level, new[] { 0 }, new[] { 2 });
			// 15: clear objects among stones
			level = Get(list, Level(15, LevelType.ClearObject, new[] {
				"........", "........", ".s....s.", "........", "........", ".s....s.", "........", "........" }, 6, 22, 0, 700, 1100, 1600));
			level.TutorialIndex = 13;
			level.StoneRatio = 15;
			Goal(level, new[] { 3, 4, 5 }, new[] { 15, 15, 15 });
			// 16: wide glass
			list.Add(Level(16, LevelType.ClearGlass, new[] {
				"gg.....gg", "g.......g", "...ggg...", "..ggGgg..", "..ggGgg..", "...ggg...", "g.......g", "gg.....gg" }, 5, 32, 0, 1000, 1600, 2400));
			// 17: time with time pieces
			level = Get(list, Level(17, LevelType.TimeLevel, full7, 5, 0, 60, 1800, 2800, 4200));
			level.TutorialIndex = 14;
			level.AddTimeRatio = 30;
			// 18: break stones
			level = Get(list, Level(18, LevelType.SpecialObject, new[] {
				".......", ".s...s.", ".......", "...s...", ".......", ".s...s.", ".......", "......." }, 5, 20, 0, 600, 1000, 1500));
			level.StoneRatio = 10;
			Goal(level, new[] { (int)SpecialObjectType.Stone }, new[] { 6 });
			// 19: score with cages and count bombs
			level = Get(list, Level(19, LevelType.Normal, new[] {
				".......", ".c...c.", ".......", "..c.c..", ".......", ".c...c.", ".......", "......." }, 5, 20, 0, 900, 1400, 2000));
			level.CountBombRatio = 20;
			level.MaxBombCount = 2;
			// 20: keys with count bombs
			level = Get(list, Level(20, LevelType.FallObject, new[] {
				"#......#", "........", "........", "........", "........", "........", "#......#" }, 5, 30, 0, 1500, 3000, 5000));
			level.CountBombRatio = 15;
			level.MaxBombCount = 1;
			Goal(level, new[] { 0 }, new[] { 2 });

			// The array keeps the list order, so index i holds level i + 1.
			all = list.ToArray();
			return all;
		}

		static string[] Rows(int count, string row)
		{
			// Each entry is the same string, so Rows(8, ".......") gives eight rows of seven
			// characters.
			string[] rows = new string[count];
			for (int i = 0; i < count; i++) rows[i] = row;
			return rows;
		}

		static LevelStructure Get(List<GameObject> list, GameObject level)
		{
			list.Add(level);
			return level.GetComponent<LevelStructure>();
		}

		static void Goal(LevelStructure level, int[] types, int[] counts)
		{
			level.objectType = types;
			level.objectCount = counts;
		}

		static GameObject Level(int number, LevelType type, string[] layout, int colours, int moves, int time, int star1, int star2, int star3)
		{
			GameObject go = EngineHost.Prefab("Level " + number);
			LevelStructure level = go.AddComponent<LevelStructure>();
			level.levelType = type;
			level.numberOfRows = layout.Length;
			level.ObjectTypeNum = colours;
			level.LevelMoves = moves;
			level.LevelTime = time;
			level.ScoreStar1 = star1;
			level.ScoreStar2 = star2;
			level.ScoreStar3 = star3;
			// The target arrays start empty rather than null, so a level that never calls Goal has
			// zero targets.
			level.objectType = new int[0];
			level.objectCount = new int[0];
			// The column count comes from the first row's length, so the nine-character rows of
			// level 16 make nine columns. Each later row must be at least as long or layout[r][c]
			// throws, and any characters past that length are ignored.
			for (int c = 0; c < layout[0].Length; c++) {
				GameObject column = EngineHost.Prefab("Column " + c);
				column.transform.parent = go.transform;
				ColumnStructure structure = column.AddComponent<ColumnStructure>();
				structure.itemAvailability = new int[layout.Length];
				structure.cellAvailability = new int[layout.Length];
				for (int r = 0; r < layout.Length; r++) {
					char mark = layout[r][c];
					// '#' gives 0, 's' gives 2 and any other character gives 1.
					structure.itemAvailability[r] = mark == '#' ? 0 : mark == 's' ? 2 : 1;
					// IndexOf gives 1 for 'g', 2 for 'G' and 3 for 'c'. '.', '#', 's' and any
					// other character give -1, and a space gives 0; both are stored as 0. For
					// level 10's row ".c...c.", column 1 stores item 1 and cell 3.
					structure.cellAvailability[r] = " gGc".IndexOf(mark) > 0 ? " gGc".IndexOf(mark) : 0;
				}
			}
			return go;
		}
	}
}
