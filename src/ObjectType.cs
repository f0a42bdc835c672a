/// <summary>
/// The kinds of board piece, kept in PlayingObject.objectType.
/// </summary>
public enum ObjectType {
	Color,
	Key,
	Universal,
	Stone
}
