/*
 * Fills and clears the game list window, which has two tabs: a top list from GameData.GetTopGame
 * and a list of all games from GameData.GetGameList. OpenWindow picks a tab and clones a template
 * row for each game ID through Clone, skipping the game currently in development. CloseWindow and
 * Remove destroy the clones again. OpenGameInfo opens a detail panel for the clicked row, using
 * the ID stored on that row.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameList : MonoBehaviour
{
	public Transform UI_gamelist;

	public void OpenWindow(int window)
	{
		UI_gamelist.gameObject.SetActive (true);

		// 1 and 2 both show the top tab; only 2 calls Remove before filling, so with 1 any rows
		// still in the grid stay beside the new ones.
		if (window == 1 || window == 2) 
		{
			SetSelect (1);
			if(window == 2)
				Remove ();

			// GameDefine.personTop sets how many top games are requested.
			int[] games = GameData.GetTopGame (GameDefine.personTop);
			for (int i=0; i<games.Length; i++) 
			{
				if(games[i] != GameData.Player.cur_GameId)
					Clone (games, i, "scroll");
			}
		} 
		else
		{
			SetSelect (0);
			Remove ();

			int[] games = GameData.GetGameList ();
			// Walks the list backwards, so rows appear in reverse order of GetGameList.
			for(int i = games.Length-1; i >=0; i--)
			{
				if(games[i] != GameData.Player.cur_GameId)
					Clone(games, i, "scroll_all");
			}
		}

		Invoke ("Btn_back", GameDefine.window_delay);
	}
	void Btn_back()
	{
		UI_gamelist.FindChild ("btn_back").gameObject.SetActive (true);
	}

	/// <summary>
	/// Clones the "game" template row inside the named scroll's grid and fills it from GameData for
	/// the ID at games[index].
	/// </summary>
	private void Clone(int[] games, int index, string scroll)
	{
		Transform srollgrid = UI_gamelist.FindChild ("window").FindChild (scroll).FindChild ("grid");
		Transform temp = Instantiate(srollgrid.FindChild ("game"));
		temp.SetParent (srollgrid, false);
		int ID = games[index];																						// 获取游戏ID并设置
		// OpenGameInfo reads this ID back when the row is clicked.
		temp.gameObject.GetComponent<OptionData> ().ID = ID;														// ID
		temp.FindChild ("name").gameObject.GetComponent<Text> ().text = GameData.GetGameName (ID);					// 名字
		temp.FindChild ("user").gameObject.GetComponent<Text> ().text = GameData.GetGamePlayerNum (ID).ToString();	// 玩家人数
		{
			string[] s = GameData.GetGameGrade (ID);
			temp.FindChild ("grade").gameObject.GetComponent<Text> ().text = s[0];									// 综合评分
			temp.FindChild ("earning").gameObject.GetComponent<Text> ().text = GameData.GetGameEarnings (ID).ToString(); // 盈利
			temp.gameObject.SetActive (true);																		// 最后激活按钮
			// The Tip child is hidden as soon as one row is cloned.
			UI_gamelist.FindChild ("window").FindChild ("Tip").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 1 shows the top tab and highlights its button; any other value shows the all-games tab.
	/// </summary>
	private void SetSelect(int index)
	{
		if (index == 1) 
		{
			UI_gamelist.FindChild ("window").FindChild ("scroll").gameObject.SetActive (true);
			UI_gamelist.FindChild ("window").FindChild ("scroll_all").gameObject.SetActive (false);
			UI_gamelist.FindChild ("window").FindChild ("btn_top10").FindChild ("Image").gameObject.SetActive (true);
			UI_gamelist.FindChild ("window").FindChild ("btn_all").FindChild ("Image").gameObject.SetActive (false);
		} 
		else 
		{
			UI_gamelist.FindChild ("window").FindChild ("scroll").gameObject.SetActive (false);
			UI_gamelist.FindChild ("window").FindChild ("scroll_all").gameObject.SetActive (true);
			UI_gamelist.FindChild ("window").FindChild ("btn_top10").FindChild ("Image").gameObject.SetActive (false);
			UI_gamelist.FindChild ("window").FindChild ("btn_all").FindChild ("Image").gameObject.SetActive (true);
		}
	}

	public void CloseWindow()
	{
		Transform srollgrid = UI_gamelist.FindChild ("window").FindChild ("scroll").FindChild ("grid");
		Transform srollallgrid = UI_gamelist.FindChild ("window").FindChild ("scroll_all").FindChild ("grid");

		UI_gamelist.gameObject.SetActive (false);
		// Rows with ID -99 survive, so the template row that Clone copies must carry -99 to stay
		// available. Destroy takes effect at the end of the frame, so this loop is not disturbed
		// by it.
		foreach (Transform child in srollgrid) 
		{
			int ID = child.gameObject.GetComponent<OptionData> ().ID;
			if(ID == -99)
				continue;

			Destroy(child.gameObject);
		}
		foreach (Transform child in srollallgrid) 
		{
			int ID = child.gameObject.GetComponent<OptionData> ().ID;
			if(ID == -99)
				continue;

			Destroy(child.gameObject);
		}
		UI_gamelist.FindChild ("btn_back").gameObject.SetActive (false);
	}

	/// <summary>
	/// The same clean-up of both grids as CloseWindow, without hiding the window.
	/// </summary>
	private void Remove()
	{
		Transform srollgrid = UI_gamelist.FindChild ("window").FindChild ("scroll").FindChild ("grid");
		Transform srollallgrid = UI_gamelist.FindChild ("window").FindChild ("scroll_all").FindChild ("grid");

		foreach (Transform child in srollgrid) 
		{
			int ID = child.gameObject.GetComponent<OptionData> ().ID;
			if(ID == -99)
				continue;

			Destroy(child.gameObject);
		}
		foreach (Transform child in srollallgrid) 
		{
			int ID = child.gameObject.GetComponent<OptionData> ().ID;
			if(ID == -99)
				continue;

			Destroy(child.gameObject);
		}
	}

	public void OpenGameInfo(GameObject btn)
	{
		// The ID that Clone stored on the row selects the game shown.
		int ID = btn.GetComponent<OptionData> ().ID;
		Transform gameinfo = UI_gamelist.FindChild ("window").FindChild ("gameinfo");
		Transform img = UI_gamelist.FindChild ("window").FindChild ("gameinfo").FindChild ("img_info");
		gameinfo.gameObject.SetActive (true);

		img.FindChild ("txt_name").gameObject.GetComponent<Text> ().text = GameData.GetGameName (ID);
		img.FindChild ("txt_back").FindChild ("Text").gameObject.GetComponent<Text> ().text = GameData.GetGameBack (ID);
		img.FindChild ("txt_gametype").FindChild ("Text").gameObject.GetComponent<Text> ().text = GameData.GetGameType (ID);
		img.FindChild ("txt_devtype").FindChild ("Text").gameObject.GetComponent<Text> ().text = GameData.GetGameDevType (ID);
		img.FindChild ("txt_platform").FindChild ("Text").gameObject.GetComponent<Text> ().text = GameData.GetGamePlatform (ID);
		img.FindChild ("txt_grade").FindChild ("Text").gameObject.GetComponent<Text> ().text = GameData.GetGameGrade (ID)[0];
		img.FindChild ("txt_earing").FindChild ("Text").gameObject.GetComponent<Text> ().text = GameData.GetGameEarnings (ID).ToString();
		{
			int[] scores = GameData.GetGame_Scores (ID);
			for (int i=0; i<scores.Length; i++) {
				// Each score needs a child named score_0, score_1 and so on under txt_score, one
				// per entry of the returned array.
				img.FindChild ("txt_score").FindChild ("score_"+i.ToString()).gameObject.GetComponent<Text> ().text = scores [i].ToString();
			}
		}
		img.FindChild ("txt_player").FindChild("player_0").gameObject.GetComponent<Text> ().text = GameData.GetGamePlayerNum (ID).ToString();
	}

	public void CloseGameInfo()
	{
		Transform gameinfo = UI_gamelist.FindChild ("window").FindChild ("gameinfo");
		gameinfo.gameObject.SetActive (false);
	}

	void Start () 
	{
	}
	void Update () 
	{
	}
}
