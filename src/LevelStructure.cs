/*
 * Holds one level's settings and the columns that make up its grid. Awake counts the child objects
 * and collects their ColumnStructure components. Start allocates nine counters for special objects
 * that have burst; each counter is indexed by a SpecialObjectType value.
 */
using UnityEngine;

public class LevelStructure : MonoBehaviour {
	
	public static LevelStructure instance;

	public int numberOfRows = 8;
	internal int numberOfColumns;
	public int TutorialIndex;
	internal ColumnStructure[] columnStructures;
	
	public LevelType levelType; //类型
	public int LevelMoves; //移动次数
	public int LevelTime; //时间

	public int[] objectType;//要通过关卡需要的物体类型
	public int[] objectCount;//关卡需要的物体数目


	public int ObjectTypeNum = 6;//游戏物体总数目
	public int StoneRatio;//出现障碍物的概率,千分制
	public int AddTimeRatio;//出现+5秒的概率,千分制
	public int CountBombRatio;//出现计数炸弹的概率,千分制
	public int MaxBombCount;//最大炸弹数
	public int RandomChangeRatio;//随机打乱的概率

	public int ScoreStar1;//3星
	public int ScoreStar2;//2星
	public int ScoreStar3;//1星
	
	internal int[] BurstSpecialObjectCount; //记录爆出的各种特殊物体数目
	
	void Awake()
	{
		instance = this;
		// Each direct child counts as one column.
		numberOfColumns = transform.GetChildCount();
		columnStructures = transform.GetComponentsInChildren<ColumnStructure>();
	}
	
	// Use this for initialization
	void Start () 
	{
	    // Counters exist only after Start, so calls made earlier fail. Type values must be below
	    // 9.
	    BurstSpecialObjectCount = new int[9];
	}
	
	
	public void AddSpecialObjectCount(SpecialObjectType type)
	{
		BurstSpecialObjectCount[(int)type]++;
	}
	
	public int GetSpecialObjectCount(int type)
	{
		return BurstSpecialObjectCount[type];
	}
}
