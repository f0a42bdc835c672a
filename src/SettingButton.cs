/*
 * Shows and toggles one on/off setting (music, sound or push), chosen by buttonType. Start reads
 * the saved 1/0 flag from SaveData, and SwitchState flips isOn, redraws the button and passes the
 * new value to SaveData, which saves it.
 */
using UnityEngine;

public class SettingButton : MonoBehaviour {

	public ButtonType buttonType;
	
	public bool isOn;
	
	void Start(){
		if(buttonType == ButtonType.Music){
			isOn = (SaveData.OpenMusic == 1);
		}else if(buttonType == ButtonType.Sound){
			isOn = (SaveData.OpenSound == 1);
		}else if(buttonType == ButtonType.Push){
			isOn = (SaveData.OpenPush == 1);
		}
		
		UpdateButton();
	}
	
	void SwitchState(){
		isOn = !isOn;
		UpdateButton();
		if(buttonType == ButtonType.Music){
			SaveData.SettingMusic(isOn);
		}else if(buttonType == ButtonType.Sound){
			SaveData.SettingSound(isOn);
		}else if(buttonType == ButtonType.Push){
			SaveData.SettingPush(isOn);
		}
	}
	
	/// <summary>
	/// Keeps exactly one of the StateOn and StateOff children active.
	/// </summary>
	void UpdateButton(){
		if(isOn){
			transform.FindChild("StateOn").gameObject.SetActive(true);
			transform.FindChild("StateOff").gameObject.SetActive(false);
		}else{
			transform.FindChild("StateOn").gameObject.SetActive(false);
			transform.FindChild("StateOff").gameObject.SetActive(true);
		}
	}
}
