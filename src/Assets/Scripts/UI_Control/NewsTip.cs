/*
 * Spawns a tip under UI. uitype 1 makes a news tip and uitype 2 makes an achievement tip that also
 * shows param. Any other uitype shows nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewsTip : MonoBehaviour {
	
	public Transform UI;
	public Transform Tip_news;
	public Transform Tip_achievement;
	
	public void Msg(string msg, int uitype, int param) {
		if (uitype == 1) {
			Transform Tip = GameObject.Instantiate(Tip_news, new Vector3(0,-440,0) , Tip_news.rotation);
			// With worldPositionStays false, the spawn coordinates become local offsets inside UI.
			Tip.SetParent(UI,false);
			Tip.FindChild("msg").GetComponent<Text>().text = msg;
			Tip.gameObject.SetActive(true);
		}
		else if (uitype == 2) {
			Transform Tip = GameObject.Instantiate(Tip_achievement, new Vector3(0,240,0) , Tip_achievement.rotation);
			Tip.SetParent(UI,false);
			Tip.FindChild("msg").GetComponent<Text>().text = msg;
			Tip.FindChild("mainplayer").GetComponent<Text>().text = param.ToString();
			Tip.gameObject.SetActive(true);
		}
		
	}
	

}
