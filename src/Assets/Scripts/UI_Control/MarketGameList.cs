using UnityEngine;
using UnityEngine.UI;

public class MarketGameList : MonoBehaviour {
	
	public Transform UI_gamelist;
	
	public void OpenWindow() {
		
		UI_gamelist.gameObject.SetActive(true);
        
		int[] games = GameData.GetMarketTopGame(GameDefine.marketTop);
		for(int i =0; i<games.Length; i++) {
			int gameid = games[i];
			//如果是自己的游戏不显示
			if(gameid != GameData.Player.cur_GameId) {
				Transform grid = UI_gamelist.FindChild("window").FindChild("scroll").FindChild("grid") ;
				Transform work = GameObject.Instantiate(grid.FindChild("game")) ;
				work.SetParent( grid, false );
				work.gameObject.GetComponent<OptionData>().ID = gameid;
				
				work.FindChild("order").gameObject.GetComponent<Text>().text = (i+1).ToString();
				work.FindChild("name").gameObject.GetComponent<Text>().text = GameData.GetAnyGameName(gameid);
				work.FindChild("company").gameObject.GetComponent<Text>().text = GameData.GetAnyGameCompany(gameid);
				
				work.FindChild("earning").gameObject.GetComponent<Text>().text = GameData.GetAnyGameEarning(gameid).ToString();
				if (gameid < GameDefine.marketIDBase) {
					work.FindChild("btn_share").gameObject.SetActive(true);
				}
				
				work.gameObject.SetActive(true);
			}
		}
		
		Invoke("Btn_back", GameDefine.window_delay);
		GameObject.Find("Canvas").transform.FindChild("mobile").gameObject.SetActive(false);
	}
	
	void Btn_back() {
		UI_gamelist.FindChild("btn_back").gameObject.SetActive(true);
	}
	
	public void CloseWindow() {
		
		Transform grid = UI_gamelist.FindChild("window").FindChild("scroll").FindChild("grid") ;
		UI_gamelist.gameObject.SetActive(false);
		foreach(Transform go in grid) {
			int id = go.gameObject.GetComponent<OptionData>().ID;
			if(id != -99) {
				Destroy(go.gameObject);
			}
		}
		
		UI_gamelist.FindChild("btn_back").gameObject.SetActive(false);
	}
	
	//打开展开游戏信息界面
	public void OpenGameInfo(GameObject btn) {
		int gameid = btn.GetComponent<OptionData>().ID;
        Transform gameinfo = UI_gamelist.FindChild("window").FindChild("gameinfo");
		Transform img_info = UI_gamelist.FindChild("window").FindChild("gameinfo").FindChild("img_info");
		gameinfo.gameObject.SetActive(true);
		
		img_info.FindChild("txt_name").gameObject.GetComponent<Text>().text = GameData.GetAnyGameName(gameid);
		
		img_info.FindChild("txt_back").FindChild("Text").gameObject.GetComponent<Text>().text = GameData.GetAnyGameBack(gameid);
		img_info.FindChild("txt_gametype").FindChild("Text").gameObject.GetComponent<Text>().text = GameData.GetAnyGameType(gameid);
		img_info.FindChild("txt_company").FindChild("Text").gameObject.GetComponent<Text>().text = GameData.GetAnyGameCompany(gameid);
		img_info.FindChild("txt_earing").FindChild("Text").gameObject.GetComponent<Text>().text = GameData.GetAnyGameEarning(gameid).ToString();
	}
	
	public void CloseGameInfo() {
		Transform gameinfo = UI_gamelist.FindChild("window").FindChild("gameinfo");
		gameinfo.gameObject.SetActive(false);
	}
	
}
