/*
 * Runs the start menu: it sets the language, picks the first-time or returning menu, guides a new
 * player through naming and role choice, and loads the game scene. Start must run before
 * OpenLanguageUI, because Start fills LanguageNames. The PlayerPrefs keys "Language" and
 * "DearPlayer" are shared state: Restart wipes every pref but keeps the language, and Start reads
 * both keys to choose what to show.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour {

	public Transform menu1;
	public Transform menu2;
	public Transform newgameUI;
	public Transform nameUI;
	public Transform roleUI;
	public SystemMsg sysmsg;
	public Transform newplayerMsg;
	public Transform title;
	public Transform LanguageUI;
	
	/// <summary>
	/// Number of Restart presses so far; the reset happens once it reaches confirmCountMax.
	/// </summary>
	public int confirmCount;
	int confirmCountMax = 6;
	
	string[] LanguageNames;
	
	

	/// <summary>
	/// Each press adds one to confirmCount, and the sixth press resets. For example, the first
	/// press leaves 6 - 1 = 5 presses, and that number goes into string 499. confirmCount is not
	/// cleared after a reset.
	/// </summary>
	public void Restart() {
		confirmCount++;
		if (confirmCount >= confirmCountMax) {
			//重置游戏
			int language = PlayerPrefs.GetInt("Language");
			PlayerPrefs.DeleteAll();
			// An empty value makes the "yes" check in Start fail, so the next Start shows the
			// new-player menu.
			PlayerPrefs.SetString("DearPlayer", string.Empty);
			GameData.Load();
			
			LanguageBase.SetLanguage(language);
			OpenNewGameUI();
		} else {
			string msg = string.Format(LanguageBase.GetString(499), (confirmCountMax - confirmCount).ToString());
			sysmsg.Msg(msg);
			
		}
	}

	//进入游戏
	public void ButtonClick_EnterGame() {
		GameObject.Find("Canvas").transform.FindChild("changescene").gameObject.SetActive(true);
		// Invoke calls ChangeScene by name, one second after the transition overlay is shown;
		// renaming that method breaks this call.
		Invoke("ChangeScene", 1f);
	}

	/// <summary>
	/// 重新载入游戏初始菜单
	/// </summary>
	public void ReloadScene(){
		SceneManager.LoadSceneAsync("menu");	
	}

	void ChangeScene() {
		SceneManager.LoadSceneAsync("game");
	}
	
	public void OpenNewGameUI() {
		newgameUI.gameObject.SetActive(true);
	}
	
	public void CreateName(Text name) {
		// An empty name shows string 500 and keeps the name UI open.
		if (name.text == string.Empty) {
			string tips = LanguageBase.GetString(500);
			sysmsg.Msg(tips);
			return;
		}
	
		GameData.Player.Name = name.text;
		nameUI.gameObject.SetActive(false);
		OpenSelectRoleUI();
	}
	
	void OpenSelectRoleUI() {
		roleUI.gameObject.SetActive(true);
		// Role labels are found by index as role_0, role_1 and so on. Name needs at least as many
		// entries as IconPath.
		for(int i =0; i<GameConfig.PlayerRole.IconPath.Length; i++) {
			Transform Role = newgameUI.FindChild("selectrole").FindChild("role_" + i.ToString());
			Role.FindChild("name").gameObject.GetComponent<Text>().text = LanguageBase.GetString(GameConfig.PlayerRole.Name[i]);
		}
	}
	
	public void SelectRole(int index) {
		GameData.Player.Role = index;
		ButtonClick_EnterGame();
	}
	
	public void Score() {
		string url = "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=YOUR_APP_ID"; 
		Application.OpenURL(url);
	}
	
	public void OpenLanguageUI() {
		LanguageUI.gameObject.SetActive(true);
		// Each language clones the hidden "lan" template. The clones get IDs from 1 upward, in the
		// order of LanguageNames.
		for(int i =0; i<LanguageNames.Length; i++) {
			Transform grid = LanguageUI.FindChild("window").FindChild("scroll").FindChild("grid") ;
			Transform work = GameObject.Instantiate(grid.FindChild("lan")) ;
			work.SetParent( grid, false );
			work.gameObject.GetComponent<OptionData>().ID = i + 1;
			work.FindChild("name").gameObject.GetComponent<Text>().text = LanguageNames[i];
			
			work.gameObject.SetActive(true);
		}
	}
	
	public void CloseLanguageUI() {
		Transform grid = LanguageUI.FindChild("window").FindChild("scroll").FindChild("grid") ;
		LanguageUI.gameObject.SetActive(false);
		// Only the template's ID should be -99, so every clone is destroyed and the template is
		// kept for the next open.
		foreach(Transform go in grid) {
			int id = go.gameObject.GetComponent<OptionData>().ID;
			if(id != -99) {
				Destroy(go.gameObject);
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		confirmCount = 0;
		
		int language = PlayerPrefs.GetInt("Language");
		// 0 means no language is stored yet, so the device language is used.
		if (language == 0)
			language = LanguageBase.GetDeviceLanguage();
		LanguageBase.SetLanguage(language);
		
		if (PlayerPrefs.GetString("DearPlayer") == "yes") {
			newplayerMsg.gameObject.SetActive(false);
			menu2.gameObject.SetActive(true);
		}
		else {
			newplayerMsg.gameObject.SetActive(true);
			menu1.gameObject.SetActive(true);
		}
		
		// Languages 1 and 2 show the text_name1 title; all other values show text_name2.
		if (language == 1 || language == 2) {
			title.FindChild("text_name1").gameObject.SetActive(true);
		}
		else {
			title.FindChild("text_name2").gameObject.SetActive(true);
		}
		
		LanguageNames = new string[4]{"简体中文", "繁體中文", "English", "日本語"};
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
