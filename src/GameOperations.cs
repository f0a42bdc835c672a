/*
 * Runs a turn as a chain of delayed Invoke calls. Touching two orthogonal neighbours calls Swap,
 * which schedules SwapBack or SwapBurst. Burst clears pieces and schedules Fall, and Fall refills
 * the columns and schedules AfterFall. AfterFall then starts a cascade through BurstLines, bursts
 * leftover specials at a level's end, or settles in CheckBoardState. The working flag and
 * GameManager.isBusy stay set across the chain and block touches until CheckBoardState releases
 * them. Matches are found by scanning rows, then columns, for one-colour runs and grouping runs
 * that share pieces. All board reads go through At, which gives null off the board.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Takes the touches on the pieces and runs the board: a swap, its bursts, the falls and refills,
/// the cascades, then CheckBoardState. Each step invokes the next by name after its delay.
/// </summary>
public class GameOperations : MonoBehaviour
{
	public static GameOperations instance;

	public float hintDelay = 5.0f;				// idle time before a possible move is shown
	public float burstDelay = 0.2f;				// time the burst pieces take to go

	/// <summary>
	/// Also scales the score: each burst piece earns 10 * (BrustTimes + 1). Pivot and Crossing
	/// prefer the swapped pieces only while it is 0.
	/// </summary>
	internal int BrustTimes;					// 0 for the swap's own lines, then one more a cascade
	internal PlayingObject hintObject1, hintObject2;

	private PlayingObject touchedObject;
	private PlayingObject swapObject1, swapObject2;
	private bool moveMade;						// a good swap, counted when the board settles
	private bool working;						// bursts and falls under way
	/// <summary>
	/// bonusStarted is set the first time CheckBoardState sees the level's end; bonusDone is set
	/// when AssignNeighbours runs after that.
	/// </summary>
	private bool bonusStarted, bonusDone;
	/// <summary>
	/// CanTouch wants Time.time strictly greater, so a touch in the same frame the board settled is
	/// refused.
	/// </summary>
	private float inputTime;					// touches count from the frame after the board settled

	/// <summary>
	/// A special piece to create at a column and row once a burst has cleared the board.
	/// </summary>
	private class Made
	{
		public ColumnScript column;
		public int row;
		public GameObject prefab;
	}

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		// The first check runs like any settle: it bursts lines the random fill formed, or
		// reshuffles when no move exists.
		Invoke ("CheckBoardState", 0.5f);
	}

	#region Board

	internal PlayingObject At (int column, int row)
	{
		// Any column or row outside the board gives null, which is how LineAt and the burst loops
		// stop at the edges.
		ColumnScript[] columns = ColumnManager.instance.gameColumns;
		if (columns == null || column < 0 || column >= columns.Length || columns [column] == null
			|| row < 0 || row >= columns [column].playingObjectsScriptList.Count)
			return null;
		return (PlayingObject)columns [column].playingObjectsScriptList [row];
	}

	private int Columns ()
	{
		return ColumnManager.instance.gameColumns.Length;
	}

	private int Rows ()
	{
		return LevelStructure.instance.numberOfRows;
	}

	private bool Matchable (PlayingObject item)
	{
		return item != null && item.objectType == ObjectType.Color;
	}

	private bool Same (PlayingObject a, PlayingObject b)
	{
		return Matchable (a) && Matchable (b) && a.colour == b.colour;
	}

	private bool Locked (PlayingObject item)
	{
		// Stones and caged pieces can't be swapped. The piece must already be placed, since its
		// columnScript is read.
		return item.objectType == ObjectType.Stone || item.columnScript.Cell (item.indexInColumn) == 3;
	}

	/// <summary>
	/// True while the piece at (column, row) stands in a line of three or more.
	/// </summary>
	internal bool LineAt (int column, int row)
	{
		PlayingObject item = At (column, row);
		if (!Matchable (item))
			return false;
		int count = 1;
		// Rows and columns are counted apart, so an L of two and two is no line. Trace: R R R B in
		// a row, checked at column 1, gives one to the left and one to the right, a count of 3.
		for (int i = column - 1; Same (item, At (i, row)); i--)
			count++;
		for (int i = column + 1; Same (item, At (i, row)); i++)
			count++;
		if (count >= 3)
			return true;
		count = 1;
		for (int j = row - 1; Same (item, At (column, j)); j--)
			count++;
		for (int j = row + 1; Same (item, At (column, j)); j++)
			count++;
		return count >= 3;
	}

	internal int CountOnBoard (SpecialObjectType type)
	{
		int count = 0;
		foreach (ColumnScript column in ColumnManager.instance.gameColumns)
			if (column != null)
				foreach (PlayingObject item in column.playingObjectsScriptList)
					if (item != null && item.specialObjectType == type)
						count++;
		return count;
	}

	internal void JustAssignNeighbours ()
	{
		for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++)
			ColumnManager.instance.gameColumns [i].AssignNeighbours ();
	}

	internal bool IsMovePossible ()
	{
		PlayingObject a, b;
		return FindMove (out a, out b);
	}

	private bool FindMove (out PlayingObject first, out PlayingObject second)
	{
		// Each cell is paired with its right neighbour (d = 0) and the cell below (d = 1), so
		// every adjacent pair is tried once; pairs past the last column or row fail At and are
		// skipped.
		for (int c = 0; c < Columns (); c++)
			for (int r = 0; r < Rows (); r++)
				for (int d = 0; d < 2; d++) {
					int c2 = c + 1 - d, r2 = r + d;
					first = At (c, r);
					second = At (c2, r2);
					if (first == null || second == null || Locked (first) || Locked (second))
						continue;
					// A universal with anything but a key counts as a move without a line check,
					// as Swap treats it.
					if ((first.objectType == ObjectType.Universal && second.objectType != ObjectType.Key)
						|| (second.objectType == ObjectType.Universal && first.objectType != ObjectType.Key))
						return true;
					ArrayList list1 = ColumnManager.instance.gameColumns [c].playingObjectsScriptList;
					ArrayList list2 = ColumnManager.instance.gameColumns [c2].playingObjectsScriptList;
					// The trial swap writes list slots only, not Place, so indexInColumn and
					// positions stay as they were; both slots are restored before any return.
					list1 [r] = second;
					list2 [r2] = first;
					bool line = LineAt (c, r) || LineAt (c2, r2);
					list1 [r] = first;
					list2 [r2] = second;
					if (line)
						return true;
				}
		first = null;
		second = null;
		return false;
	}

	#endregion

	#region Touches

	private bool CanTouch ()
	{
		GameManager gm = GameManager.instance;
		return !gm.IsGamePause () && !gm.isBusy && !working && !gm.levelEnd && Time.time > inputTime
			&& !gm.WinPanel.activeSelf && !gm.LosePanel.activeSelf;
	}

	internal void TouchDown (PlayingObject item)
	{
		touchedObject = null;
		if (!CanTouch ())
			return;
		// In hammer mode a touch bursts the piece instead of picking it up.
		if (GameManager.instance.isDestoryOne) {
			Hammer (item);
			return;
		}
		touchedObject = item;
		SoundFxManager.instance.objectPickSound.Play ();
	}

	internal void TouchEnter (PlayingObject item)
	{
		if (touchedObject == null || item == touchedObject || !CanTouch ())
			return;
		PlayingObject first = touchedObject;
		touchedObject = null;
		// Orthogonal neighbours are at distance 1; a diagonal gives 2 and is ignored. The touched
		// piece is dropped either way.
		int distance = Mathf.Abs (first.columnScript.columnIndex - item.columnScript.columnIndex)
			+ Mathf.Abs (first.indexInColumn - item.indexInColumn);
		if (distance == 1)
			Swap (first, item);
	}

	internal void TouchUp (PlayingObject item)
	{
		touchedObject = null;
	}

	private void Swap (PlayingObject first, PlayingObject second)
	{
		if (Locked (first) || Locked (second)) {
			SoundFxManager.instance.wrongMoveSound.Play ();
			return;
		}
		StopShowingHint ();
		// Set before the swap delay so no other swap or touch starts while the pieces move.
		GameManager.instance.isBusy = true;
		working = true;
		SwapPlaces (first, second);
		swapObject1 = first;
		swapObject2 = second;

		bool universalSwap = false;
		// The universal takes its partner's colour, or -1 when the partner is not a colour piece;
		// Burst then takes every colour piece. Two universals give -1 each.
		if (first.objectType == ObjectType.Universal && second.objectType != ObjectType.Key) {
			first.targetColour = second.objectType == ObjectType.Color ? second.colour : -1;
			universalSwap = true;
		}
		if (second.objectType == ObjectType.Universal && first.objectType != ObjectType.Key) {
			second.targetColour = first.objectType == ObjectType.Color ? first.colour : -1;
			universalSwap = true;
		}
		if (universalSwap || first.TestIfCanBrust () || second.TestIfCanBrust ()) {
			// moveMade makes AfterFall charge one move once the whole cascade settles.
			moveMade = true;
			BrustTimes = 0;
			Invoke ("SwapBurst", GameManager.instance.swappingTime);
		} else {
			SoundFxManager.instance.wrongMoveSound.Play ();
			Invoke ("SwapBack", GameManager.instance.swappingTime);
		}
	}

	private void SwapPlaces (PlayingObject first, PlayingObject second)
	{
		ColumnScript column1 = first.columnScript, column2 = second.columnScript;
		int row1 = first.indexInColumn, row2 = second.indexInColumn;
		column1.Place (second, row1);
		column2.Place (first, row2);
	}

	private void SwapBack ()
	{
		// Swaps the pieces back and frees input directly, restarting the hint timer without a
		// board check.
		SwapPlaces (swapObject1, swapObject2);
		working = false;
		GameManager.instance.isBusy = false;
		Invoke ("ShowHint", hintDelay);
	}

	private void SwapBurst ()
	{
		List<PlayingObject> seeds = new List<PlayingObject> ();
		List<Made> made = new List<Made> ();
		if (swapObject1.objectType == ObjectType.Universal)
			seeds.Add (swapObject1);
		if (swapObject2.objectType == ObjectType.Universal)
			seeds.Add (swapObject2);
		// When a universal is swapped, only the universals are seeds and FindMatches is skipped;
		// lines the swap also formed are picked up by BurstLines after the fall.
		if (seeds.Count == 0)
			FindMatches (seeds, made);
		Burst (seeds, made);
	}

	private void Hammer (PlayingObject item)
	{
		// A key can't be hammered, and the prop is not spent.
		if (item.objectType == ObjectType.Key)
			return;
		GameManager gm = GameManager.instance;
		gm.isDestoryOne = false;
		iTween.MoveAdd (gm.HintContent, new Vector3 (0.48828125f, 0, 0), 0.2f);
		SaveData.AddPropHammer (-1);
		SoundFxManager.instance.HammerSound.Play ();
		StopShowingHint ();
		gm.isBusy = true;
		working = true;
		// Uses the same chain from BrustTimes 0, but moveMade stays false, so a hammer costs no
		// move.
		BrustTimes = 0;
		List<PlayingObject> seeds = new List<PlayingObject> ();
		seeds.Add (item);
		Burst (seeds, new List<Made> ());
	}

	#endregion

	#region Bursts and falls

	/// <summary>
	/// Every line of three or more goes to matched. A line of five makes a universal, lines that
	/// cross (an L or a T) a bomb, a line of four a line piece along it.
	/// </summary>
	private void FindMatches (List<PlayingObject> matched, List<Made> made)
	{
		List<List<PlayingObject>> runs = new List<List<PlayingObject>> ();
		List<bool> horizontal = new List<bool> ();
		for (int pass = 0; pass < 2; pass++) {
			// Pass 0 walks each row across the columns; pass 1 walks each column down the rows.
			int outer = pass == 0 ? Rows () : Columns ();
			int inner = pass == 0 ? Columns () : Rows ();
			for (int o = 0; o < outer; o++) {
				int i = 0;
				while (i < inner) {
					PlayingObject item = pass == 0 ? At (i, o) : At (o, i);
					// end advances while pieces match the first one, and i jumps to end. Trace: R
					// R R R B makes one run of four and resumes at B.
					int end = i + 1;
					while (end < inner && Same (item, pass == 0 ? At (end, o) : At (o, end)))
						end++;
					if (Matchable (item) && end - i >= 3) {
						List<PlayingObject> run = new List<PlayingObject> ();
						for (int k = i; k < end; k++)
							run.Add (pass == 0 ? At (k, o) : At (o, k));
						runs.Add (run);
						horizontal.Add (pass == 0);
					}
					i = end;
				}
			}
		}

		// Runs that share a piece are merged breadth-first. A T of a horizontal three and a
		// vertical three sharing one piece becomes one group of five pieces.
		bool[] grouped = new bool[runs.Count];
		for (int k = 0; k < runs.Count; k++) {
			if (grouped [k])
				continue;
			List<int> group = new List<int> ();
			group.Add (k);
			grouped [k] = true;
			for (int g = 0; g < group.Count; g++)
				for (int m = 0; m < runs.Count; m++)
					if (!grouped [m] && Shares (runs [group [g]], runs [m])) {
						group.Add (m);
						grouped [m] = true;
					}

			// The longest run wins, and on a tie the earlier-found run is kept.
			int longest = group [0];
			bool hasHorizontal = false, hasVertical = false;
			foreach (int g in group) {
				foreach (PlayingObject item in runs [g])
					if (!matched.Contains (item))
						matched.Add (item);
				if (runs [g].Count > runs [longest].Count)
					longest = g;
				if (horizontal [g])
					hasHorizontal = true;
				else
					hasVertical = true;
			}

			List<PlayingObject> longRun = runs [longest];
			// The prefab arrays are indexed by colour - 1, so colours start at 1.
			int colour = longRun [0].colour;
			Made special = new Made ();
			PlayingObject pivot;
			// Five or more makes a universal before a crossing makes a bomb, and a crossing before
			// four makes a line piece. A group of plain threes makes nothing, but its pieces are
			// already in matched.
			if (longRun.Count >= 5) {
				special.prefab = GameManager.instance.universalPlayingObjectPrefab;
				pivot = Pivot (longRun);
			} else if (hasHorizontal && hasVertical) {
				special.prefab = GameManager.instance.bombPrefabs [colour - 1];
				// Crossing finds a piece here because the group holds both directions and was
				// merged over shared pieces.
				pivot = Crossing (runs, group);
			} else if (longRun.Count == 4) {
				special.prefab = horizontal [longest] ? GameManager.instance.horizontalPrefabs [colour - 1] : GameManager.instance.verticalPrefabs [colour - 1];
				pivot = Pivot (longRun);
			} else
				continue;
			special.column = pivot.columnScript;
			special.row = pivot.indexInColumn;
			made.Add (special);
		}
	}

	private bool Shares (List<PlayingObject> a, List<PlayingObject> b)
	{
		foreach (PlayingObject item in a)
			if (b.Contains (item))
				return true;
		return false;
	}

	private PlayingObject Pivot (List<PlayingObject> run)
	{
		// On the swap's own burst the special lands where a swapped piece now sits; otherwise it
		// goes in the middle, index 2 for a run of four or five.
		if (BrustTimes == 0 && run.Contains (swapObject1))
			return swapObject1;
		if (BrustTimes == 0 && run.Contains (swapObject2))
			return swapObject2;
		return run [run.Count / 2];
	}

	private PlayingObject Crossing (List<List<PlayingObject>> runs, List<int> group)
	{
		PlayingObject found = null;
		foreach (int g in group)
			foreach (int h in group)
				if (g != h)
					foreach (PlayingObject item in runs [g])
						if (runs [h].Contains (item)) {
							if (BrustTimes == 0 && (item == swapObject1 || item == swapObject2))
								return item;
							if (found == null)
								found = item;
						}
		return found;
	}

	/// <summary>
	/// Bursts the seeds and all that their specials reach, breaks the stones beside them, scores,
	/// clears glass and cages, counts the goals, makes the new specials and lets the rest fall.
	/// </summary>
	private void Burst (List<PlayingObject> seeds, List<Made> made)
	{
		List<PlayingObject> burst = new List<PlayingObject> ();
		// Breadth-first spread: a line piece takes its whole row or column, a bomb the 3x3 around
		// it, and a universal every colour piece of its target. Keys are never burst, and the
		// burst list drops repeats.
		Queue<PlayingObject> queue = new Queue<PlayingObject> (seeds);
		while (queue.Count > 0) {
			PlayingObject item = queue.Dequeue ();
			if (item == null || burst.Contains (item) || item.objectType == ObjectType.Key)
				continue;
			burst.Add (item);
			int c = item.columnScript.columnIndex, r = item.indexInColumn;
			if (item.specialObjectType == SpecialObjectType.Line) {
				if (item.isVertical)
					for (int j = 0; j < Rows (); j++)
						queue.Enqueue (At (c, j));
				else
					for (int i = 0; i < Columns (); i++)
						queue.Enqueue (At (i, r));
			} else if (item.specialObjectType == SpecialObjectType.Bomb) {
				for (int i = c - 1; i <= c + 1; i++)
					for (int j = r - 1; j <= r + 1; j++)
						queue.Enqueue (At (i, j));
			} else if (item.specialObjectType == SpecialObjectType.Universal) {
				int colour = item.targetColour;
				// A target of 0, as from a hammer, BurstSpecials or another special's reach,
				// becomes a random colour on the board.
				if (colour == 0)
					colour = RandomColourOnBoard ();
				for (int i = 0; i < Columns (); i++)
					for (int j = 0; j < Rows (); j++) {
						PlayingObject other = At (i, j);
						if (Matchable (other) && (colour == -1 || other.colour == colour))
							queue.Enqueue (other);
					}
			}
		}

		// The count is fixed first, so a stone added here is not checked for its own neighbours;
		// stones break only beside a piece that bursts.
		int count = burst.Count;
		for (int k = 0; k < count; k++) {
			int c = burst [k].columnScript.columnIndex, r = burst [k].indexInColumn;
			PlayingObject[] beside = { At (c - 1, r), At (c + 1, r), At (c, r - 1), At (c, r + 1) };
			foreach (PlayingObject stone in beside)
				if (stone != null && stone.objectType == ObjectType.Stone && !burst.Contains (stone))
					burst.Add (stone);
		}

		GameManager gm = GameManager.instance;
		SoundFxManager sound = SoundFxManager.instance;
		// Trace: on the first cascade BrustTimes is 1, so each piece gives 20 and six pieces give
		// 120.
		int points = 10 * (BrustTimes + 1);
		foreach (PlayingObject item in burst) {
			gm.AddScore (points);
			Instantiate (GamePrefabs.instance.floatScorePrefab, item.transform.position + new Vector3 (0, 0, -0.2f), Quaternion.identity);
			// HitCell removes one glass layer or the cage and reports which, choosing the sound
			// flag set.
			int cell = item.columnScript.HitCell (item.indexInColumn);
			if (cell == 3)
				sound.isPlayDCage = true;
			else if (cell != 0)
				sound.isPlayDBubble = true;
			if (item.objectType == ObjectType.Color)
				gm.ReduceObject (item.name);
			if (item.specialObjectType != SpecialObjectType.None)
				LevelStructure.instance.AddSpecialObjectCount (item.specialObjectType);
			if (item.specialObjectType == SpecialObjectType.Line)
				sound.isPlayDLine = true;
			else if (item.specialObjectType == SpecialObjectType.Bomb)
				sound.isPlayDBomb = true;
			else if (item.specialObjectType == SpecialObjectType.Universal)
				sound.isPlayDUniversal = true;
			else if (item.specialObjectType == SpecialObjectType.Stone)
				sound.isPlayDStone = true;
			else if (item.specialObjectType == SpecialObjectType.Time)
				gm.AddTime (5);
			// The slot is emptied before Dest so FallAndFill sees the gap.
			item.columnScript.playingObjectsScriptList [item.indexInColumn] = null;
			item.Dest ();
		}

		foreach (Made special in made) {
			// Specials go into slots their matched pieces just left, and ChangeItem names each
			// after its prefab.
			special.column.ChangeItem (special.row, special.prefab, special.prefab.name);
			SpecialObjectType type = special.prefab.GetComponent<PlayingObject> ().specialObjectType;
			if (type == SpecialObjectType.Line)
				sound.isPlayCLine = true;
			else if (type == SpecialObjectType.Bomb)
				sound.isPlayCBomb = true;
			else
				sound.isPlayCUniversal = true;
		}

		sound.PlayDestroySound (BrustTimes);
		// Cascades 2, 3, and 4 or more each add their own extra sound.
		if (BrustTimes == 2)
			sound.NBSound1.Play ();
		else if (BrustTimes == 3)
			sound.NBSound2.Play ();
		else if (BrustTimes >= 4)
			sound.NBSound3.Play ();
		Invoke ("Fall", burstDelay);
	}

	private int RandomColourOnBoard ()
	{
		List<int> colours = new List<int> ();
		for (int i = 0; i < Columns (); i++)
			for (int j = 0; j < Rows (); j++)
				if (Matchable (At (i, j)))
					colours.Add (At (i, j).colour);
		if (colours.Count == 0)
			return -1;
		return colours [Random.Range (0, colours.Count)];
	}

	private void Fall ()
	{
		// Stops a second AfterFall from being queued when Fall runs again before the first has
		// fired.
		CancelInvoke ("AfterFall");
		for (int i = 0; i < Columns (); i++)
			ColumnManager.instance.gameColumns [i].FallAndFill ();
		SoundFxManager.instance.PlayFallingSound ();
		SoundFxManager.instance.columnFallSound.Play ();
		Invoke ("AfterFall", GameManager.instance.objectFallingDuration);
	}

	private void AfterFall ()
	{
		GameManager gm = GameManager.instance;
		bool keyTaken = false;
		// A key in a column's lowest cell leaves the board. Returning stops this settle, since
		// ReduceKey starts a new fall.
		for (int i = 0; i < Columns (); i++) {
			ColumnScript column = ColumnManager.instance.gameColumns [i];
			int bottom = column.BottomRow ();
			PlayingObject item = At (i, bottom);
			if (item != null && item.objectType == ObjectType.Key) {
				column.playingObjectsScriptList [bottom] = null;
				item.Dest ();
				gm.ReduceKey ();		// invokes AssignNeighbours, which lets the board fall again
				gm.keyCreated--;
				keyTaken = true;
			}
		}
		if (keyTaken)
			return;

		// Back references are refreshed before the board is scanned again.
		JustAssignNeighbours ();
		if (BurstLines ())
			return;
		// At a level's end with beginSpecial set, leftover specials burst one round per fall until
		// none remain.
		if (gm.levelEnd && gm.beginSpecial && BurstSpecials ())
			return;

		working = false;
		SoundFxManager.instance.StopFallingSound ();
		// Counted once per swap however many cascades followed.
		if (moveMade) {
			moveMade = false;
			gm.ReduceMove ();
		}
		CheckBoardState ();
	}

	/// <summary>
	/// The lines that stand on the board burst, as a cascade; false when there are none.
	/// </summary>
	private bool BurstLines ()
	{
		List<PlayingObject> seeds = new List<PlayingObject> ();
		List<Made> made = new List<Made> ();
		FindMatches (seeds, made);
		if (seeds.Count == 0)
			return false;
		working = true;
		GameManager.instance.isBusy = true;
		BrustTimes++;
		Burst (seeds, made);
		return true;
	}

	/// <summary>
	/// At the level's end the line, bomb and universal pieces left on the board burst.
	/// </summary>
	private bool BurstSpecials ()
	{
		List<PlayingObject> seeds = new List<PlayingObject> ();
		for (int i = 0; i < Columns (); i++)
			for (int j = 0; j < Rows (); j++) {
				PlayingObject item = At (i, j);
				if (item != null && (item.specialObjectType == SpecialObjectType.Line
					|| item.specialObjectType == SpecialObjectType.Bomb || item.specialObjectType == SpecialObjectType.Universal))
					seeds.Add (item);
			}
		if (seeds.Count == 0)
			return false;
		working = true;
		GameManager.instance.isBusy = true;
		BrustTimes++;
		Burst (seeds, new List<Made> ());
		return true;
	}

	/// <summary>
	/// Lets the board fall and settle again: after a key is taken, and after the bonus moves.
	/// </summary>
	void AssignNeighbours ()
	{
		GameManager gm = GameManager.instance;
		// Marks the fall that ends the bonus moves, which lets CheckBoardState move on to the
		// specials.
		if (gm.levelEnd && bonusStarted)
			bonusDone = true;
		StopShowingHint ();
		gm.isBusy = true;
		working = true;
		JustAssignNeighbours ();
		Fall ();
	}

	#endregion

	#region Board state

	/// <summary>
	/// Once the board settles: the level's end, the lines a reshuffle left standing, a reshuffle when
	/// no move is left, or input again with a hint after a while.
	/// </summary>
	void CheckBoardState ()
	{
		GameManager gm = GameManager.instance;
		// Returns while a chain is running or a bomb burst is under way, so this check can't
		// overlap a burst.
		if (working || gm.isBombBurst)
			return;
		if (gm.levelEnd) {
			StopShowingHint ();
			gm.isBusy = true;
			// The first time, the level is completed and ended. After the bonus fall, it polls
			// every 0.3 s until beginSpecial is set, then bursts the specials and ends the level
			// when none are left. In between it does nothing.
			if (!bonusStarted) {
				bonusStarted = true;
				gm.LevelComplete ();
				gm.LevelEnd ();
			} else if (bonusDone) {
				if (!gm.beginSpecial)
					Invoke ("CheckBoardState", 0.3f);
				else if (!BurstSpecials ())
					gm.LevelEnd ();
			}
			return;
		}
		// Lines still standing, such as those a reshuffle formed, burst as a cascade.
		if (BurstLines ())
			return;
		if (!IsMovePossible ()) {
			// Input stays blocked while the warning shows and ColumnManager rearranges the board.
			gm.isBusy = true;
			gm.WarnningPanel.SetActive (true);
			ColumnManager.instance.ReArrange ();
			return;
		}
		gm.isBusy = false;
		inputTime = Time.time;
		CancelInvoke ("ShowHint");
		Invoke ("ShowHint", hintDelay);
	}

	void ShowHint ()
	{
		PlayingObject first, second;
		// No hint is shown while a chain runs; the pair found is enlarged to 1.2.
		if (!working && FindMove (out first, out second)) {
			hintObject1 = first;
			hintObject2 = second;
			first.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
			second.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
		}
	}

	internal void StopShowingHint ()
	{
		// Resets both pieces to scale 1, whatever scale they had.
		CancelInvoke ("ShowHint");
		if (hintObject1 != null)
			hintObject1.transform.localScale = new Vector3 (1, 1, 1);
		if (hintObject2 != null)
			hintObject2.transform.localScale = new Vector3 (1, 1, 1);
		hintObject1 = null;
		hintObject2 = null;
	}

	#endregion
}
