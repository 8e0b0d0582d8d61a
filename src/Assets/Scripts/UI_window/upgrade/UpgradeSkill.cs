/*
 * Drives a four-tab skill panel whose skill buttons carry an OptionData ID that indexes
 * GameConfig.PlayerSkill and GameData.Player.Skill. Start caches the tabs and tab buttons, so it
 * must run before OpenWindow. Opening or refreshing a tab shows only that tab, highlights its
 * button, redraws each icon by learned state and reselects curSkill, which moves the marker and
 * updates the cost panel and description. Upgrade spends Exp and marks the skill learned at once,
 * and three seconds later closes the busy message and refreshes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

/*
	统一打开升级技能面板
*/

public class UpgradeSkill : MonoBehaviour {

	// 整体技能面板
	public Transform UI_upgradeSkill;
	// 系统通知
	public SystemMsg systemMsg;
	// money
	public Text money;

	// 内部window
	Transform UI_window;
	Transform UI_design;
	Transform UI_program;
	Transform UI_art;
	Transform UI_other;
	/// <summary>
	/// Tabs are ordered design, program, art, other; windowtype indexes this array and AllBtn
	/// alike, so it must be 0 to 3.
	/// </summary>
	Transform[] AllUI;
	// 内部button
	Transform btn_design;
	Transform btn_program;
	Transform btn_art;
	Transform btn_other;
	Transform[] AllBtn;

	// 当前选中技能
	GameObject curSkill;
	/// <summary>
	/// uiIndex is the open tab and skillIndex the ID of curSkill; both are set before Upgrade and
	/// the timed callbacks read them.
	/// </summary>
	int uiIndex;
	int skillIndex;

	/*********** Unity Script ************/

	// 初始化
	void Start() {
		// get UI
		UI_window = UI_upgradeSkill.FindChild ("window");
		// design
		UI_design = UI_window.FindChild ("design");
		UI_program = UI_window.FindChild ("program");
		UI_art = UI_window.FindChild ("art");
		UI_other = UI_window.FindChild ("other");
		// all ui
		AllUI = new Transform[]{ UI_design,UI_program,UI_art,UI_other };
		// get Btn
		btn_design = UI_window.FindChild ("btn_design");
		btn_program = UI_window.FindChild ("btn_program");
		btn_art = UI_window.FindChild ("btn_art");
		btn_other = UI_window.FindChild ("btn_other");
		// all btn
		AllBtn = new Transform[]{ btn_design,btn_program,btn_art,btn_other };
	}

	/********* 公共功能 ***********/

	// 打开窗口
	public void OpenWindow(int windowtype) {
		// 默认选中第一个技能
		curSkill = AllUI[windowtype].FindChild ("skill").gameObject;
		// The first child named "skill" becomes the default selection.
		RefreshWindow(windowtype,curSkill);
	}

	// 刷新显示
	public void RefreshWindow(int windowtype,GameObject skill) {
		// Set before the SelectSkill call below, which places the marker inside AllUI[uiIndex].
		uiIndex = windowtype;
		UI_upgradeSkill.gameObject.SetActive (true);

		// 隐藏其他窗口
		Hide(windowtype);
		AllUI[windowtype].gameObject.SetActive (true);
		// 选中此window按钮
		foreach (Transform btn in AllBtn) {
			if (btn == AllBtn [windowtype]) {
				btn.FindChild ("img_sel_type").gameObject.SetActive (true);
			} else {
				btn.FindChild ("img_sel_type").gameObject.SetActive (false);
			}
		}
		// 刷新当前技能显示
		SelectSkill (curSkill);

		// 按是否学过显示技能图标
		foreach (Transform skill_tf in AllUI[windowtype]) {
			// Every child except the marker image must carry OptionData; a 1 in Player.Skill picks
			// the learned icon from IconPath1.
			if (skill_tf.name != "img_sel_skill") {
				int id = skill_tf.gameObject.GetComponent<OptionData> ().ID;
				Texture2D icon;
				if (GameData.Player.Skill [id] == 1) {
					icon = (Texture2D)Resources.Load(GameConfig.PlayerSkill.IconPath1[id]);
				} else {
					icon = (Texture2D)Resources.Load(GameConfig.PlayerSkill.IconPath[id]);
				}
				Sprite sp = Sprite.Create(icon, new Rect(new Vector2(0f, 0f), new Vector2(icon.width, icon.height)), new Vector2(0.5f, 0.5f));
				skill_tf.gameObject.GetComponent<Image> ().sprite = sp;
				skill_tf.FindChild ("skillname").gameObject.GetComponent<Text> ().text = LanguageBase.GetString (GameConfig.PlayerSkill.Name [id]);
			}
		}
	}

	// 隐藏其他window
	void Hide(int windowtype) {
		for (int i = 0; i < AllUI.Length; ++i) {
			if (windowtype != i) {
				AllUI [i].gameObject.SetActive (false);
			}
		}
	}

	// 选中技能
	public void SelectSkill(GameObject btn) {
		curSkill = btn;
		skillIndex = btn.gameObject.GetComponent<OptionData> ().ID;
		// 刷新选中窗口
		AllUI[uiIndex].FindChild ("img_sel_skill").position = btn.transform.position;

		// 如果玩家已经学过此技能，则隐藏学习窗口
		Transform learn = UI_window.FindChild ("learn");
		// A learned skill hides the learn panel; otherwise the panel shows that skill's price.
		if (GameData.Player.Skill[skillIndex] == 1) {
			learn.gameObject.SetActive (false);
		} else {
			learn.gameObject.SetActive (true);
			learn.FindChild ("cost").FindChild ("Text").gameObject.GetComponent<Text> ().text = GameConfig.PlayerSkill.Cost [skillIndex].ToString ();
		}

		// 刷新技能描述
		UI_window.FindChild("desc").gameObject.GetComponent<Text>().text = LanguageBase.GetString(GameConfig.PlayerSkill.Desc[skillIndex]);

	}

	// 关闭窗口
	public void CloseWindow() {
		UI_upgradeSkill.gameObject.SetActive (false);
	}

	// 升级此技能
	public void Upgrade() {
		// 获取技能升级消耗
		int cost = GameConfig.PlayerSkill.Cost[skillIndex];
		// 判断是否够钱
		if (GameData.Player.Exp < cost) {
			// 不满足条件， 不允许升级, 返回提示
			string str = LanguageBase.GetString (504);
			systemMsg.Msg (str);
		} else {
			// 满足条件，扣费，解锁技能/显示技能描述
			GameData.Player.Exp -= cost;
			// The learned state is saved before the delay; only the notice and the refresh wait.
			GameData.Player.Skill [skillIndex] = 1;
			// 刷新money
			money.text = GameData.Player.Exp.ToString();

			// 锁定操作
			string str = LanguageBase.GetString(507);
			// Skills with ID 10 to 19 finish through Msg_FinishLearn2 and string 509, and all
			// others through Msg_FinishLearn1 and string 508.
			GameLogic.OpenDoingMsg (str);

			// 提示：解锁XX技能
			if (skillIndex >= 10 && skillIndex <= 19) {
				// 人事部技能 通知
				Invoke ("Msg_FinishLearn2", 3);
			}else{
				// 通知
				Invoke ("Msg_FinishLearn1", 3);
			}

		}
	}

	// 技能三秒后解锁
	void Msg_FinishLearn1()
	{
		GameLogic.CloseDoingMsg();
		string str = LanguageBase.GetString(508);
		systemMsg.Msg(str);

		// 刷新界面
		RefreshWindow(uiIndex,curSkill);
	}
	/// <summary>
	/// Both callbacks refresh with the stored uiIndex and curSkill, so the same tab and skill stay
	/// selected.
	/// </summary>
	void Msg_FinishLearn2()
	{
		GameLogic.CloseDoingMsg();
		string str = LanguageBase.GetString(509);
		systemMsg.Msg(str);
		 
		// 刷新界面
		RefreshWindow(uiIndex,curSkill);
	}
}
