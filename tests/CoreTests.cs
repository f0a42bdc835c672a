/*
 * Exercises the match-3 rules and each level type's win and loss. Every test starts through
 * StartLevel, and most then overwrite the board with SetBoard. They act through Player.Board drags
 * and taps or GameManager calls, let engine time pass with Run, and check pieces, score, the moves
 * label and panels. The game's singletons (GameManager, GameOperations, ColumnManager,
 * LevelStructure) are read through their instance fields, so these helpers only work once
 * GameScene has loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The match-3 core and the level goals, played through GameScene as the start loads it.</summary>
	public class CoreTests : Harness
	{
		static GameManager Gm { get { return GameManager.instance; } }

		static PlayingObject At(int c, int r) { return GameOperations.instance.At(c, r); }

		// Logo, Loading, then level 1 on a fresh save; another level is then loaded into GameScene.
		static void StartLevel(int index)
		{
			Boot();
			// Steps at most 900 frames until GameScene runs unpaused; if that never happens, the
			// Assert below fails instead of the loop hanging.
			for (int i = 0; i < 900 && (EngineHost.SceneName != "GameScene" || Gm.IsGamePause()); i++) EngineHost.Step();
			if (index > 0) {
				SaveData.CurrentLevel = index;
				SaveData.ShowTutorial = 14;
				// Reloading after CurrentLevel is set gives the chosen level, and the 2.5 seconds
				// let the scene load before the checks; index 0 keeps the level-1 start that the
				// boot loop reached.
				EngineHost.LoadScene("GameScene");
				Run(2.5f);
			}
			Assert.False(Gm.IsGamePause());
			Assert.Equal(index, SaveData.CurrentLevel);
		}

		// Lays pieces over a board with no line: a row a string, top first; '1'/'2' colours, 'U'
		// universal, 'K' key, 'A' a row line of colour 1, '.' keeps a colour from 3 to 6.
		static void SetBoard(params string[] rows)
		{
			ColumnScript[] columns = ColumnManager.instance.gameColumns;
			for (int c = 0; c < columns.Length; c++) {
				for (int r = 0; r < LevelStructure.instance.numberOfRows; r++) {
					// A missing row or a short row counts as '.', so SetBoard() with no rows lays
					// a board with no line at all.
					char mark = r < rows.Length && c < rows[r].Length ? rows[r][c] : '.';
					GameObject prefab = mark == 'U' ? Gm.universalPlayingObjectPrefab : mark == 'K' ? Gm.keyPlayingObjectPrefab
						: mark == 'A' ? Gm.horizontalPrefabs[0]
						: Gm.playingObjectPrefabs[mark == '.' ? 2 + (c + 2 * (r % 2)) % 4 : mark - '1'];
					if (At(c, r) != null) At(c, r).Dest();
					columns[c].ChangeItem(r, prefab, prefab.name);
				}
			}
		}

		static List<PlayingObject> Colour(int colour) { return Pieces(ObjectType.Color, colour); }

		/// <summary>
		/// colour defaults to 0, so a call like Pieces(ObjectType.Key) only finds keys whose colour
		/// field is 0.
		/// </summary>
		static List<PlayingObject> Pieces(ObjectType type, int colour = 0)
		{
			List<PlayingObject> list = new List<PlayingObject>();
			for (int c = 0; c < ColumnManager.instance.gameColumns.Length; c++)
				for (int r = 0; r < LevelStructure.instance.numberOfRows; r++)
					if (At(c, r) != null && At(c, r).objectType == type && At(c, r).colour == colour) list.Add(At(c, r));
			return list;
		}

		static void Gone(IEnumerable<PlayingObject> pieces)
		{
			// A destroyed piece compares equal to null through UnityEngine.Object's == operator,
			// so this checks that each piece was destroyed, not just moved.
			foreach (PlayingObject p in pieces) Assert.True(p == null, "a piece is still on the board");
		}

		[Fact]
		public void AWrongSwapGoesBackFreeAndALineScoresAndCostsAMove()
		{
			StartLevel(0);
			SetBoard("11.", "..1");
			// Row 4 is all '.' here, so swapping columns 4 and 5 makes no line: both pieces must
			// come back, with no move spent and no score.
			PlayingObject a = At(4, 4), b = At(5, 4);
			Player.Board.Drag(4, 4, 5, 4);
			Run(1.5f);
			Assert.True(At(4, 4) == a && At(5, 4) == b);
			Assert.Equal("15", Gm.MovesLabel.text);
			Assert.Equal(0, Gm.GetScore());

			PlayingObject first = At(0, 0);
			// Moves the 1 at column 2 row 1 up beside the two in row 0, making 1 1 1 across
			// columns 0 to 2 of the top row.
			Player.Board.Drag(2, 1, 2, 0);
			Run(3);
			Assert.True(first == null);
			Assert.True(Gm.GetScore() >= 30);
			Assert.Equal("14", Gm.MovesLabel.text);
			Assert.Contains("0   1   2", Player.Board.Grid());
		}

		[Fact]
		public void ABoardWithNoMoveWarnsAndIsReshuffled()
		{
			StartLevel(0);
			SetBoard();
			// The blank pattern has no swap that makes a line, so one CheckBoardState frame must
			// both warn and reshuffle.
			Assert.False(GameOperations.instance.IsMovePossible());
			GameOperations.instance.Invoke("CheckBoardState", 0);
			EngineHost.Step();
			Assert.True(Gm.WarnningPanel.activeSelf);
			Assert.True(GameOperations.instance.IsMovePossible());
			Run(2);
			Assert.False(Gm.WarnningPanel.activeSelf);
			Assert.False(Gm.IsGamePause());
			// Lines that a reshuffle left standing burst before a move is looked for.
			SetBoard("111");
			List<PlayingObject> line = Colour(1);
			GameOperations.instance.Invoke("CheckBoardState", 0);
			Run(2);
			Gone(line);
		}

		[Fact]
		public void TheHammerRemovesOnePieceAndOneHammer()
		{
			StartLevel(0);
			SaveData.AddPropHammer(1);
			Gm.DestoryOne();
			PlayingObject p = At(3, 3);
			Assert.StartsWith("tapped column 3 row 3 with the hammer", Player.Board.Tap(3, 3));
			Run(2);
			Assert.True(p == null);
			Assert.Equal(0, SaveData.PropHammer);
			Assert.False(Gm.isDestoryOne);
			// The hammer spends no move, so the label stays at the level's 15.
			Assert.Equal("15", Gm.MovesLabel.text);
		}

		[Fact]
		public void FourInARowMakesALinePieceThatClearsItsRow()
		{
			StartLevel(0);
			// Lifting the 1 at column 2 into row 0 makes four across columns 0 to 3; the line
			// piece is expected at column 2, the cell the 1 moved into.
			SetBoard("11.1", "..1");
			Player.Board.Drag(2, 1, 2, 0);
			Run(2);
			PlayingObject line = At(2, 0);
			Assert.Equal(SpecialObjectType.Line, line.specialObjectType);
			Assert.False(line.isVertical);
			List<PlayingObject> row = new List<PlayingObject>();
			for (int c = 0; c < 7; c++) row.Add(At(c, 0));
			SaveData.AddPropHammer(1);
			Gm.DestoryOne();
			// Hammering the line piece must fire it, and that is what is expected to clear the
			// whole top row.
			Player.Board.Tap(2, 0);
			Run(2);
			Gone(row);
			Assert.Equal(1, LevelStructure.instance.GetSpecialObjectCount((int)SpecialObjectType.Line));
		}

		[Fact]
		public void AUniversalSwappedWithAColourClearsThatColour()
		{
			StartLevel(0);
			// The universal sits at (0,0) next to a 1. Two more 1s lie at column 3 row 2 and
			// column 5 row 4, so there are three 1s in all.
			SetBoard("U1", "", "...1", "", ".....1");
			List<PlayingObject> ones = Colour(1);
			Assert.Equal(3, ones.Count);
			Player.Board.Drag(0, 0, 1, 0);
			Run(2);
			Gone(ones);
			Assert.Equal(1, LevelStructure.instance.GetSpecialObjectCount((int)SpecialObjectType.Universal));
		}

		[Fact]
		public void AKeyAtTheBottomIsCollected()
		{
			StartLevel(6);
			Assert.Equal(LevelType.FallObject, LevelStructure.instance.levelType);
			// Moving the 1 at column 2 row 4 down makes 1 1 1 in row 5. The key above column 0 can
			// then drop and is expected to be collected, while the key at column 6 of the top row
			// stays.
			SetBoard("......K", "", "", "", "K.1", "11");
			Player.Board.Drag(2, 4, 2, 5);
			Run(3);
			Assert.Equal(1, LevelStructure.instance.objectCount[0]);
			Assert.Single(Pieces(ObjectType.Key));
			Assert.True(Gm.GetScore() >= 1500);
		}

		[Fact]
		public void ACountBombAtZeroEndsTheLevel()
		{
			StartLevel(10);
			SetBoard("11.", "..1");
			// The bomb is set to 1, and its TextMesh for the count is added by hand, so the single
			// swap below is the move that brings it to zero.
			PlayingObject bomb = At(5, 5);
			bomb.specialObjectType = SpecialObjectType.CountBomb;
			bomb.countText = bomb.gameObject.AddComponent<TextMesh>();
			bomb.SetBombCount(1);
			Player.Board.Drag(2, 1, 2, 0);
			Run(4);
			Assert.True(Gm.isBombBurst);
			Assert.True(Gm.LosePanel.activeSelf);
		}

		// Each level type: its goal missed when the moves or the time run out shows LosePanel with
		// its text; reached, the bonus and WinPanel, with the score saved.
		[Theory]
		[InlineData(0, "scorefail")]
		[InlineData(3, "glassfail")]
		[InlineData(4, "scorefail")]
		[InlineData(5, "objectfail")]
		[InlineData(6, "fallfail")]
		[InlineData(7, "specialfail")]
		public void EachLevelTypeIsWonByItsGoalAndLostWithoutIt(int index, string failKey)
		{
			StartLevel(index);
			// Spends every move or all the time without touching the goal, so each type must show
			// LosePanel with its own fail text.
			RunOut(true);
			Assert.True(Gm.LosePanel.activeSelf);
			Assert.False(Gm.WinPanel.activeSelf);
			Assert.Equal(LanguageManager.GetText(failKey), Gm.LosePanel.GetComponent<LosePanel>().FailedText.text);

			EngineHost.LoadScene("GameScene");
			Run(2.5f);
			LevelStructure level = LevelStructure.instance;
			// Meets every goal by hand: the first star's score, no jellies left, object counts at
			// zero and, on special-object levels, nine of each wanted special.
			Gm.AddScore(level.ScoreStar1);
			Gm.totalNoOfJellies = 0;
			for (int i = 0; i < level.objectCount.Length; i++) level.objectCount[i] = 0;
			foreach (int type in level.levelType == LevelType.SpecialObject ? level.objectType : new int[0])
				for (int i = 0; i < 9; i++) level.AddSpecialObjectCount((SpecialObjectType)type);
			// Only Time and Normal levels spend their moves or time here; the other types are
			// expected to end on the reached goal alone.
			RunOut(level.levelType == LevelType.TimeLevel || level.levelType == LevelType.Normal);
			Assert.True(Gm.BonusPanel.activeSelf);
			Assert.True(Gm.WinPanel.activeSelf);
			Assert.False(Gm.LosePanel.activeSelf);
			// The saved level score must equal the final score, bonus included.
			Assert.Equal(Gm.GetScore(), SaveData.GetLevelScore(index));
		}

		// Spends the moves or the time if asked, then runs until the level ends.
		static void RunOut(bool spend)
		{
			// A time level loses all its time in one AddTime call; other levels lose their moves
			// one ReduceMove at a time.
			if (spend && LevelStructure.instance.levelType == LevelType.TimeLevel) Gm.AddTime(-LevelStructure.instance.LevelTime);
			else if (spend)
				for (int i = 0; i < LevelStructure.instance.LevelMoves; i++) Gm.ReduceMove();
			// Waits at most 3600 frames for either panel, then one more second for it to settle.
			for (int i = 0; i < 3600 && !Gm.WinPanel.activeSelf && !Gm.LosePanel.activeSelf; i++) EngineHost.Step();
			Run(1);
		}
	}
}
