/*
 * Drives the new-game setup window, where the player picks a background, a game type and a
 * development mode from pop-up lists, spreads points over three traits, names the game and starts
 * development. OpenWindow(0) fills the summary panel from the selections stored on
 * GameData.Player, and OpenWindow(1) to OpenWindow(5) open the sub-panels. Each Select_ handler
 * writes its choice back to GameData.Player, then calls CloseWindow and RefreshUI with the same
 * uiType. The trait panel edits a local copy that reaches GameData.Player only through
 * ConfirmChangeTraitPoint. StartMaking copies the selections into the current-game fields and
 * resets the name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseGameType : MonoBehaviour
{
	public Transform UI_chooseGameType;		// ui
	public SystemMsg sysmsg;				// 脚本
	/// <summary>
	/// Child "window" of UI_chooseGameType, looked up once in Start; every panel lookup below goes
	/// through it, so those methods need Start to have run first.
	/// </summary>
	private Transform UI_window;			// ui

	// 玩家创建游戏时各项能力点
	private int[] TraitPoints;
	/// <summary>
	/// Points not yet spent, equal to GameData.Player.TraitPoint minus the three working values; it
	/// only feeds the "left" label.
	/// </summary>
	private int TraitPoint_left;

	// 游戏名字
	private string startname;
	/// <summary>
	/// Starts equal to startname, so StartMaking can tell by plain equality that the player never
	/// entered a name.
	/// </summary>
	private string tempName;

	void Start()
	{
		UI_window = UI_chooseGameType.FindChild ("window");
		startname = LanguageBase.GetString (493);			// 请输入游戏名
		tempName = LanguageBase.GetString (493);
	}

	// 刷新选择界面
	public void RefreshUI(int uiType, int ID)
	{
		// 刷新游戏背景那一栏
		if (uiType == 1) {
			// ID indexes the GameConfig name table for the column; uiType 1, 2 and 3 match the
			// list panels of OpenWindow, and any other value changes nothing.
			UI_window.FindChild ("img_choice").FindChild ("txt_back").FindChild ("back").gameObject.GetComponent<Text> ().text = 
				LanguageBase.GetString(GameConfig.GameBack.Name[ID]); // 添加背景
		}

		// 刷新游戏类型
		if (uiType == 2) {
			UI_window.FindChild ("img_choice").FindChild ("txt_gametype").FindChild ("gametype").gameObject.GetComponent<Text> ().text = 
				LanguageBase.GetString(GameConfig.GameType.Name[ID]);
		}

		// 刷新开发方式
		if (uiType == 3) {
			UI_window.FindChild ("img_choice").FindChild ("txt_devtype").FindChild ("devtype").gameObject.GetComponent<Text> ().text = 
				LanguageBase.GetString(GameConfig.GameDevType.Name[ID]);
		}
	}

	// 打开界面
	public void OpenWindow(int uiType)
	{
		// 0 opens the whole window and rebuilds every summary label from GameData.Player; 1 to 3
		// fill a list panel, 4 opens the trait editor and 5 the name panel.
		if (uiType == 0)
		{
			UI_chooseGameType.gameObject.SetActive (true);

			// 背景
			UI_window.FindChild("img_choice").FindChild("txt_back").FindChild("back").gameObject.GetComponent<Text>().text = 
				LanguageBase.GetString(GameConfig.GameBack.Name[GameData.Player.cur_sel_GameBack]); 

			// 游戏类型
			UI_window.FindChild("img_choice").FindChild("txt_gametype").FindChild("gametype").gameObject.GetComponent<Text>().text = 
				LanguageBase.GetString(GameConfig.GameType.Name[GameData.Player.cur_sel_GameType]);

			// 游戏开发类型
			UI_window.FindChild("img_choice").FindChild("txt_devtype").FindChild("devtype").gameObject.GetComponent<Text>().text = 
				LanguageBase.GetString(GameConfig.GameDevType.Name[GameData.Player.cur_sel_GameDevType]);

			// 游戏平台
			UI_window.FindChild("img_choice").FindChild("txt_platform").FindChild("platform").gameObject.GetComponent<Text>().text = 
				GameData.GetGamePlatform(-1);

			// 游戏名
			UI_window.FindChild("img_choice").FindChild("txt_name").gameObject.GetComponent<Text>().text = tempName;

			// 各属性点数
			UpdateTraitPoint_chooseUI();

			// The back button appears only after GameDefine.window_delay seconds; CloseWindow(0)
			// hides it again.
			Invoke("Btn_back", GameDefine.window_delay);
		}
		else if (uiType == 1)
		{
			UI_window.FindChild ("choices").gameObject.SetActive (true);
			Transform scroll = UI_window.FindChild ("choices").FindChild ("scroll_back");
			scroll.gameObject.SetActive (true);

			for (int i=0; i<GameConfig.GameBack.Name.Length; i++) 
			{
				// Each row is a clone of the grid's own template child, added to that same grid;
				// CloseWindow(1) destroys the clones later.
				Transform temp = Instantiate(scroll.FindChild ("grid").FindChild ("back"));
				temp.SetParent (scroll.FindChild ("grid"), false);
				int index = i;
				string level = "Lv." + GameData.Player.GameBackLevel[i].ToString();
				// A level of 0 marks the background as locked: the row gets ID -1, a grey tint and
				// the locked label, and Select_GameBack answers -1 with a message instead of
				// selecting it.
				if (GameData.Player.GameBackLevel[i] == 0) 
				{
					index = -1;		// 锁定不可选
					level = LanguageBase.GetString (494);		// 锁定
					temp.gameObject.GetComponent<Image>().color = new Color(0.66f, 0.66f, 0.66f);		// 灰色显示
				} 
				else 
				{
					temp.gameObject.GetComponent<Image> ().color = new Color (0.87f, 0.59f, 0.54f);
				}
				temp.gameObject.GetComponent<OptionData> ().ID = index;		
				temp.FindChild ("name").gameObject.GetComponent<Text> ().text = LanguageBase.GetString(GameConfig.GameBack.Name[i]);		// 名字
				temp.FindChild ("level").gameObject.GetComponent<Text> ().text = level;											// 等级
				temp.gameObject.SetActive (true);
			}
		}
		else if (uiType == 2)
		{
			UI_window.FindChild ("choices").gameObject.SetActive (true);
			Transform scroll = UI_window.FindChild ("choices").FindChild ("scroll_gametype");
			scroll.gameObject.SetActive (true);

			for (int i=0; i<GameConfig.GameType.Name.Length; i++) 
			{
				Transform temp = Instantiate(scroll.FindChild ("grid").FindChild ("gametype"));
				temp.SetParent (scroll.FindChild ("grid"), false);
				int index = i;
				string level = "Lv." + GameData.Player.GameTypeLevel[i].ToString();
				// Same locking rule as the background list, driven by GameTypeLevel.
				if (GameData.Player.GameTypeLevel[i] == 0) 
				{
					index = -1;
					level = LanguageBase.GetString (494);		// 锁定
					temp.gameObject.GetComponent<Image> ().color = new Color (0.66f, 0.66f, 0.66f);		// 灰色显示
				} 
				else 
				{
					temp.gameObject.GetComponent<Image> ().color = new Color (0.87f, 0.54f, 0.8f);
				}
				temp.gameObject.GetComponent<OptionData> ().ID = index;						// ID	
				temp.FindChild ("name").gameObject.GetComponent<Text> ().text = LanguageBase.GetString(GameConfig.GameType.Name[i]);			// 名字
				temp.FindChild ("level").gameObject.GetComponent<Text> ().text = level;										// 等级
				temp.gameObject.SetActive (true);
			}
		}
		else if (uiType == 3)
		{
			UI_window.FindChild ("choices").gameObject.SetActive (true);
			Transform scroll = UI_window.FindChild ("choices").FindChild ("scroll_devtype");
			scroll.gameObject.SetActive (true);

			for (int i=0; i<GameConfig.GameDevType.Name.Length; i++) 
			{
				Transform temp = Instantiate(scroll.FindChild ("grid").FindChild ("devtype"));
				temp.SetParent (scroll.FindChild ("grid"), false);
				// Development modes have no level or lock check, so every row keeps its index as
				// its ID and can be chosen.
				temp.gameObject.GetComponent<OptionData> ().ID = i;											// ID
				temp.FindChild ("name").gameObject.GetComponent<Text> ().text = LanguageBase.GetString(GameConfig.GameDevType.Name[i]);			// 名字
				temp.FindChild ("desc").gameObject.GetComponent<Text> ().text = LanguageBase.GetString(GameConfig.GameDevType.Desc[i]);			// 描述
				// Only indices 1 and 2 get a fixed tint; every other row keeps the template's
				// colour.
				if (i == 1)																									// 自研项目背景色
				{
					temp.gameObject.GetComponent<Image> ().color = new Color (1.0f, 1.0f, 0.8f);
				} 
				else if (i == 2)																							// 另立项目背景色
				{
					temp.gameObject.GetComponent<Image> ().color = new Color (0.48f, 0.93f, 0.93f);
				}
				temp.gameObject.SetActive (true);
			}
		}
		else if (uiType == 4)
		{
			// Copying the stored values means closing the panel without confirming leaves
			// GameData.Player unchanged. Example: TraitPoint 10 and stored {2,3,1} give 4 points
			// left.
			TraitPoints = new int[]{ GameData.Player.cur_GameTraitPoints [0]
				, GameData.Player.cur_GameTraitPoints [1], GameData.Player.cur_GameTraitPoints [2] };
			TraitPoint_left = GameData.Player.TraitPoint - TraitPoints [0] - TraitPoints [1] - TraitPoints [2];
			UpdateTraitPoint ();
			UI_window.FindChild ("traitPoints").gameObject.SetActive (true);
		}
		else if (uiType == 5)
		{
			UI_window.FindChild ("createname").gameObject.SetActive (true);
		}
	}
	/// <summary>
	/// Called by name through Invoke from OpenWindow(0).
	/// </summary>
	void Btn_back()
	{
		UI_chooseGameType.FindChild ("btn_back").gameObject.SetActive (true);
	}

	// 关闭界面
	public void CloseWindow(int uiType)
	{
		// Hides the window and its back button; sub-panels left open keep their active state.
		if (uiType == 0)
		{
			UI_chooseGameType.gameObject.SetActive (false);
			UI_chooseGameType.FindChild ("btn_back").gameObject.SetActive (false);
		}
		else if (uiType == 1)
		{
			Transform scroll = UI_window.FindChild ("choices").FindChild ("scroll_back");
			// Rows whose ID is -99 survive and every other child is destroyed, so the template row
			// that OpenWindow clones must carry -99 to still be there next time. Destroy takes
			// effect at the end of the frame, so removing children inside this loop does not
			// disturb it.
			foreach (Transform child in scroll.FindChild ("grid"))
			{
				int ID = child.gameObject.GetComponent<OptionData>().ID;
				if (ID == -99)
					continue;
				
				Destroy (child.gameObject);
			}
			UI_window.FindChild ("choices").gameObject.SetActive (false);
			UI_window.FindChild ("choices").FindChild ("scroll_back").gameObject.SetActive (false);
		}
		else if (uiType == 2)
		{
			Transform scroll = UI_window.FindChild ("choices").FindChild ("scroll_gametype");
			// Same clean-up as the background list.
			foreach (Transform child in scroll.FindChild ("grid"))
			{
				int ID = child.gameObject.GetComponent<OptionData>().ID;
				if (ID == -99)
					continue;

				Destroy (child.gameObject);
			}
			UI_window.FindChild ("choices").gameObject.SetActive (false);
			UI_window.FindChild ("choices").FindChild ("scroll_gametype").gameObject.SetActive (false);
		}
		else if (uiType == 3)
		{
			Transform scroll = UI_window.FindChild ("choices").FindChild ("scroll_devtype");
			// Same clean-up as the background list.
			foreach (Transform child in scroll.FindChild ("grid"))
			{
				int ID = child.gameObject.GetComponent<OptionData>().ID;
				if (ID == -99)
					continue;

				Destroy (child.gameObject);
			}
			UI_window.FindChild ("choices").gameObject.SetActive (false);
			UI_window.FindChild ("choices").FindChild ("scroll_devtype").gameObject.SetActive (false);
		}
		else if (uiType == 4)
		{
			UI_window.FindChild ("traitPoints").gameObject.SetActive (false);
		}
		else if (uiType == 5)
		{
			UI_window.FindChild ("createname").gameObject.SetActive (false);
		}
	}

	// 选择游戏背景
	public void Select_GameBack(GameObject btn)
	{
		int ID = btn.gameObject.GetComponent<OptionData> ().ID;
		// -1 is the ID given to locked rows by OpenWindow(1).
		if (ID == -1)
		{
			string msg = LanguageBase.GetString (495);		// 功能未解锁
			sysmsg.Msg (msg);
		}
		else
		{
			GameData.Player.cur_sel_GameBack = ID;
			// The ID is already held in a local, so destroying the list rows here, the clicked one
			// included, does not affect the refresh.
			CloseWindow (1);
			RefreshUI (1, ID);
		}
	}

	// 选择游戏类型
	public void Select_GameType(GameObject btn)
	{
		int ID = btn.gameObject.GetComponent<OptionData>().ID;
		if (ID == -1)
		{
			string msg = LanguageBase.GetString (496);		// 功能未解锁
			sysmsg.Msg (msg);
		} 
		else
		{
			GameData.Player.cur_sel_GameType = ID;
			CloseWindow (2);
			RefreshUI (2, ID);
		}
	}

	// 选择开发模式
	public void Select_GameDevType(GameObject btn)
	{
		// No lock check, matching OpenWindow(3), which never gives a row ID -1.
		GameData.Player.cur_sel_GameDevType = btn.gameObject.GetComponent<OptionData> ().ID;
		CloseWindow (3);
		RefreshUI (3, btn.gameObject.GetComponent<OptionData> ().ID);
	}

	// 调整属性点
	public void ChangeTraitPoint(int param)
	{
		// param encodes both slot and direction: n adds one point to slot n-1 and -n removes one
		// from it, so the values used are 1 to 3 and -1 to -3. Example: -2 gives temp -1 and index
		// 1.
		int temp = 1;		// 每次增加或减少1点
		int index;
		if (param < 0) 
		{
			temp = -1;
			index = -param - 1;
		} 
		else
		{
			index = param - 1;
		}

		// 超过玩家的创意点则返回
		if (temp + (TraitPoints [0] + TraitPoints [1] + TraitPoints [2]) > GameData.Player.TraitPoint) 
		{
			return;
		}

		// 小于0则返回
		if (TraitPoints [index] + temp < 0) 
		{
			return;
		}

		TraitPoints [index] = TraitPoints [index] + temp;
		// Moving the same amount the other way keeps TraitPoint_left equal to TraitPoint minus the
		// slot total.
		TraitPoint_left -= temp;
		UpdateTraitPoint ();
	}

	// 更新属性点
	public void UpdateTraitPoint()
	{
		// Shows the working copy and the remaining points in the trait editor, not the stored
		// values.
		UI_window.FindChild ("traitPoints").FindChild("trait_0").FindChild ("num").gameObject.GetComponent<Text> ().text = 
			TraitPoints [0].ToString();
		UI_window.FindChild ("traitPoints").FindChild("trait_1").FindChild ("num").gameObject.GetComponent<Text> ().text = 
			TraitPoints [1].ToString();
		UI_window.FindChild ("traitPoints").FindChild("trait_2").FindChild ("num").gameObject.GetComponent<Text> ().text = 
			TraitPoints [2].ToString();
		UI_window.FindChild ("traitPoints").FindChild("txt_left").FindChild ("num").gameObject.GetComponent<Text> ().text = 
			TraitPoint_left.ToString ();
	}
	/// <summary>
	/// Shows the stored GameData.Player values on the summary panel, so it reflects only confirmed
	/// edits.
	/// </summary>
	public void UpdateTraitPoint_chooseUI()
	{
		UI_window.FindChild ("img_choice").FindChild("trait").FindChild("Image0").FindChild ("txt_0").gameObject.GetComponent<Text> ().text = 
			GameData.Player.cur_GameTraitPoints [0].ToString ();
		UI_window.FindChild ("img_choice").FindChild("trait").FindChild("Image1").FindChild ("txt_1").gameObject.GetComponent<Text> ().text = 
			GameData.Player.cur_GameTraitPoints [1].ToString ();
		UI_window.FindChild ("img_choice").FindChild("trait").FindChild("Image2").FindChild ("txt_2").gameObject.GetComponent<Text> ().text = 
			GameData.Player.cur_GameTraitPoints [2].ToString ();
	}

	// 创建属性点分配完毕，确定监听
	public void ConfirmChangeTraitPoint()
	{
		// 如果超过玩家的创意点，提示错误
		if(TraitPoints[0] + TraitPoints[1] + TraitPoints[2] > GameData.Player.TraitPoint)
		{
			sysmsg.Msg ("error, close to try again");
		}
		else
		{
			// Only on confirm does the working copy reach GameData.Player; the summary labels are
			// refreshed from it before the panel closes.
			GameData.Player.cur_GameTraitPoints [0] = TraitPoints [0];
			GameData.Player.cur_GameTraitPoints [1] = TraitPoints [1];
			GameData.Player.cur_GameTraitPoints [2] = TraitPoints [2];
			UpdateTraitPoint_chooseUI ();
			CloseWindow (4);
		}
	}

	// 创建游戏名字
	public void CreateName(Text name)
	{
		// Empty input keeps the previous name, so confirming a blank field still closes the panel
		// with the old name shown.
		if (name.text != string.Empty) 
		{
			tempName = name.text;
		}
		UI_window.FindChild ("img_choice").FindChild ("txt_name").gameObject.GetComponent<Text> ().text = tempName;
		CloseWindow (5);
	}

	// 开始制作游戏
	public void StartMaking()
	{
		string msg = string.Empty;
		// While another game is in development only the message is shown and no state changes.
		if (GameData.Player.IsWorking == 1)
			msg = LanguageBase.GetString (497);	// 你正开发其它游戏
		else
		{
			msg = LanguageBase.GetString (498);	// 开始制作游戏
			CloseWindow (0);
			GameLogic.Resume ();

			// A name still equal to the placeholder is replaced by the default name string.
			if (tempName == startname)
				tempName = LanguageBase.GetString (475);	// 名字
			GameData.Player.cur_GameName = tempName;
			// The new ID is one more than the count of stored game IDs. Example: four stored IDs
			// give 5.
			GameData.Player.cur_GameId = PlayerPrefsX.GetIntArray ("GameIds").Length + 1;

			GameData.Player.cur_GameBack = GameData.Player.cur_sel_GameBack;
			GameData.Player.cur_GameType = GameData.Player.cur_sel_GameType;
			GameData.Player.cur_GameDevType = GameData.Player.cur_sel_GameDevType;

			// Resetting the name makes the next OpenWindow(0) show the placeholder again.
			tempName = startname;
		}
		// Both branches end here, so a message appears whether or not development started.
		sysmsg.Msg (msg);
	}
}
