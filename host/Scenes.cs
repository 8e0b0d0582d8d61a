// The menu and game scenes, built in code in place of Unity's scene files: the objects that the
// scripts' public fields point at, each script on an active object, every field wired. What the
// scripts only look up by name is made by the stand-in when they ask for it.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the menu and game scenes object by object. Each builder runs inside Runtime.LoadScene
/// after the old roots are cleared, so every Add, Hidden and field assignment below lands in the
/// freshly loaded scene.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// This must run before the first Runtime.LoadScene or SceneManager.LoadSceneAsync, because
	/// LoadScene indexes SceneManager.Scenes by name and a Dictionary indexer throws on a name that
	/// has no builder.
	/// </summary>
	public static void Register()
	{
		SceneManager.Scenes["menu"] = BuildMenu;
		SceneManager.Scenes["game"] = BuildGame;
	}

	// The object at that path (Root/child/child), made when missing.
	static Transform At(string path)
	{
		// A split count of 2 keeps everything after the first slash together.
		// 'Canvas/menu1/btn_start/Text' gives the root 'Canvas' and the single path
		// 'menu1/btn_start/Text', which FindChild then resolves below that root.
		string[] parts = path.Split(new char[] { '/' }, 2);
		Transform root = GameObject.Find(parts[0]).transform;
		return parts.Length == 1 ? root : root.FindChild(parts[1]);
	}

	/// <summary>
	/// Deactivating matters to the frame loop: Runtime.Scripts only returns scripts on objects
	/// active in the hierarchy. Nothing under a hidden panel gets Start or Update until some script
	/// activates it, and the panel is returned so it can go into a script's UI field.
	/// </summary>
	static Transform Hidden(string path)
	{
		Transform t = At(path);
		t.gameObject.SetActive(false);
		return t;
	}

	static T Add<T>(string path) where T : Component
	{
		return At(path).gameObject.AddComponent<T>();
	}

	// A list template: inactive, with OptionData ID -99.
	static Transform Template(string path)
	{
		// The template is inactive, so it is not shown itself. Runtime.Clone copies activeSelf, so
		// every copy made from it also starts inactive until something activates it.
		Transform t = Hidden(path);
		t.gameObject.AddComponent<OptionData>().ID = -99;
		return t;
	}

	/// <summary>
	/// Both builders call this, so each scene gets one SystemMsg whose UI is its own object and
	/// whose SysMsg is the hidden tip child. In the game scene this one instance is handed to
	/// GameLogic, ChooseGameType, UpgradeBackType and UpgradeSkill.
	/// </summary>
	static SystemMsg AddSystemMsg()
	{
		SystemMsg sysmsg = Add<SystemMsg>("Canvas/sysmsg");
		sysmsg.UI = At("Canvas/sysmsg");
		sysmsg.SysMsg = Hidden("Canvas/sysmsg/tip");
		return sysmsg;
	}

	/// <summary>
	/// Menu sits on Canvas, which is left active, so it starts in the first frame while the panels
	/// it controls begin hidden. Each Language component gets the string id of the text it shows.
	/// </summary>
	static void BuildMenu()
	{
		Add<LanguageBase>("LanguageBase");
		Menu menu = Add<Menu>("Canvas");
		menu.sysmsg = AddSystemMsg();
		menu.menu1 = Hidden("Canvas/menu1");
		Add<Language>("Canvas/menu1/btn_start/Text").uiString_id = 332;
		menu.menu2 = Hidden("Canvas/menu2");
		Add<Language>("Canvas/menu2/btn_continue/Text").uiString_id = 333;
		Add<Language>("Canvas/menu2/btn_restart/Text").uiString_id = 334;
		menu.newgameUI = Hidden("Canvas/newgameUI");
		menu.nameUI = At("Canvas/newgameUI/nameUI");
		At("Canvas/newgameUI/nameUI/input/Text").GetComponent<Text>();
		menu.roleUI = Hidden("Canvas/newgameUI/selectrole");
		menu.newplayerMsg = Hidden("Canvas/newplayerMsg");
		menu.title = At("Canvas/title");
		Hidden("Canvas/title/text_name1");
		Hidden("Canvas/title/text_name2");
		menu.LanguageUI = Hidden("Canvas/LanguageUI");
		Template("Canvas/LanguageUI/window/scroll/grid/lan");
		Hidden("Canvas/changescene");
	}

	/// <summary>
	/// Most scripts go on the Scripts object, which stays active, and each receives its panel as a
	/// hidden Transform. The scripts start in the first frame while their windows begin closed.
	/// </summary>
	static void BuildGame()
	{
		Add<LanguageBase>("Scripts");
		At("Canvas");
		At("sceneUI/Canvas/Ani");
		At("Scene");
		SystemMsg sysmsg = AddSystemMsg();
		// The experience Text is kept in exp because UpgradeBackType and UpgradeSkill both receive
		// it as their money field below.
		Text exp = At("Canvas/information/Exp/Text").GetComponent<Text>();
		exp.text = "0";
		At("Canvas/goal/img_goal/num").GetComponent<Text>().text = "0";
		Hidden("Canvas/btn_achieve/alldone");
		Hidden("Canvas/doingSomething");
		Hidden("Canvas/changescene");
		foreach (string device in new string[] { "PC_2", "zhiwu", "youxiji", "jita", "shouban" })
			Hidden("Scene/" + device);

		NewsTip newsTip = Add<NewsTip>("Canvas/newsTip");
		newsTip.UI = At("Canvas/newsTip");
		newsTip.Tip_news = Hidden("Canvas/newsTip/news");
		newsTip.Tip_achievement = Hidden("Canvas/newsTip/achievement");
		SystemTip systemTip = Add<SystemTip>("Canvas/systemTip");
		// SystemTip's UI is its own object, so deactivating that object also keeps the SystemTip
		// script from starting until the tip is shown.
		systemTip.UI_systemTip = systemTip.transform;
		systemTip.gameObject.SetActive(false);

		// GameLogic gets the shared SystemMsg and NewsTip plus each dialog script, all added to
		// the same Scripts object. devResult.chooseArt is set to the same ChooseArt instance that
		// GameLogic holds.
		GameLogic logic = Add<GameLogic>("Scripts");
		logic.systemMsg = sysmsg;
		logic.newsTip = newsTip;
		logic.devFinish = Add<DevFinish>("Scripts");
		logic.devFinish.UI_devFinish = Hidden("Canvas/devFinish");
		logic.gameover = Add<GameOver>("Scripts");
		logic.gameover.UI_gameOver = Hidden("Canvas/gameOver");
		logic.chooseArt = Add<ChooseArt>("Scripts");
		logic.chooseArt.UI_chooseArt = Hidden("Canvas/chooseArt");
		logic.designResult = Add<ShowDesignResult>("Scripts");
		logic.designResult.UI_showDesignResult = Hidden("Canvas/designResult");
		logic.devResult = Add<ShowDevResult>("Scripts");
		logic.devResult.UI_showDevResult = Hidden("Canvas/devResult");
		logic.devResult.chooseArt = logic.chooseArt;
		// This expands to five hidden objects, from 'Canvas/devResult/quwei/Record' to
		// 'Canvas/devFinish/yishu/Record'.
		foreach (string record in new string[] { "devResult/quwei", "devResult/chuangyi", "devFinish/quwei", "devFinish/chuangyi", "devFinish/yishu" })
			Hidden("Canvas/" + record + "/Record");
		logic.DevState = Hidden("Canvas/devState");
		logic.Slider_progress = Add<Slider>("Canvas/devState/progress");
		logic.SellingInfo = Hidden("Canvas/sellingInfo");
		logic.Role = At("Scene/role");
		// When it starts, RoleAni stores this object's Animator in a static field, and its static
		// trigger methods act on that Animator.
		Add<RoleAni>("Scene/role");
		logic.BackGround = At("Scene/background");
		logic.Award = At("Canvas/btn_award/icon");
		logic.NewPlayerTip = Hidden("Canvas/newPlayerTip");
		logic.ImgMake = At("Scene/imgMake");

		ChooseGameType choose = Add<ChooseGameType>("Scripts");
		choose.UI_chooseGameType = Hidden("Canvas/chooseGameType");
		choose.sysmsg = sysmsg;
		Hidden("Canvas/chooseGameType/btn_back");
		// For 'back' this hides 'Canvas/chooseGameType/window/choices/scroll_back' and makes
		// 'scroll_back/grid/back' a template; gametype and devtype follow the same pattern.
		foreach (string scroll in new string[] { "back", "gametype", "devtype" })
		{
			Hidden("Canvas/chooseGameType/window/choices/scroll_" + scroll);
			Template("Canvas/chooseGameType/window/choices/scroll_" + scroll + "/grid/" + scroll);
		}
		foreach (string window in new string[] { "choices", "traitPoints", "createname" })
			Hidden("Canvas/chooseGameType/window/" + window);
		At("Canvas/chooseGameType/window/createname/input/Text").GetComponent<Text>();

		Add<ShowGrade>("Scripts").UI_showGrade = Hidden("Canvas/showGrade");
		Hidden("Canvas/showGrade/btn_back");

		Add<GameList>("Scripts").UI_gamelist = Hidden("Canvas/gameList");
		Template("Canvas/gameList/window/scroll/grid/game");
		Template("Canvas/gameList/window/scroll_all/grid/game");
		Add<Language>("Canvas/gameList/window/Tip").uiString_id = 407;
		Hidden("Canvas/gameList/window/gameinfo");
		Hidden("Canvas/gameList/btn_back");

		Add<MarketGameList>("Scripts").UI_gamelist = Hidden("Canvas/marketGameList");
		Template("Canvas/marketGameList/window/scroll/grid/game");
		// The share button is hidden inside the template, so copies made from it carry the button
		// hidden as well.
		Hidden("Canvas/marketGameList/window/scroll/grid/game/btn_share");
		Hidden("Canvas/marketGameList/window/gameinfo");
		Hidden("Canvas/marketGameList/btn_back");

		Add<News>("Scripts").UI_news = Hidden("Canvas/news");
		Template("Canvas/news/window/scroll/grid/news");
		Hidden("Canvas/news/window/scroll/grid/news/new");
		Hidden("Canvas/news/btn_back");

		UpgradeBackType upgrade = Add<UpgradeBackType>("Scripts");
		upgrade.UI_upgradeBackType = Hidden("Canvas/upgradeBackType");
		upgrade.systemMsg = sysmsg;
		upgrade.money = exp;
		// The Button inside the template gets its own OptionData, separate from the one with ID
		// -99 that Template puts on the template root in the next line.
		Add<OptionData>("Canvas/upgradeBackType/window/scroll_back/grid/back/Button");
		Template("Canvas/upgradeBackType/window/scroll_back/grid/back");
		Add<OptionData>("Canvas/upgradeBackType/window/scroll_type/grid/type/Button");
		Template("Canvas/upgradeBackType/window/scroll_type/grid/type");
		Hidden("Canvas/upgradeBackType/btn_back");

		UpgradeSkill skill = Add<UpgradeSkill>("Scripts");
		skill.UI_upgradeSkill = Hidden("Canvas/upgradeSkill");
		skill.systemMsg = sysmsg;
		skill.money = exp;
		// firstSkill holds each tab's first skill id followed by the next tab's start, so tab t
		// covers ids firstSkill[t] to firstSkill[t+1] - 1. The final entry, the length of
		// PlayerSkill.Name, closes the 'other' tab.
		string[] tabs = new string[] { "design", "program", "art", "other" };
		int[] firstSkill = new int[] { 0, 10, 20, GameDefine.deviceSkillIndex, GameConfig.PlayerSkill.Name.Length };
		for (int tab = 0; tab < tabs.Length; tab++)
		{
			// A tab's first skill sits at '<tab>/skill' and the others at '<tab>/skill<id>'. In
			// the program tab, id 10 is at 'program/skill' and id 11 at 'program/skill11', and
			// each OptionData carries its id.
			for (int id = firstSkill[tab]; id < firstSkill[tab + 1]; id++)
				Add<OptionData>("Canvas/upgradeSkill/window/" + tabs[tab] + "/" + (id == firstSkill[tab] ? "skill" : "skill" + id)).ID = id;
			At("Canvas/upgradeSkill/window/" + tabs[tab] + "/img_sel_skill");
		}

		ShareAward share = Add<ShareAward>("Scripts");
		share.UI_award = Hidden("Canvas/shareAward");
		share.UI_share = Hidden("Canvas/share");
		Add<PayUI>("Scripts").UI_Pay = Hidden("Canvas/pay");
		// chooseAD, Win and Award sit on their own active panel objects with only the window child
		// hidden, so their scripts start and update while the window stays closed.
		Add<chooseAD>("Canvas/chooseAD").UI_chooseAD = Hidden("Canvas/chooseAD/window");
		At("Canvas/chooseAD/window/img_back/0");
		At("Canvas/chooseAD/window/img_back/1");
		Add<Win>("Canvas/win").UI_Win = Hidden("Canvas/win/window");
		Add<Award>("Canvas/award").UI_award = Hidden("Canvas/award/window");
	}
}
