// LevelStructure counts these in an array of 9, and GamePrefabs.specialIconPrefab is indexed by them.
public enum SpecialObjectType {
	None,
	Line,
	Bomb,
	Universal,
	Stone,
	CountBomb,
	Time
}
