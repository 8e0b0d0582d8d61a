/*
 * Shows a tip window while world time is paused. Closing it resumes time and destroys this
 * component's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemTip : MonoBehaviour {

	public Transform UI_systemTip;
	
	public void OpenWindow(string tips) {
		GameLogic.WorldTimePause();
		
		UI_systemTip.FindChild("txt_tip").gameObject.GetComponent<Text>().text = tips;
		UI_systemTip.gameObject.SetActive(true);
	}
	
	public void OpenWindow2(string tips) {
		GameLogic.WorldTimePause();
		
		UI_systemTip.FindChild("txt_tip").gameObject.GetComponent<Text>().text = tips;
		// This tint is never reset in code. CloseWindow destroys this object, which ends the tint.
		UI_systemTip.FindChild("img_back").gameObject.GetComponent<Image>().color = new Color(201f/255f,146f/255f,146f/255f);
		UI_systemTip.gameObject.SetActive(true);
	}
	
	public void CloseWindow() {
		GameLogic.WorldTimeContinue();
		Destroy(this.gameObject);
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
