/// <summary>
/// ScoreLevel and NormalMove are aliases of Normal; all three equal 0.
/// </summary>
public enum LevelType {
	Normal,
	TimeLevel,
	ClearGlass,
	ClearObject,
	FallObject,
	SpecialObject,
	ScoreLevel = Normal,
	NormalMove = Normal
}
