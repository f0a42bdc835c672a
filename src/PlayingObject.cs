using UnityEngine;

/// <summary>
/// One piece on the board. Its prefab sets the kind; the column keeps its place.
/// </summary>
public class PlayingObject : MonoBehaviour
{
	public ObjectType objectType;
	public SpecialObjectType specialObjectType;
	public int colour;							// 1-based colour, 0 for keys, stones and universals
	public bool isVertical;						// a line piece that clears its column

	public GameObject horizontalPowerPrefab;	// line pieces of this colour
	public GameObject verticalPowerPrefab;

	internal int indexInColumn;
	internal ColumnScript columnScript;
	internal int bombCount;						// moves left on a count bomb
	internal int targetColour;					// colour a swapped universal clears, -1 all
	internal TextMesh countText;

	void OnMouseDown ()
	{
		GameOperations.instance.TouchDown (this);
	}

	void OnMouseEnter ()
	{
		GameOperations.instance.TouchEnter (this);
	}

	void OnMouseUp ()
	{
		GameOperations.instance.TouchUp (this);
	}

	internal bool CheckIfNeedChange ()
	{
		return TestIfCanBrust ();
	}

	internal bool TestIfCanBrust ()
	{
		return GameOperations.instance.LineAt (columnScript.columnIndex, indexInColumn);
	}

	internal void Dest ()
	{
		Destroy (gameObject);
	}

	internal void SetBombCount (int count)
	{
		bombCount = count;
		countText.text = "" + count;
	}
}
