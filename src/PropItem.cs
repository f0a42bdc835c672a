/*
 * Shows one saved prop value for each item, chosen by itemType: counts go into NumLabel, and the
 * two owned flags switch MaxLifeImage on or off.
 */
using UnityEngine;

public class PropItem : MonoBehaviour {

	public PropItemType itemType;
	public UILabel NumLabel;
    public GameObject MaxLifeImage;

	// Use this for initialization
	void Start () {
        // Fills the display before the first frame is drawn.
        Update();
	}
	
	// Update is called once per frame
	void Update () {
		// Polled every frame, so props bought or spent elsewhere show up without any notification.
		switch(itemType)
		{
		case PropItemType.FullLife: NumLabel.text = "" + SaveData.PropFullLife;
			break;
		case PropItemType.DestoryOne: NumLabel.text = "" + SaveData.PropHammer;
			break;
		case PropItemType.Universal: NumLabel.text = "" + SaveData.PropUniversal;
			break;
		case PropItemType.Rearrange: NumLabel.text = "" + SaveData.PropRearrange;
			break;
		case PropItemType.AddMove: NumLabel.text = "" + SaveData.PropAddMove;
			break;
		case PropItemType.AddTime: NumLabel.text = "" + SaveData.PropAddTime;
			break;
        // MaxLife and SuperAngle reuse MaxLifeImage as an owned marker and leave NumLabel
        // unchanged; MaxLife counts as owned only when maxLive is 8.
        case PropItemType.MaxLife:
            if (SaveData.maxLive == 8)
            {
                MaxLifeImage.SetActive(true);
            }
            else
            {
                MaxLifeImage.SetActive(false);
            }
            break;
        case PropItemType.SuperAngle:
            if(SaveData.SuperAngle == 1)
            {
                MaxLifeImage.SetActive(true);
            }
            else
            {
                MaxLifeImage.SetActive(false);
            }
            break;
		}
	}
}
