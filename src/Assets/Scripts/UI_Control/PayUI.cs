/*
 * Opens and closes the pay window. Its back button is enabled only after GameDefine.window_delay
 * and is hidden again on close.
 */
using UnityEngine;
using UnityEngine.UI;

public class PayUI : MonoBehaviour {
    
	public Transform UI_Pay;
	
	/// <summary>
	/// 打开支付界面.
	/// </summary>
    public void OpenWindow() {
		UI_Pay.gameObject.SetActive(true);
		Invoke("Btn_back",GameDefine.window_delay);
    }
	
	/// <summary>
	/// 按钮启用.
	/// </summary>
	void Btn_back()
	{
		UI_Pay.FindChild("btn_back").gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 关闭支付界面.
	/// </summary>
	public void CloseWindow()
	{
		UI_Pay.gameObject.SetActive(false);
		UI_Pay.FindChild("btn_back").gameObject.SetActive(false);
	}
	
	
}
