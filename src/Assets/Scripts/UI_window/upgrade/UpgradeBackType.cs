/*
 * Builds an upgrade window with two tabs, one for GameConfig.GameBack entries and one for
 * GameConfig.GameType entries, by cloning a template row per entry into that tab's grid.
 * OpenWindow clears old clones, picks the tab, fills rows from the player's current levels and
 * shows the close button after a delay. The upgrade handlers spend Exp and raise the level at
 * once, then a timed callback three seconds later closes the busy message and rebuilds the window.
 * Templates are told apart from clones by an OptionData ID of -99, which every cleanup pass keeps.
 */
using UnityEngine;
using UnityEngine.UI;

/*
	升级背景和类型面板
*/
public class UpgradeBackType : MonoBehaviour {
	
	/// <summary>
	/// Root of the window; lookups go through its "window" child, whose scroll_back and scroll_type
	/// grids each hold one template row.
	/// </summary>
	public Transform UI_upgradeBackType;

	/// <summary>
	/// Shows the not-enough-Exp and finished-upgrade notices.
	/// </summary>
	public SystemMsg systemMsg;

	/// <summary>
	/// Shows GameData.Player.Exp and is rewritten after each successful spend.
	/// </summary>
	public Text money;
    
    /******************* 公共函数 ************************/
	// 打开窗口
    public void OpenWindow(int window)
	{
        UI_upgradeBackType.gameObject.SetActive(true);		// 显示窗口

        // Clears rows from an earlier build so a reopen after an upgrade doesn't stack a second
        // copy of every entry.
        Remove();							//	删除过去的内容
        // Window 1 selects the GameBack tab; any other value, including the 2 passed by
        // Msg_FinishLearn2, selects the GameType tab.
        if (window == 1)                 //  设置面板
        {
            SetSelect(1);
        }
        else
        {
            SetSelect(0);
        }
		
		Clone(window);					// 初始化window, 复制所有升级选项

        // 延时显示关闭按钮
        Invoke("Btn_back", GameDefine.window_delay);
    }
    /// <summary>
    /// Runs by name through Invoke after GameDefine.window_delay seconds; CloseWindow hides the
    /// button again, so each open reveals it late.
    /// </summary>
    void Btn_back()
    {
        UI_upgradeBackType.FindChild("btn_back").gameObject.SetActive(true);
    }
	// 设置选项卡按钮
    void SetSelect(int index)
    {
        // Shows one tab's scroll view and button highlight while hiding the other pair; only index
        // 1 means the GameBack tab.
        if (index == 1)
        {
            UI_upgradeBackType.FindChild("window").FindChild("scroll_back").gameObject.SetActive(true);
            UI_upgradeBackType.FindChild("window").FindChild("scroll_type").gameObject.SetActive(false);
            UI_upgradeBackType.FindChild("window").FindChild("btn_back").FindChild("Image").gameObject.SetActive(true);
            UI_upgradeBackType.FindChild("window").FindChild("btn_type").FindChild("Image").gameObject.SetActive(false);
        }
        else
        {
            UI_upgradeBackType.FindChild("window").FindChild("scroll_back").gameObject.SetActive(false);
            UI_upgradeBackType.FindChild("window").FindChild("scroll_type").gameObject.SetActive(true);
            UI_upgradeBackType.FindChild("window").FindChild("btn_back").FindChild("Image").gameObject.SetActive(false);
            UI_upgradeBackType.FindChild("window").FindChild("btn_type").FindChild("Image").gameObject.SetActive(true);
        }
    }

	// 初始化window, 复制所有升级选项
	void Clone(int index) {

        if(index == 1)
        {
            // One row per name, so GameBackLevel, IconPath and Cost need an entry for every index
            // of Name.
            for (int i = 0; i < GameConfig.GameBack.Name.Length; ++i )
            {
                /**** 克隆Transform到scroll view ****/
                Transform ui_scroll = UI_upgradeBackType.FindChild("window").FindChild("scroll_back").FindChild("grid");
                int level = GameData.Player.GameBackLevel[i];     // 获取学习等级 
                // 克隆前获取数据

                Transform ui_back = Instantiate(ui_scroll.FindChild("back"));
                // worldPositionStays false keeps the template's local layout inside the grid.
                ui_back.SetParent(ui_scroll, false);

                // The index goes on both the row and its Button: UpgradeBack reads it from the
                // button, and cleanup reads it from the row, where anything but -99 marks a clone.
                ui_back.gameObject.GetComponent<OptionData>().ID = i;
                ui_back.FindChild("Button").gameObject.GetComponent<OptionData>().ID = i;

                // 加载图标
                Texture2D icon = (Texture2D)Resources.Load(GameConfig.GameBack.IconPath[i]);
                // Wraps the whole texture in a sprite pivoted at its centre; if the resource isn't
                // found, icon is null and icon.width throws.
                Sprite sp = Sprite.Create(icon, new Rect(new Vector2(0f, 0f), new Vector2(icon.width, icon.height)), new Vector2(0.5f, 0.5f));
                ui_back.FindChild("icon").gameObject.GetComponent<Image>().sprite = sp;

                // 技能属性
                ui_back.FindChild("icon").FindChild("name").gameObject.GetComponent<Text>().text = LanguageBase.GetString(GameConfig.GameBack.Name[i]);
                ui_back.FindChild("icon").FindChild("level").gameObject.GetComponent<Text>().text = "Lv." + level;

                string desc = string.Empty;
                // Effect is indexed by level and shared by all entries; a level below its last
                // index has a next step to preview. Example: with Effect {0.1, 0.2, 0.3} at level
                // 0, this gives "20%" followed by string 501 formatted with "10", and the price is
                // Cost[i][1].
                if (level < GameConfig.GameBack.Effect.Length - 1)
                {
                    // Percentages are cast to int, so fractions are dropped, not rounded.
                    desc = (int)(GameConfig.GameBack.Effect[level + 1] * 100) + "%" + string.Format(LanguageBase.GetString(501), ((int)(GameConfig.GameBack.Effect[level] * 100)).ToString());
                    ui_back.FindChild("money").gameObject.GetComponent<Text>().text = GameConfig.GameBack.Cost[i][level+1].ToString();

                    // A -1 price caps the entry before the end of Effect: the row shows "???" and
                    // string 502, and loses its button, so UpgradeBack can't be reached for it.
                    if (GameConfig.GameBack.Cost[i][level + 1] == -1)       // -1表示已经学习到最高级
                    {
                        ui_back.FindChild("money").gameObject.GetComponent<Text>().text = "???";
                        ui_back.FindChild("Button").gameObject.SetActive(false);
                        ui_back.FindChild("toplevel").gameObject.GetComponent<Text>().text = LanguageBase.GetString(502);
                    }

                }
                else
                {
                    // At the last Effect index only the current percent is shown, the price reads
                    // "--" and the button is hidden.
                    desc = ((int)(GameConfig.GameBack.Effect[level] * 100)).ToString() + "%";
                    ui_back.FindChild("money").gameObject.GetComponent<Text>().text = "--";
                    ui_back.FindChild("Button").gameObject.SetActive(false);
                }
                ui_back.FindChild("desc").gameObject.GetComponent<Text>().text = LanguageBase.GetString(503)+desc;

                // The clone is shown only after its text and icon are filled.
                ui_back.gameObject.SetActive(true);
            }
        }
        else
        {
            // Same build as the GameBack branch, but it reads GameConfig.GameType and
            // GameTypeLevel into the scroll_type grid from its "type" template.
            for (int i = 0; i < GameConfig.GameType.Name.Length; ++i)
            {
                /**** 克隆Transform到scroll view ****/
                Transform ui_scroll = UI_upgradeBackType.FindChild("window").FindChild("scroll_type").FindChild("grid");
                int level = GameData.Player.GameTypeLevel[i];     // 获取学习等级 
                // 克隆前获取数据

                Transform ui_type = Instantiate(ui_scroll.FindChild("type"));
                ui_type.SetParent(ui_scroll, false);

                ui_type.gameObject.GetComponent<OptionData>().ID = i;
                ui_type.FindChild("Button").gameObject.GetComponent<OptionData>().ID = i;

                // 加载图标
                Texture2D icon = (Texture2D)Resources.Load(GameConfig.GameType.IconPath[i]);
                Sprite sp = Sprite.Create(icon, new Rect(new Vector2(0f, 0f), new Vector2(icon.width, icon.height)), new Vector2(0.5f, 0.5f));
                ui_type.FindChild("icon").gameObject.GetComponent<Image>().sprite = sp;

                // 技能属性
                ui_type.FindChild("icon").FindChild("name").gameObject.GetComponent<Text>().text = LanguageBase.GetString(GameConfig.GameType.Name[i]);
                ui_type.FindChild("icon").FindChild("level").gameObject.GetComponent<Text>().text = "Lv." + level;

                string desc = string.Empty;
                if (level < GameConfig.GameType.Effect.Length - 1)
                {
                    desc = (int)(GameConfig.GameType.Effect[level + 1] * 100) + "%" + string.Format(LanguageBase.GetString(501), ((int)(GameConfig.GameType.Effect[level] * 100)).ToString());
                    ui_type.FindChild("money").gameObject.GetComponent<Text>().text = GameConfig.GameType.Cost[i][level + 1].ToString();
                    if (GameConfig.GameType.Cost[i][level + 1] == -1)       // -1表示已经学习到最高级
                    {
                        ui_type.FindChild("money").gameObject.GetComponent<Text>().text = "???";
                        ui_type.FindChild("Button").gameObject.SetActive(false);
                        ui_type.FindChild("toplevel").gameObject.GetComponent<Text>().text = LanguageBase.GetString(502);
                    }
                        
                }
                else
                {
                    desc = ((int)(GameConfig.GameType.Effect[level] * 100)).ToString() + "%";
                    ui_type.FindChild("money").gameObject.GetComponent<Text>().text = "--";
                    ui_type.FindChild("Button").gameObject.SetActive(false);
                }
                ui_type.FindChild("desc").gameObject.GetComponent<Text>().text = LanguageBase.GetString(503)+desc;

                ui_type.gameObject.SetActive(true);
            }
        }

	}

	// 关闭窗口
	public void CloseWindow() {

        Transform ui_scroll_back = UI_upgradeBackType.FindChild("window").FindChild("scroll_back").FindChild("grid");
        Transform ui_scroll_type = UI_upgradeBackType.FindChild("window").FindChild("scroll_type").FindChild("grid");

		UI_upgradeBackType.gameObject.SetActive (false);

        // 清理克隆UI
        // back
        foreach (Transform view in ui_scroll_back)
        {
            // Unity defers Destroy to the end of the frame, so destroying children while
            // enumerating the grid skips none of them.
            int id = view.gameObject.GetComponent<OptionData>().ID;
            // 删除非模板
            if (id != -99)
                GameObject.Destroy(view.gameObject);
        }
        // type
        foreach (Transform view in ui_scroll_type)
        {
            int id = view.gameObject.GetComponent<OptionData>().ID;
            // 删除非模板
            if (id != -99)
                GameObject.Destroy(view.gameObject);
        }
        // Hides the close button so the next OpenWindow can reveal it after its delay.
        UI_upgradeBackType.FindChild("btn_back").gameObject.SetActive(false);
    }

    // 清理预制
    void Remove()
    {
        // Back
        Transform ui_scroll_back = UI_upgradeBackType.FindChild("window").FindChild("scroll_back").FindChild("grid");
        // Same clone cleanup as CloseWindow, but it leaves the window and the close button as they
        // are.
        Transform ui_scroll_type = UI_upgradeBackType.FindChild("window").FindChild("scroll_type").FindChild("grid");
        foreach (Transform view in ui_scroll_back)
        {
            int id = view.gameObject.GetComponent<OptionData>().ID;
            if (id != -99)
                GameObject.Destroy(view.gameObject);
        }
        // Type
        foreach (Transform view in ui_scroll_type)
        {
            int id = view.gameObject.GetComponent<OptionData>().ID;
            // 删除非模板
            if (id != -99)
                GameObject.Destroy(view.gameObject);
        }
    }
    
    /********** UI 行为 ************/

	// 升级背景
	public void UpgradeBack(GameObject btn) {

        // 获取升级选项
        int id = btn.gameObject.GetComponent<OptionData>().ID;
        // 获取升级所需
        int cost = GameConfig.GameBack.Cost[id][GameData.Player.GameBackLevel[id] + 1];
        // 检查点数
        if (GameData.Player.Exp < cost)
        {
            string str = LanguageBase.GetString(504);
            systemMsg.Msg(str);
            return;
        }
        else
        {
            // 扣费
            GameData.Player.Exp -= cost;
            // The spend and level rise are committed before the three-second wait, so they stand
            // whatever happens to the window meanwhile.
            GameData.Player.GameBackLevel[id] = GameData.Player.GameBackLevel[id] + 1;
            // 刷新money
            money.text = GameData.Player.Exp.ToString();

            // 开始升级，同时锁定其他操作
            string str = LanguageBase.GetString(505);
            GameLogic.OpenDoingMsg(str);
            // The busy message from OpenDoingMsg stays up until Msg_FinishLearn1, invoked by name
            // three seconds later, calls CloseDoingMsg.
            Invoke("Msg_FinishLearn1", 3);
        }
	}

	// 升级类型
	public void UpgradeType(GameObject btn) {

        // 获取升级选项
        int id = btn.gameObject.GetComponent<OptionData>().ID;
        // 获取升级所需
        int cost = GameConfig.GameType.Cost[id][GameData.Player.GameTypeLevel[id] + 1];
        // 检查点数
        if (GameData.Player.Exp < cost)
        {
            string str = LanguageBase.GetString(504);
            systemMsg.Msg(str);
            return;
        }
        else
        {
            // 扣费
            GameData.Player.Exp -= cost;
            // Same flow as UpgradeBack, using the GameType tables and finishing through
            // Msg_FinishLearn2.
            GameData.Player.GameTypeLevel[id] = GameData.Player.GameTypeLevel[id] + 1;
            // 刷新money
            money.text = GameData.Player.Exp.ToString();

            // 开始升级，同时锁定其他操作
            string str = LanguageBase.GetString(505);
            GameLogic.OpenDoingMsg(str);
            Invoke("Msg_FinishLearn2", 3);
        }
	}

    void Msg_FinishLearn1()
    {
        GameLogic.CloseDoingMsg();
        string str = LanguageBase.GetString(506);
        systemMsg.Msg(str);

        // 刷新
        Remove();
        // Reopens on the GameBack tab so the row shows the raised level and next price; OpenWindow
        // runs Remove again and restarts the close-button delay.
        OpenWindow(1);
    }
    void Msg_FinishLearn2()
    {
        GameLogic.CloseDoingMsg();
        string str = LanguageBase.GetString(506);
        systemMsg.Msg(str);

        // 刷新
        Remove();
        // Any value other than 1 reopens the GameType tab.
        OpenWindow(2);
    }
}
