using UnityEngine;
using UnityEngine.UI;

public class ShowDesignResult : MonoBehaviour {
    
	public Transform UI_showDesignResult;

// Use this for initialization
	void Start () 
	{
	
	}
	
// Update is called once per frame
	void Update () 
	{
        
	}
	
	/// <summary>
	/// 开启设计结果界面.
	/// </summary>
	/// <param name="quwei">Quwei.</param>
	/// <param name="chuangyi">Chuangyi.</param>
	public void OpenWindow(string quwei, string chuangyi) {
		GameLogic.WorldTimePause();
		UI_showDesignResult.FindChild("quwei").FindChild("Text").gameObject.GetComponent<Text>().text = quwei;
		UI_showDesignResult.FindChild("chuangyi").FindChild("Text").gameObject.GetComponent<Text>().text = chuangyi;
		
		UI_showDesignResult.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 关闭设计结果界面.
	/// </summary>
	public void CloseWindow(){
		GameLogic.WorldTimeContinue();
		UI_showDesignResult.gameObject.SetActive(false);
	}
}
