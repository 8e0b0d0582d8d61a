/*
 * Shows the two development results while world time is paused. Optional record badges show beside
 * them. Closing the window resumes time and opens chooseArt next.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowDevResult : MonoBehaviour {
    
	public Transform UI_showDevResult;
	
	public ChooseArt chooseArt;
	
// Use this for initialization
	void Start () 
	{
	
	}
	
// Update is called once per frame
	void Update () 
	{
        
	}
	
	/// <summary>
	/// 开启开发结果界面.
	/// </summary>
	/// <param name="quwei">Quwei.</param>
	/// <param name="chuangyi">Chuangyi.</param>
	public void OpenWindow(string quwei, string chuangyi,int record1,int record2) {
		GameLogic.WorldTimePause();
		UI_showDevResult.FindChild("quwei").FindChild("Text").gameObject.GetComponent<Text>().text = quwei;
		UI_showDevResult.FindChild("chuangyi").FindChild("Text").gameObject.GetComponent<Text>().text = chuangyi;
		// Only a value of exactly 1 shows a record badge.
		if (record1 == 1) {
			UI_showDevResult.FindChild("quwei").FindChild("Record").gameObject.SetActive(true);
		}
		if (record2 == 1) {
			UI_showDevResult.FindChild("chuangyi").FindChild("Record").gameObject.SetActive(true);
		}

		UI_showDevResult.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 关闭开发结果界面.
	/// </summary>
	public void CloseWindow(){
		GameLogic.WorldTimeContinue();
		// Badges are hidden on close so that they don't carry over to the next result.
		UI_showDevResult.FindChild("quwei").FindChild("Record").gameObject.SetActive(false);
		UI_showDevResult.FindChild("chuangyi").FindChild("Record").gameObject.SetActive(false);
		UI_showDevResult.gameObject.SetActive(false);
		chooseArt.OpenWindow();
	}
}
