/*
 * Each page dot lights up when its page is the one shown and keeps the level groups of its own and
 * neighbouring pages active, with pages 768 units apart along the list's x.
 */
using UnityEngine;

public class MapDot : MonoBehaviour {
	
	public int dotNum;
	public GameObject highLight;
	public GameObject MapList;
	public GameObject MapLevelGroup;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		int currentMap = GetCurrentMap();
		if(dotNum == currentMap){
			highLight.SetActive(true);
		}else{
			highLight.SetActive(false);
		}
		if((dotNum >= currentMap-1) && (dotNum <= currentMap+1)){
			MapLevelGroup.SetActive(true);
		}else{
			MapLevelGroup.SetActive(false);
		}
	}
	
	void GoThisMap(){
		float MoveMap = - ((768 * (dotNum - 1)) + MapList.transform.localPosition.x);
		MapList.GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(MoveMap,0,0));
	}
	
	int GetCurrentMap(){
		float MapPosition = -MapList.transform.localPosition.x;
		// The cast comes before the integer division, so the page number truncates; a list at x =
		// -1600 gives 1600 / 768 = 2, so page 3.
		int currentMap = (int)MapPosition / 768 + 1;
		return currentMap;
	}
}
