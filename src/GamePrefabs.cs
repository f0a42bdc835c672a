using UnityEngine;

public class GamePrefabs : MonoBehaviour {

	public static GamePrefabs instance;

	public GameObject StarBarPrefab;			// has a child "FillObject"
	public GameObject EmpStar1Prefab;
	public GameObject EmpStar2Prefab;
	public GameObject Star1Prefab;
	public GameObject Star2Prefab;
	public GameObject Star3Prefab;

	public GameObject[] normalIconPrefab;		// by colour - 1
	public GameObject glassIconPrefab;
	public GameObject[] specialIconPrefab;		// by SpecialObjectType
	public GameObject keyIconPrefab;

	public GameObject tempTextMeshPrefab;		// a TextMesh, the count of a count bomb
	public GameObject winStarPrefab;
	public GameObject floatScorePrefab;			// a FloatScore, the points of a burst piece

	void Awake ()
	{
		instance = this;
	}
}
