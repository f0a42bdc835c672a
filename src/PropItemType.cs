/// <summary>
/// Its values don't match PropType's: Universal is 4 here but 1 there.
/// </summary>
public enum PropItemType {
	MaxLife,
	SuperAngle,
	FullLife,
	DestoryOne,
	Universal,
	Rearrange,
	AddMove,
	AddTime
}
