/// <summary>
/// Map from PropItemType by name, not by cast: DestoryOne is 3 there, 0 here.
/// </summary>
public enum PropType {
	DestoryOne,
	Universal,
	Rearrange,
	AddMove
}
