/*
 * Holds one board column: a piece slot per row, the item and cell layouts from LevelStructure, and
 * the cell objects. Init fills rows top to bottom. It adds glass layers to GameManager's jelly
 * total, then places stones, the starting keys of falling-object levels, or random pieces.
 * GameOperations reads and rewrites playingObjectsScriptList directly. It calls HitCell as pieces
 * burst and FallAndFill to drop pieces and refill through NewItem. Place keeps a piece's slot,
 * columnScript, indexInColumn and position together; AssignNeighbours restores the back references
 * after direct list edits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One column of the board. Row 0 is the top. itemAvailability: 0 no cell, 1 a piece, 2 a stone.
/// cellAvailability: 0 plain, 1 glass, 2 double glass, 3 cage (its piece can't be swapped, so
/// ColumnManager.ChangeOneUniversal puts no universal there).
/// </summary>
public class ColumnScript : MonoBehaviour
{
	internal int columnIndex;
	/// <summary>
	/// One slot per row, with row 0 at the top, holding null where there is no piece.
	/// </summary>
	internal ArrayList playingObjectsScriptList = new ArrayList ();
	internal int[] itemAvailability;
	internal int[] cellAvailability;
	internal GameObject[] cells;

	private int numberOfRows;
	/// <summary>
	/// The count a new count bomb starts at; each ReduceObjectBombCount takes one off.
	/// </summary>
	private const int BombStartCount = 10;

	internal void Init ()
	{
		LevelStructure level = LevelStructure.instance;
		ColumnStructure structure = level.columnStructures [columnIndex];
		numberOfRows = level.numberOfRows;
		itemAvailability = structure.itemAvailability;
		cellAvailability = structure.cellAvailability;
		// An empty array is treated like a missing layout, so Cell returns 0 for every row instead
		// of indexing past the end.
		if (cellAvailability != null && cellAvailability.Length == 0)
			cellAvailability = null;
		cells = new GameObject[numberOfRows];

		// The slots must exist before Place writes by index; on an empty ArrayList that write
		// would throw.
		for (int j = 0; j < numberOfRows; j++)
			playingObjectsScriptList.Add (null);
		for (int j = 0; j < numberOfRows; j++) {
			if (itemAvailability [j] == 0)
				continue;
			MakeCell (j);
			// Glass counts by layers, so 1 adds one and 2 adds two, while a cage adds nothing.
			// HitCell takes one away for each glass layer it removes.
			if (Cell (j) == 1)
				GameManager.instance.totalNoOfJellies += 1;
			else if (Cell (j) == 2)
				GameManager.instance.totalNoOfJellies += 2;

			if (itemAvailability [j] == 2)
				Make (GameManager.instance.stonePlayingObjectPrefab, j);
			else if (j == TopRow () && level.levelType == LevelType.FallObject && columnIndex % 3 == 1
				&& GameManager.instance.keyCreated < Mathf.Min (2, level.objectCount [0])) {
				Make (GameManager.instance.keyPlayingObjectPrefab, j);
				GameManager.instance.keyCreated++;
			} else
				NewItem (j);
		}
	}

	internal int Cell (int j)
	{
		if (cellAvailability == null)
			return 0;
		return cellAvailability [j];
	}

	private void MakeCell (int j)
	{
		if (cells [j] != null)
			Destroy (cells [j]);
		// cellPrefab is indexed by the cell value, so values 0 to 3 each need a prefab. A z of 0.1
		// puts the cell behind the pieces, which sit at z 0.
		cells [j] = (GameObject)Instantiate (GameManager.instance.cellPrefab [Cell (j)], Vector3.zero, Quaternion.identity);
		cells [j].transform.parent = transform;
		cells [j].transform.localPosition = new Vector3 (0, -j * GameManager.instance.gapBetweenObjects, 0.1f);
	}

	/// <summary>
	/// A burst on cell j takes one layer of its glass or its cage away; returns what it took.
	/// </summary>
	internal int HitCell (int j)
	{
		// Trace: double glass 2 becomes 1 and returns 2; glass 1 becomes 0; cage 3 becomes 0 and
		// returns 3 with no jelly change.
		int cell = Cell (j);
		if (cell == 0)
			return 0;
		cellAvailability [j] = cell == 2 ? 1 : 0;
		if (cell != 3)
			GameManager.instance.totalNoOfJellies--;
		MakeCell (j);
		return cell;
	}

	/// <summary>
	/// Returns -1 for a column with no cells; AfterFall passes BottomRow straight to At, which
	/// gives null for -1.
	/// </summary>
	internal int TopRow ()
	{
		for (int j = 0; j < numberOfRows; j++)
			if (itemAvailability [j] != 0)
				return j;
		return -1;
	}

	internal int BottomRow ()
	{
		for (int j = numberOfRows - 1; j >= 0; j--)
			if (itemAvailability [j] != 0)
				return j;
		return -1;
	}

	private PlayingObject Make (GameObject prefab, int j)
	{
		// Renaming to the prefab's name drops Unity's "(Clone)" suffix; Burst passes item.name to
		// GameManager.ReduceObject.
		GameObject tempObject = (GameObject)Instantiate (prefab, Vector3.zero, Quaternion.identity);
		tempObject.name = prefab.name;
		PlayingObject tempScript = tempObject.GetComponent<PlayingObject> ();
		Place (tempScript, j);
		return tempScript;
	}

	internal void Place (PlayingObject item, int j)
	{
		// The piece's old slot is not cleared; SwapPlaces writes both slots, and FallAndFill
		// clears the slots left over.
		playingObjectsScriptList [j] = item;
		item.columnScript = this;
		item.indexInColumn = j;
		item.transform.parent = transform;
		item.transform.localPosition = new Vector3 (0, -j * GameManager.instance.gapBetweenObjects, 0);
	}

	internal void AssignNeighbours ()
	{
		for (int j = 0; j < playingObjectsScriptList.Count; j++)
			if (playingObjectsScriptList [j] != null) {
				PlayingObject item = (PlayingObject)playingObjectsScriptList [j];
				item.columnScript = this;
				item.indexInColumn = j;
			}
	}

	internal void ChangeOne (int j)
	{
		// Random.Range with ints excludes the maximum, so the prefab index runs 0 to ObjectTypeNum
		// - 1.
		Make (GameManager.instance.playingObjectPrefabs [Random.Range (0, LevelStructure.instance.ObjectTypeNum)], j);
	}

	internal void ChangeItem (int j, GameObject prefab, string name)
	{
		Make (prefab, j).name = name;
	}

	internal void FillOldObject (int j, PlayingObject item)
	{
		playingObjectsScriptList.Add (null);
		Place (item, j);
	}

	internal void ReduceObjectBombCount ()
	{
		for (int j = 0; j < playingObjectsScriptList.Count; j++) {
			PlayingObject item = (PlayingObject)playingObjectsScriptList [j];
			// Bombs already at 0 are skipped. Each call ticks one off the others; one reaching 0
			// plays the bomb sound and calls CountBombBurst.
			if (item != null && item.specialObjectType == SpecialObjectType.CountBomb && item.bombCount > 0) {
				item.SetBombCount (item.bombCount - 1);
				if (item.bombCount == 0) {
					SoundFxManager.instance.PlayCountBombSound ();
					GameManager.instance.CountBombBurst ();
				} else
					SoundFxManager.instance.tickSound.Play ();
			}
		}
	}

	/// <summary>
	/// Pieces fall over the empty cells below them, and new ones come in from the top.
	/// </summary>
	internal void FallAndFill ()
	{
		// Pieces are collected top to bottom, then placed from the last one upward into cells.
		// Trace: rows 0 to 3, row 2 without a cell, pieces at rows 0 and 3. Row 3 keeps its piece,
		// row 2 is skipped, the row 0 piece lands on row 1, and row 0 is cleared, then refilled
		// below.
		List<PlayingObject> items = new List<PlayingObject> ();
		for (int j = 0; j < numberOfRows; j++)
			if (playingObjectsScriptList [j] != null)
				items.Add ((PlayingObject)playingObjectsScriptList [j]);
		int k = items.Count - 1;
		for (int j = numberOfRows - 1; j >= 0; j--) {
			if (itemAvailability [j] == 0)
				continue;
			if (k >= 0)
				Place (items [k--], j);
			else
				playingObjectsScriptList [j] = null;
		}
		for (int j = numberOfRows - 1; j >= 0; j--)
			if (itemAvailability [j] != 0 && playingObjectsScriptList [j] == null)
				NewItem (j);
	}

	private void NewItem (int j)
	{
		LevelStructure level = LevelStructure.instance;
		GameManager gm = GameManager.instance;
		// Priority: a key owed to a falling-object level goes in the top cell first; then a stone
		// with StoneRatio chances in 1000 (30 gives 3%); otherwise a random colour piece.
		if (level.levelType == LevelType.FallObject && gm.needAddKeyNum > 0 && j == TopRow ()) {
			gm.needAddKeyNum--;
			gm.keyCreated++;
			Make (gm.keyPlayingObjectPrefab, j);
			return;
		}
		if (Random.Range (0, 1000) < level.StoneRatio) {
			Make (gm.stonePlayingObjectPrefab, j);
			return;
		}
		PlayingObject item = Make (gm.playingObjectPrefabs [Random.Range (0, level.ObjectTypeNum)], j);
		// The new piece is placed but not yet marked, so the cap compares only existing count
		// bombs with MaxBombCount.
		if (Random.Range (0, 1000) < level.CountBombRatio && GameOperations.instance.CountOnBoard (SpecialObjectType.CountBomb) < level.MaxBombCount) {
			item.specialObjectType = SpecialObjectType.CountBomb;
			GameObject tempText = (GameObject)Instantiate (GamePrefabs.instance.tempTextMeshPrefab, Vector3.zero, Quaternion.identity);
			tempText.transform.parent = item.transform;
			tempText.transform.localPosition = new Vector3 (0, 0, -0.1f);
			item.countText = tempText.GetComponent<TextMesh> ();
			item.SetBombCount (BombStartCount);
		} else if (level.levelType == LevelType.TimeLevel && Random.Range (0, 1000) < level.AddTimeRatio)
			item.specialObjectType = SpecialObjectType.Time;
	}
}
