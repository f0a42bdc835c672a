/*
 * Builds the board's columns once level data is ready, then runs whole-board operations. These
 * operations clear pieces that would start already matched, turn a random piece into a universal
 * or line-power piece, and shuffle the board. Every operation works on the columns'
 * playingObjectsScriptList entries. A shuffle repeatedly calls FillPlayingObject, which empties
 * every column, keeps key pieces at their cells and deals the other pieces back at random; each
 * call increments the pass counter that ReArrange uses to decide when to stop.
 */
using UnityEngine;
using System.Collections;

public class ColumnManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; other scripts reach this manager through it.
	/// </summary>
	public static ColumnManager instance;

	internal ColumnScript[] gameColumns;
	internal int numberOfColumns;

	/// <summary>
	/// Pool of non-key pieces lifted off the board during one shuffle pass and drawn from at random
	/// when refilling.
	/// </summary>
	internal ArrayList oldPlayingObjectsList;

	/// <summary>
	/// changeCount counts tries in the change methods; reArrangeCount counts shuffle passes and is
	/// increased in FillPlayingObject.
	/// </summary>
	private int reInitCount, changeCount, reArrangeCount;

	/// <summary>
	/// Key pieces found in one shuffle pass, with their column and row; slots at keyCount and
	/// beyond stay null or -1.
	/// </summary>
	PlayingObject[] KeyObject;
	int[] keyCol;
	int[] keyRow;
	int keyCount;
	private int maxKey = 10;

	void Awake ()
	{
		instance = this;
		oldPlayingObjectsList = new ArrayList ();


	}

	void Start ()
	{
		// Invoke with zero delay runs Init later instead of inside Start.
		Invoke ("Init", 0);
	}

	void Init ()
	{
		// Moves the board down 0.07 per row below 8, e.g. 6 rows shifts it down 0.14.
		transform.Translate (0, -(8 - LevelStructure.instance.numberOfRows) * 0.07f, 0);
		numberOfColumns = LevelStructure.instance.numberOfColumns;
		gameColumns = new ColumnScript[numberOfColumns];

		for (int i = 0; i < gameColumns.Length; i++) {
			GameObject tempObject = new GameObject ();
			gameColumns [i] = tempObject.AddComponent<ColumnScript> ();
			tempObject.transform.parent = transform;
			tempObject.name = "Column " + i.ToString ();
		}

		// x of column 0; columns then step left by the gap so the row is centred. With 5 columns
		// and gap 1, integer 5/2 gives 2, so the x values are 2, 1, 0, -1 and -2; with 4 columns,
		// 2-0.5 gives 1.5, so they are 1.5, 0.5, -0.5 and -1.5.
		float tempPos = 2.5f;
		if (numberOfColumns % 2 == 1)
			tempPos = numberOfColumns / 2 * GameManager.instance.gapBetweenObjects;
		else
			tempPos = numberOfColumns / 2 * GameManager.instance.gapBetweenObjects - GameManager.instance.gapBetweenObjects * 0.5f;
		for (int i = 0; i < gameColumns.Length; i++)
		if (i < numberOfColumns) {
				gameColumns [i].columnIndex = i;
				gameColumns [i].Init ();
				gameColumns [i].transform.localPosition = new Vector3 (tempPos - i * GameManager.instance.gapBetweenObjects, 0, 0);
			} else
				Destroy (gameColumns [i].gameObject);

		ColumnScript[] tempArray = gameColumns;
		gameColumns = new ColumnScript[numberOfColumns];

		for (int i = 0; i < numberOfColumns; i++)
			gameColumns [i] = tempArray [i];

		// After the board is built, replaces pieces that would start in a ready match.
		reInitOne ();	
	}

	/// <summary>
	/// Finds the first piece whose CheckIfNeedChange is true, destroys it, clears its slot, lets
	/// the column refill it through ChangeOne, then restarts the whole scan recursively; it returns
	/// once a full pass changes nothing.
	/// </summary>
	void reInitOne ()
	{
		for (int i=0; i<gameColumns.Length; i++)
			for (int j=0; j<gameColumns[i].playingObjectsScriptList.Count; j++)
				if (gameColumns [i].playingObjectsScriptList [j] != null) {
					gameColumns [i].AssignNeighbours ();
					if (((PlayingObject)gameColumns [i].playingObjectsScriptList [j]).CheckIfNeedChange ()) {
						reInitCount++;
						((PlayingObject)gameColumns [i].playingObjectsScriptList [j]).Dest ();
						gameColumns [i].playingObjectsScriptList [j] = null;
						gameColumns [i].ChangeOne (j);
						reInitOne ();
						return;
					}
				}
	}

	/// <summary>
	/// Tries random cells until one holds a Color piece whose cell availability is not 3, or whose
	/// column has no availability array, and swaps it for the universal prefab; the board is
	/// rechecked 0.3 s later.
	/// </summary>
	public void ChangeOneUniversal ()
	{
		changeCount = 0;
		GameOperations.instance.StopShowingHint ();
		while (true) {
			changeCount ++;
			int tempCol = Random.Range (0, gameColumns.Length);
			int tempRow = Random.Range (0, gameColumns [tempCol].playingObjectsScriptList.Count);
			// Casting an empty slot yields null; the null test below guards its use.
			PlayingObject tempPlayingObject = (PlayingObject)gameColumns [tempCol].playingObjectsScriptList [tempRow];
			if (gameColumns [tempCol].playingObjectsScriptList [tempRow] != null && tempPlayingObject.objectType == ObjectType.Color) { 
				if (gameColumns [tempCol].cellAvailability == null || gameColumns [tempCol].cellAvailability [tempPlayingObject.indexInColumn] != 3)	 {
					Destroy (tempPlayingObject.gameObject);
					gameColumns [tempCol].ChangeItem (tempRow, GameManager.instance.universalPlayingObjectPrefab, "Universal");
					gameColumns [tempCol].AssignNeighbours ();
					GameOperations.instance.Invoke ("CheckBoardState", 0.3f);
					break;
				}
			}

			// After 100 tries, any piece other than Key or Universal is accepted, whatever its
			// availability.
			if (changeCount > 100 && gameColumns [tempCol].playingObjectsScriptList [tempRow] != null && tempPlayingObject.objectType != ObjectType.Key 	&& tempPlayingObject.objectType != ObjectType.Universal) { 
				Destroy (tempPlayingObject.gameObject);
				gameColumns [tempCol].ChangeItem (tempRow, GameManager.instance.universalPlayingObjectPrefab, "Universal");
				gameColumns [tempCol].AssignNeighbours ();
				GameOperations.instance.Invoke ("CheckBoardState", 0.3f);
				break;
			}
		}
	}
	/// <summary>
	/// Swaps a random Color piece for its horizontal or vertical power prefab at even odds and
	/// keeps the piece's name; after 100 tries, any non-Key piece qualifies.
	/// </summary>
	public void ChangeOneToLine ()
	{
		changeCount = 0;
		GameOperations.instance.StopShowingHint ();
		while (true) {
			changeCount ++;
			int tempCol = Random.Range (0, gameColumns.Length);
			int tempRow = Random.Range (0, gameColumns [tempCol].playingObjectsScriptList.Count);
			PlayingObject tempPlayingObject = (PlayingObject)gameColumns [tempCol].playingObjectsScriptList [tempRow];


			if (gameColumns [tempCol].playingObjectsScriptList [tempRow] != null && tempPlayingObject.objectType == ObjectType.Color) {
				Destroy (tempPlayingObject.gameObject);
				GameObject tempPrefab;
				if (Random.value < 0.5f) 
					tempPrefab = tempPlayingObject.horizontalPowerPrefab;
				else
					tempPrefab = tempPlayingObject.verticalPowerPrefab;
				gameColumns [tempCol].ChangeItem (tempRow, tempPrefab, tempPlayingObject.name);
				break;
			}

			if (changeCount > 100 && gameColumns [tempCol].playingObjectsScriptList [tempRow] != null && tempPlayingObject.objectType != ObjectType.Key) { 
				Destroy (tempPlayingObject.gameObject);
				GameObject tempPrefab;
				if (Random.value < 0.5f) 
					tempPrefab = tempPlayingObject.horizontalPowerPrefab;
				else
					tempPrefab = tempPlayingObject.verticalPowerPrefab;
				gameColumns [tempCol].ChangeItem (tempRow, tempPrefab, tempPlayingObject.name);
				break;
			}
		}
	}

	/// <summary>
	/// Reshuffles until a pass has no ready match and a move is possible. After more than 30
	/// passes, a possible move alone is enough; after more than 50, it hands over to NoMoreArrange.
	/// </summary>
	public void ReArrange ()
	{
		SoundFxManager.instance.ReArrangeSound.Play ();
		reArrangeCount = 0;
		GameOperations.instance.StopShowingHint ();
		while (true) {
			FillPlayingObject ();
			GameOperations.instance.JustAssignNeighbours ();
			// Set true by the first piece that can burst, which ends both loops.
			bool tempBrust = false;
			for (int i=0; i<gameColumns.Length; i++) {
				for (int j=0; j<gameColumns[i].playingObjectsScriptList.Count; j++)
					if (gameColumns [i].playingObjectsScriptList [j] != null) {
						tempBrust = ((PlayingObject)gameColumns [i].playingObjectsScriptList [j]).TestIfCanBrust ();
						if (tempBrust)
							break;
					}
				if (tempBrust)
					break;
			}
			if (!tempBrust && GameOperations.instance.IsMovePossible ()) {
				GameOperations.instance.Invoke ("CheckBoardState", 0.3f);
				break;
			} else if (reArrangeCount > 30 && GameOperations.instance.IsMovePossible ()) {
				GameOperations.instance.Invoke ("CheckBoardState", 0.3f);
				break;
			} else if (reArrangeCount > 50) {
				GameManager.instance.NoMoreArrange ();
				break;
			}
		}
	}

	/// <summary>
	/// Cells with itemAvailability 0 get null; each other cell gets its recorded key or a random
	/// pooled piece, which is removed so no piece is placed twice.
	/// </summary>
	private void FillPlayingObject ()
	{
		KeyObject = new PlayingObject[maxKey];
		keyCol = new int[maxKey];
		keyRow = new int[maxKey];
		for (int i =0; i<maxKey; i++) {
			keyCol [i] = -1;
			keyRow [i] = -1;
		}
		keyCount = 0;

		reArrangeCount++;
		// Clears the pool from the previous pass.
		oldPlayingObjectsList.RemoveRange (0, oldPlayingObjectsList.Count);
		for (int i=0; i<gameColumns.Length; i++) {
			for (int j=0; j<gameColumns[i].playingObjectsScriptList.Count; j++)
				if (gameColumns [i].playingObjectsScriptList [j] != null) {
					if (((PlayingObject)gameColumns [i].playingObjectsScriptList [j]).objectType == ObjectType.Key) {
						KeyObject [keyCount] = (PlayingObject)gameColumns [i].playingObjectsScriptList [j];
						keyCol [keyCount] = i;
						keyRow [keyCount] = j;
						keyCount++;
					} else
						oldPlayingObjectsList.Add (gameColumns [i].playingObjectsScriptList [j]);
				}
			// Emptying the list lets the refill below add one entry per row, so list index equals
			// row.
			gameColumns [i].playingObjectsScriptList.RemoveRange (0, gameColumns [i].playingObjectsScriptList.Count);
		}
		for (int i =0; i<gameColumns.Length; i++) {
			for (int j=0; j<LevelStructure.instance.numberOfRows; j++) {
				if (gameColumns [i].itemAvailability [j] == 0) {
					gameColumns [i].playingObjectsScriptList.Add (null);
				} else {
					bool tempIsKey = false;
					int tempKeyCount;
					// Linear search over recorded keys; on a match, tempKeyCount is left at that
					// key's index.
					for (tempKeyCount = 0; tempKeyCount < keyCount; tempKeyCount++) {
						if (keyCol [tempKeyCount] == i && keyRow [tempKeyCount] == j) {
							tempIsKey = true;
							break;
						}
					}
					if (tempIsKey)
						gameColumns [i].FillOldObject (j, KeyObject [tempKeyCount]);
					else {
						int tempRand = Random.Range (0, oldPlayingObjectsList.Count);
						gameColumns [i].FillOldObject (j, (PlayingObject)oldPlayingObjectsList [tempRand]);
						oldPlayingObjectsList.RemoveAt (tempRand);
					}
				}
			}
		}
	}
}
