/*
 * Handles two windows, the share-award window and the share window. Each window gets its own back
 * button after GameDefine.window_delay, and closing a window hides its button again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareAward : MonoBehaviour {
    
	public Transform UI_award;
	public Transform UI_share;
	
	public void OpenWindow() {
		UI_award.gameObject.SetActive(true);
		
		// If the award is ready, only the get button shows. Otherwise only the two share buttons
		// show, so the two states never overlap.
		if (GameLogic.CanGetShareAward()) {
			UI_award.FindChild("window").FindChild("img_back").FindChild("btn_share_weixin").gameObject.SetActive(false);
			UI_award.FindChild("window").FindChild("img_back").FindChild("btn_share_facebook").gameObject.SetActive(false);
			UI_award.FindChild("window").FindChild("img_back").FindChild("btn_get").gameObject.SetActive(true);
		}
		else {
			UI_award.FindChild("window").FindChild("img_back").FindChild("btn_share_weixin").gameObject.SetActive(true);
			UI_award.FindChild("window").FindChild("img_back").FindChild("btn_share_facebook").gameObject.SetActive(true);
			UI_award.FindChild("window").FindChild("img_back").FindChild("btn_get").gameObject.SetActive(false);
		}
		Invoke("Btn_back",GameDefine.window_delay);
    }
	
	/// <summary>
	/// Uses its own delayed method, so the two back buttons are timed apart.
	/// </summary>
	public void OpenWindow_Share() {
		UI_share.gameObject.SetActive(true);
		Invoke("Btn_back_Share",GameDefine.window_delay);
	}
	
	void Btn_back_Share() {
		UI_share.FindChild("btn_back").gameObject.SetActive(true);
	}
	
	void Btn_back() {
		UI_award.FindChild("btn_back").gameObject.SetActive(true);
	}
	
	public void CloseWindow() {
		UI_award.gameObject.SetActive(false);
		UI_award.FindChild("btn_back").gameObject.SetActive(false);
		
    }
	
	public void CloseWindow_Share() {
		UI_share.gameObject.SetActive(false);
		UI_share.FindChild("btn_back").gameObject.SetActive(false);
	}
}
