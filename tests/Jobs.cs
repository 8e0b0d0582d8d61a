/*
 * Plays the game through Host one typed line at a time and checks the scene texts, active objects
 * and GameData afterward. Each test inherits Base, whose constructor points PlayerPrefs at a new
 * temp file, loads GameData and starts the menu scene. Run feeds lines to Host.Run and keeps their
 * printed output in Shown, which Saw searches. Enter and Publish chain the player steps that most
 * tests need before their own checks. Tests run one at a time because GameData and
 * GameLogic.TimeGo are static.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test per thing a player does, played through the host's scenes.
public class Jobs : Base
{
	/// <summary>
	/// Host.Resolve splits paths on '/', so these prefixes take a child name. Grid ends in
	/// "scroll_" and takes a list name: Grid + "back/grid/back(Clone)[1]" is the second clone named
	/// back(Clone) in that grid, counted from 0.
	/// </summary>
	const string Choice = "Canvas/chooseGameType/window/img_choice/";
	const string Grid = "Canvas/chooseGameType/window/choices/scroll_";

	[Fact]
	public void NewGame()
	{
		// CreateName is tapped before any type line, so the test expects message 500 and no role
		// picker.
		Run("Menu.OpenNewGameUI", "Menu.CreateName Canvas/newgameUI/nameUI/input/Text");
		Saw(S(500));
		Assert.False(Active("Canvas/newgameUI/selectrole"));
		Run("type Canvas/newgameUI/nameUI/input/Text \"Moon\"", "Menu.CreateName Canvas/newgameUI/nameUI/input/Text");
		// The three role names are string ids 329, 330 and 331, in order.
		for (int i = 0; i < 3; i++)
			Assert.Equal(S(329 + i), T("Canvas/newgameUI/selectrole/role_" + i + "/name"));
		// wait 1.2 runs 12 frames. When a frame ends with a pending scene, Host.Frame prints it,
		// clears its seen texts and runs one more frame, so the game scene's Start calls have run
		// before the checks.
		Run("Menu.SelectRole 2", "wait 1.2");
		Assert.Equal("Moon", T("Canvas/information/img_name/Name"));
		Assert.Equal(GameDefine.startMoney.ToString(), T("Canvas/information/Money/Text"));
		Assert.Equal(2, GameData.Player.Role);
	}

	[Fact]
	public void Continue()
	{
		// The second StartMaking begins game 2 and is left unfinished, so the save holds a
		// published game and one in progress.
		Enter();
		Publish();
		Run("ChooseGameType.OpenWindow 0", "ChooseGameType.StartMaking", "wait 1");
		// Dawn moves the clock, so the comparison below also covers a time set by hand.
		Dawn();
		// Json uses IncludeFields, so public fields are compared as well as properties.
		string player = Json(GameData.Player), world = Json(GameData.World);
		Run("GameLogic.ButtonClick_EnterMenu", "wait 1.2");
		// Reopen sets PLAYERPREFS to another path and touches HasKey, so the Values getter drops
		// its cached dictionary. Setting the path back forces a fresh read of the saved file, and
		// GameData.Load and Host.Start then run as at program start.
		Reopen();
		Assert.True(Active("Canvas/menu2"));
		Assert.Equal(player, Json(GameData.Player));
		Assert.Equal(world, Json(GameData.World));
		Run("Menu.ButtonClick_EnterGame", "wait 1");
		Assert.Equal(Json(GameData.Player), player);
		Assert.Equal("Moon", T("Canvas/information/img_name/Name"));
		Assert.Equal(GameData.Player.Money.ToString(), T("Canvas/information/Money/Text"));
		Assert.Equal(GameData.Player.Exp.ToString(), T("Canvas/information/Exp/Text"));
		// Only the published game is listed. The unfinished one keeps cur_GameId 2 and resumes:
		// devState is visible again after four frames.
		Assert.Equal(new[] { 1 }, GameData.GetGameList());
		Assert.Equal(2, GameData.Player.cur_GameId);
		Run("wait 0.4");
		Assert.True(Active("Canvas/devState"));
	}

	[Fact]
	public void Restart()
	{
		Enter();
		Run("GameLogic.ButtonClick_EnterMenu", "wait 1.2");
		// Five taps each show message 499 formatted with the taps left (5 down to 1) and keep the
		// new game UI hidden. The sixth tap clears the save.
		for (int left = 5; left > 0; left--)
		{
			Run("Menu.Restart");
			Saw(string.Format(S(499), left));
			Assert.False(Active("Canvas/newgameUI"));
		}
		Run("Menu.Restart");
		Assert.True(Active("Canvas/newgameUI"));
		Assert.False(PlayerPrefs.HasKey("PlayerMoney"));
		Assert.Equal(string.Empty, GameData.Player.Name);
	}

	[Fact]
	public void Language()
	{
		Run("Menu.OpenLanguageUI");
		// The four language names are expected in this order under the grid.
		string[] names = { "简体中文", "繁體中文", "English", "日本語" };
		for (int i = 0; i < 4; i++)
			Assert.Equal(names[i], T("Canvas/LanguageUI/window/scroll/grid/lan(Clone)[" + i + "]/name"));
		// Tap converts the path argument by the method's parameter type: to a GameObject, or
		// otherwise to that object's Text.
		Run("LanguageBase.SetLanguage1 Canvas/LanguageUI/window/scroll/grid/lan(Clone)[2]", "Menu.CloseLanguageUI");
		// Host.Run runs a frame after the tap, and EndFrame has removed destroyed objects by then,
		// so no clone is left.
		Assert.DoesNotContain(Runtime.Objects(), o => o.name == "lan(Clone)");
		Run("Menu.ReloadScene");
		// Language 2 is the third name in the list above. After a scene load Host clears its seen
		// texts, so every Text is printed again and Saw finds the start button.
		Saw("Canvas/menu1/btn_start/Text = " + LanguageBase.Languages[2][332]);
	}

	[Fact]
	public void Rate()
	{
		Run("Menu.Score");
		// Score logs the line it would open, and Host.Flush adds logged lines to the output.
		Assert.Contains("open url: itms-apps://", Shown);
	}

	[Fact]
	public void Clock()
	{
		Enter();
		// The clock is set so that four frames later the shown year, month and week read 2, 1 and
		// 1.
		GameData.World.Time = new[] { 1, 12, 4, 10, 9 };
		Run("wait 0.4");
		Assert.Equal(new[] { "2", "1", "1" }, new[] { "year", "month", "week" }.Select(p => T("Canvas/information/Time/" + p)));
		Slider week = Go("Canvas/information/Slider").GetComponent<Slider>();
		float before = week.value;
		Animator clouds = Go("Scene/background/clouds").GetComponent<Animator>();
		Run("wait 1");
		Assert.True(week.value > before);
		Assert.Equal(GameData.World.DayTime, clouds.GetInteger("daytime"));
		Assert.True(Go("Scene/background/bg").GetComponent<Animator>().GetBool("tonight"));
		// While the ad window is open World.Time must not move. It must move again once the window
		// is closed.
		Run("chooseAD.OpenWindow", "wait 1");
		string paused = string.Join(",", GameData.World.Time);
		Run("wait 1");
		Assert.Equal(paused, string.Join(",", GameData.World.Time));
		Run("chooseAD.CloseWindow", "wait 1");
		Assert.NotEqual(paused, string.Join(",", GameData.World.Time));
	}

	[Fact]
	public void PlanGame()
	{
		Enter();
		Run("ChooseGameType.OpenWindow 0");
		Assert.Equal(S(GameConfig.GameBack.Name[0]), T(Choice + "txt_back/back"));
		Assert.Equal(S(GameConfig.GameType.Name[0]), T(Choice + "txt_gametype/gametype"));
		Assert.Equal(S(311), T(Choice + "txt_devtype/devtype"));
		Assert.Equal(S(316), T(Choice + "txt_platform/platform"));
		Assert.Equal(S(493), T(Choice + "txt_name"));
		Run("ChooseGameType.OpenWindow 1");
		// The fourth background entry shows string 494 in its level text.
		Assert.Equal(S(494), T(Grid + "back/grid/back(Clone)[3]/level"));
		Run("ChooseGameType.Select_GameBack " + Grid + "back/grid/back(Clone)[1]",
			"ChooseGameType.OpenWindow 2", "ChooseGameType.Select_GameType " + Grid + "gametype/grid/gametype(Clone)[2]",
			"ChooseGameType.OpenWindow 3", "ChooseGameType.Select_GameDevType " + Grid + "devtype/grid/devtype(Clone)[2]");
		Assert.Equal(S(1), T(Choice + "txt_back/back"));
		Assert.Equal(S(31), T(Choice + "txt_gametype/gametype"));
		Assert.Equal(S(312), T(Choice + "txt_devtype/devtype"));
		// After these trait taps and the confirm, the first trait reads 2 and the stored points
		// are {2,0,0}.
		Run("ChooseGameType.OpenWindow 4", "ChooseGameType.ChangeTraitPoint 1", "ChooseGameType.ChangeTraitPoint 1",
			"ChooseGameType.ChangeTraitPoint 2", "ChooseGameType.ChangeTraitPoint -2", "ChooseGameType.ConfirmChangeTraitPoint");
		Assert.Equal("2", T(Choice + "trait/Image0/txt_0"));
		Assert.Equal(new[] { 2, 0, 0 }, GameData.Player.cur_GameTraitPoints);
		// The second rename types an empty text, and the name stays "Star".
		Run("ChooseGameType.OpenWindow 5", "type Canvas/chooseGameType/window/createname/input/Text \"Star\"", "ChooseGameType.CreateName Canvas/chooseGameType/window/createname/input/Text",
			"ChooseGameType.OpenWindow 5", "type Canvas/chooseGameType/window/createname/input/Text \"\"", "ChooseGameType.CreateName Canvas/chooseGameType/window/createname/input/Text");
		Assert.Equal("Star", T(Choice + "txt_name"));
		// The first StartMaking shows 498, closes the window and stores the choices. A second one
		// shows 497.
		Run("ChooseGameType.StartMaking");
		Saw(S(498));
		Assert.False(Active("Canvas/chooseGameType"));
		Assert.Equal(("Star", 1, 1, 2, 2), (GameData.Player.cur_GameName, GameData.Player.cur_GameId, GameData.Player.cur_GameBack, GameData.Player.cur_GameType, GameData.Player.cur_GameDevType));
		Run("ChooseGameType.StartMaking");
		Saw(S(497));
	}

	[Fact]
	public void Develop()
	{
		Enter();
		Run("ChooseGameType.OpenWindow 0", "ChooseGameType.StartMaking", "wait 1");
		// Development shows state 449 and advances curProgress within ten frames.
		Assert.Equal(S(449), T("Canvas/devState/state"));
		Assert.True(GameData.Player.curProgress > 0);
		Until("Canvas/designResult");
		Assert.Equal(S(448) + "： " + GameData.Player.cur_Game_Scores[0], T("Canvas/designResult/quwei/Text"));
		// While the design result is open, progress must stay frozen.
		float progress = GameData.Player.curProgress;
		Run("wait 1");
		Assert.Equal(progress, GameData.Player.curProgress);
		Run("ShowDesignResult.CloseWindow", "wait 1");
		Assert.Equal(S(450), T("Canvas/devState/state"));
		Until("Canvas/devResult");
		Assert.StartsWith(GameData.Player.cur_Game_Scores[1].ToString(), T("Canvas/devResult/chuangyi/Text"));
		Run("ShowDevResult.CloseWindow");
		Assert.True(Active("Canvas/chooseArt"));
		// -1 picks the in-house art option, as in Base.Publish.
		Run("GameLogic.ChooseArttype -1", "wait 1");
		Assert.Equal(S(451), T("Canvas/devState/state"));
		Animator role = Go("Scene/role").GetComponent<Animator>();
		Assert.True(role.GetBool("work") && role.GetBool("worktosleep"));
		// AccelerateDeving opens devFinish within the same line's single frame.
		Run("GameLogic.AccelerateDeving");
		Assert.True(Active("Canvas/devFinish"));
	}

	[Fact]
	public void ChooseArt()
	{
		Enter();
		Run("ChooseGameType.OpenWindow 0", "ChooseGameType.StartMaking");
		// Progress is set just below progress_2 so that devResult comes quickly.
		GameData.Player.curProgress = GameDefine.progress_2 - 0.5f;
		Until("Canvas/devResult");
		Run("ShowDevResult.CloseWindow");
		// Time stops while art is chosen, and picking -1 leaves Money unchanged.
		Assert.False(GameLogic.TimeGo);
		for (int i = 0; i < 3; i++)
			Assert.Equal(GameConfig.Art.Cost[i].ToString(), T("Canvas/chooseArt/art" + i + "/cost"));
		int money = GameData.Player.Money;
		Run("GameLogic.ChooseArttype -1");
		Assert.False(Active("Canvas/chooseArt"));
		Assert.True(GameLogic.TimeGo);
		Assert.Equal(money, GameData.Player.Money);
		Until("Canvas/devFinish");
		// The art score text starts with the integer part of scoreBase.
		Assert.StartsWith(((int)GameDefine.scoreBase).ToString(), T("Canvas/devFinish/yishu/Text"));
	}

	[Fact]
	public void FinishAndPublish()
	{
		Enter();
		Run("ChooseGameType.OpenWindow 0", "type Canvas/chooseGameType/window/createname/input/Text \"Star\"",
			"ChooseGameType.CreateName Canvas/chooseGameType/window/createname/input/Text", "ChooseGameType.StartMaking");
		Until("Canvas/designResult");
		Run("ShowDesignResult.CloseWindow");
		Until("Canvas/devResult");
		Run("ShowDevResult.CloseWindow", "GameLogic.ChooseArttype -1");
		Until("Canvas/devFinish");
		// Takes the first space-separated word of each result text, which must equal the stored
		// scores in order.
		string[] shown = new[] { "quwei", "chuangyi", "yishu" }.Select(p => T("Canvas/devFinish/" + p + "/Text").Split(' ')[0]).ToArray();
		Assert.Equal(GameData.Player.cur_Game_Scores.Select(s => s.ToString()), shown);
		Run("DevFinish.CloseWindow", "ShowGrade.OpenWindow");
		Assert.Contains(T("Canvas/showGrade/window/averageGrade/grade"), GameDefine.grades);
		for (int i = 0; i < 4; i++)
			Assert.Equal(S(GameConfig.Publish.Name[i]), T("Canvas/showGrade/window/img_back/publish" + i + "/name"));
		Run("GameLogic.StartPublish", "ShowGrade.CloseWindow");
		Saw(S(446));
		Assert.Equal("Star", T("Canvas/sellingInfo/Name/Text"));
		// Publishing clears cur_GameId to -1. The next plan then gets id 2.
		Assert.Equal(-1, GameData.Player.cur_GameId);
		Run("ChooseGameType.OpenWindow 0", "ChooseGameType.StartMaking");
		Saw(S(498));
		Assert.Equal(2, GameData.Player.cur_GameId);
	}

	[Fact]
	public void Sell()
	{
		Enter();
		Publish();
		int money = GameData.Player.Money;
		// wait 3.6 runs 36 frames, after which exactly the first sale of game 1 is expected:
		// players, earnings and Record all equal its first increments.
		Dawn();
		Run("wait 3.6");
		int[] players = GameData.GetGamePlayer(1);
		Assert.Equal(GameData.GamePlayerIncrease0(1)[0] + GameData.GamePlayerIncrease1(1)[0] + GameData.GamePlayerIncrease2(1)[0], players.Sum());
		Assert.Equal(players.Sum().ToString(), T("Canvas/sellingInfo/Player/Text"));
		Assert.Equal(GameData.GetGameEarnings(1).ToString(), T("Canvas/sellingInfo/Money/Text"));
		Assert.Equal(money + GameData.GameEarningIncrease(1)[0], GameData.Player.Money);
		Assert.Equal(players.Sum(), GameData.Player.Record[1]);
		int supporters = GameData.Player.MainPlayer;
		// Setting the clock to this date makes the next frames end the sales window and add the
		// game's supporters to MainPlayer.
		GameData.World.Time = new[] { 1, 2, 1, 1, 1 };
		Run("wait 0.4");
		Assert.False(Active("Canvas/sellingInfo"));
		Assert.Equal(supporters + GameData.GetGameMainPlayer(1), GameData.Player.MainPlayer);
		Assert.Equal(GameData.Player.MainPlayer.ToString(), T("Canvas/goal/img_goal/num"));
		// The goal bar is MainPlayer / 1000 capped at 1. For example, 250 supporters give 0.25.
		Assert.Equal(System.Math.Min(1f, GameData.Player.MainPlayer / 1000f), Go("Canvas/goal/jindu/jindu0").GetComponent<Slider>().value);
	}

	[Fact]
	public void Promote()
	{
		Enter();
		Publish();
		Run("chooseAD.OpenWindow");
		for (int i = 0; i < 2; i++)
		{
			Assert.Equal(S(GameConfig.AD.Name[i]), T("Canvas/chooseAD/window/img_back/" + i + "/Text"));
			Assert.Equal(GameConfig.AD.Cost[i].ToString(), T("Canvas/chooseAD/window/img_back/" + i + "/cost"));
		}
		int money = GameData.Player.Money;
		// Buying ad 1 shows 457 followed by the ad player count, takes its cost and closes the ad
		// window.
		Run("GameLogic.UseAD 1");
		Saw(S(457) + GameData.GetGameADPlayer(1));
		Assert.True(GameData.GetGameADPlayer(1) > 0);
		Assert.Equal(money - GameConfig.AD.Cost[1], GameData.Player.Money);
		Assert.False(Active("Canvas/chooseAD/window"));
	}

	[Fact]
	public void MonthlyBill()
	{
		Enter();
		// The clock is set so that a monthly bill falls within four frames. The cost is the money
		// lost since startMoney, expected between 1 and monthlyCost × 1.1.
		GameData.World.Time = new[] { 1, 1, 2, 10, 10 };
		Run("wait 0.4");
		int cost = GameDefine.startMoney - GameData.Player.Money;
		Assert.InRange(cost, 1, GameDefine.monthlyCost * 1.1);
		// systemTip(Clone) without an index resolves to the first such clone.
		Assert.Equal(S(462) + cost + S(463), T("Canvas/systemTip(Clone)/txt_tip"));
		Assert.Equal(GameData.Player.Money.ToString(), T("Canvas/information/Money/Text"));
		// Time stays stopped until the tip is closed.
		Assert.False(GameLogic.TimeGo);
		Run("SystemTip.CloseWindow");
		Assert.True(GameLogic.TimeGo);
	}

	[Fact]
	public void MarketAndNews()
	{
		Enter();
		Assert.Contains(string.Format(S(465), S(GameConfig.GameType.Name[GameData.World.yearHotGameType])), GameData.World.News);
		GameData.World.Time = new[] { 1, 1, 2, 1, 1 };
		Run("wait 1");
		// A market game appears as marketIDBase + 22 and is announced with message 464.
		Assert.Contains(GameDefine.marketIDBase + 22, GameData.World.MarketGame);
		Saw(string.Format(S(464), S(GameConfig.MarketGame.Name[22])));
		Run("News.OpenWindow");
		string grid = "Canvas/news/window/scroll/grid/";
		Assert.Equal(GameData.World.News.Last(), T(grid + "news(Clone)[0]/Text"));
		// With no [n], Resolve takes index 0, the same row as news(Clone)[0].
		Assert.True(Active(grid + "news(Clone)/new"));
		// The grid holds one child beyond the news rows.
		Assert.Equal(GameData.World.News.Count + 1, Go(grid.TrimEnd('/')).transform.childCount);
		Run("News.CloseWindow", "MarketGameList.OpenWindow");
		grid = "Canvas/marketGameList/window/scroll/grid/game(Clone)[0]/";
		int top = GameData.GetMarketTopGame(GameDefine.marketTop)[0];
		Assert.Equal(("1", GameData.GetAnyGameName(top), GameData.GetAnyGameCompany(top)), (T(grid + "order"), T(grid + "name"), T(grid + "company")));
		Run("MarketGameList.OpenGameInfo " + grid.TrimEnd('/'));
		Assert.Equal(GameData.GetAnyGameName(top), T("Canvas/marketGameList/window/gameinfo/img_info/txt_name"));
		// After closing and one frame, only that extra news child remains and no market rows are
		// left.
		Run("MarketGameList.CloseWindow", "wait 0.1");
		Assert.Equal(1, Go("Canvas/news/window/scroll/grid").transform.childCount);
		Assert.DoesNotContain(Runtime.Objects(), o => o.name == "game(Clone)");
	}

	[Fact]
	public void MyGames()
	{
		Enter();
		Run("GameList.OpenWindow 1");
		// With no games yet, tab 1 shows its empty tip.
		Assert.True(Active("Canvas/gameList/window/Tip"));
		Run("GameList.CloseWindow");
		Publish();
		Run("GameList.OpenWindow 0");
		string row = "Canvas/gameList/window/scroll_all/grid/game(Clone)";
		// An unnamed game is listed under string 475 with its first grade.
		Assert.Equal((S(475), GameData.GetGameGrade(1)[0]), (T(row + "/name"), T(row + "/grade")));
		Run("GameList.OpenGameInfo " + row);
		string info = "Canvas/gameList/window/gameinfo/img_info/";
		Assert.Equal(S(GameConfig.GameBack.Name[0]), T(info + "txt_back/Text"));
		Assert.Equal(S(316), T(info + "txt_platform/Text"));
		Assert.Equal(GameData.GetGame_Scores(1)[2].ToString(), T(info + "txt_score/score_2"));
		Run("GameList.CloseGameInfo", "GameList.OpenWindow 2");
		Assert.Equal(S(475), T("Canvas/gameList/window/scroll/grid/game(Clone)/name"));
		Assert.False(Active("Canvas/gameList/window/Tip"));
	}

	[Fact]
	public void Study()
	{
		Enter();
		// Exp 150 is enough for background 3, which starts at Lv.0.
		GameData.Player.Exp = 150;
		Run("UpgradeBackType.OpenWindow 1");
		string row = "Canvas/upgradeBackType/window/scroll_back/grid/back(Clone)[3]";
		Assert.Equal(("Lv.0", GameConfig.GameBack.Cost[3][1].ToString()), (T(row + "/icon/level"), T(row + "/money")));
		Run("UpgradeBackType.UpgradeBack " + row + "/Button");
		Assert.Equal(S(505), T("Canvas/doingSomething/msg"));
		// Paying takes effect at once: level 1 and Exp reduced. The finish message 506 and the
		// Lv.1 label come after three seconds of frames.
		Assert.Equal((1, 150 - GameConfig.GameBack.Cost[3][1]), (GameData.Player.GameBackLevel[3], GameData.Player.Exp));
		Run("wait 3");
		Saw(S(506));
		Assert.Equal("Lv.1", T(row + "/icon/level"));
		Run("UpgradeBackType.CloseWindow", "ChooseGameType.OpenWindow 0", "ChooseGameType.OpenWindow 1",
			"ChooseGameType.Select_GameBack " + Grid + "back/grid/back(Clone)[3]");
		// The studied background is then selectable when planning.
		Assert.Equal(S(3), T(Choice + "txt_back/back"));
	}

	[Fact]
	public void Skills()
	{
		Enter();
		GameData.Player.Exp = 500;
		Run("UpgradeSkill.OpenWindow 0");
		Assert.Equal((GameConfig.PlayerSkill.Cost[0].ToString(), S(510)), (T("Canvas/upgradeSkill/window/learn/cost/Text"), T("Canvas/upgradeSkill/window/desc")));
		Run("UpgradeSkill.SelectSkill Canvas/upgradeSkill/window/design/skill1");
		Assert.Equal((GameConfig.PlayerSkill.Cost[1].ToString(), S(511)), (T("Canvas/upgradeSkill/window/learn/cost/Text"), T("Canvas/upgradeSkill/window/desc")));
		Run("UpgradeSkill.Upgrade");
		Assert.Equal(S(507), T("Canvas/doingSomething/msg"));
		Assert.Equal((1, 500 - GameConfig.PlayerSkill.Cost[1]), (GameData.Player.Skill[1], GameData.Player.Exp));
		Run("wait 3");
		Saw(S(508));
		Assert.False(Active("Canvas/upgradeSkill/window/learn"));
		// Learning skill 10 through window 1 shows message 509.
		Run("UpgradeSkill.OpenWindow 1", "UpgradeSkill.Upgrade", "wait 3");
		Saw(S(509));
		Assert.Equal(1, GameData.Player.Skill[10]);
		// Exp is set to exactly the device skill's cost, so learning it leaves nothing and unlocks
		// the iOS device, which adds 317 to the platform text.
		GameData.Player.Exp = GameConfig.PlayerSkill.Cost[GameDefine.deviceSkillIndex];
		Run("UpgradeSkill.OpenWindow 3", "UpgradeSkill.SelectSkill Canvas/upgradeSkill/window/other/skill");
		Assert.Equal((S(105), S(116)), (T("Canvas/upgradeSkill/window/other/skill/skillname"), T("Canvas/upgradeSkill/window/desc")));
		Run("UpgradeSkill.Upgrade", "wait 3", "ChooseGameType.OpenWindow 0");
		Saw(S(508));
		Assert.Equal((int)DeviceLevel.get, GameData.Player.DeviceLevel[GameDefine.iosDeviceIndex]);
		Assert.Equal(S(316) + " / " + S(317), T(Choice + "txt_platform/platform"));
	}

	[Fact]
	public void Achievements()
	{
		Enter();
		Assert.Equal(GameData.GetAchieveDescAndCur(5).Replace("\n", "\\n"), T("Canvas/btn_achieve/achieve").Replace("\n", "\\n"));
		Publish();
		// CurPlayer is one below achievement 5's target, so the first sale after Dawn crosses it.
		GameData.Player.CurPlayer = GameConfig.Achievement.Target[5] - 1;
		Dawn();
		Run("wait 3.6");
		Assert.Equal(1, GameData.Player.AchieveFinish[5]);
		Saw(string.Format(S(473), S(GameConfig.Achievement.Name[5])));
		// MainPlayer must equal the summed rewards of the first 25 achievements that are finished,
		// so rewards are its only source here.
		Assert.Equal(Enumerable.Range(0, 25).Where(i => GameData.Player.AchieveFinish[i] == 1).Sum(i => GameConfig.Achievement.Reward[i]), GameData.Player.MainPlayer);
		Assert.Equal(GameData.Player.MainPlayer.ToString(), T("Canvas/goal/img_goal/num"));
		// The achievement button then shows the first UIshow entry not yet finished.
		int next = GameConfig.Achievement.UIshow.First(i => GameData.Player.AchieveFinish[i] == 0);
		Assert.Equal(GameData.GetAchieveDescAndCur(next), T("Canvas/btn_achieve/achieve"));
	}

	[Fact]
	public void Win()
	{
		Enter();
		Publish();
		// MainPlayer is set high so that the month-end gain from game 1 opens the win window and
		// stops time.
		GameData.Player.MainPlayer = 999990;
		GameData.World.Time = new[] { 1, 2, 1, 1, 1 };
		Run("wait 0.4");
		Assert.True(Active("Canvas/win/window"));
		Assert.False(GameLogic.TimeGo);
	}

	[Fact]
	public void ShareAward()
	{
		Enter();
		// Claiming before any share gives no Exp and hides the get button.
		Run("ShareAward.OpenWindow", "GameLogic.GetShareAward");
		Assert.Equal(0, GameData.Player.Exp);
		Assert.False(Active("Canvas/shareAward/window/img_back/btn_get"));
		// Runs one round more than shareAwardTimes, each with two claims. Exp still ends at
		// shareAward × shareAwardTimes, so extra rounds and claims pay nothing.
		for (int i = 0; i < GameDefine.shareAwardTimes + 1; i++)
			Run("GameLogic.FinishShare", "GameLogic.GetShareAward", "GameLogic.GetShareAward");
		Assert.Equal(GameDefine.shareAward * GameDefine.shareAwardTimes, GameData.Player.Exp);
		Run("ShareAward.OpenWindow_Share", "wait 0.6");
		Assert.True(Active("Canvas/share/btn_back"));
	}

	[Fact]
	public void RiverGodAward()
	{
		Enter();
		Run("GameLogic.GetAward");
		Saw(S(468));
		Assert.Equal(GameDefine.awardExp, GameData.Player.Exp);
		Run("GameLogic.ViewAd");
		Saw(string.Format(S(467), GameData.Player.AwardLeftTime));
		// With one unit of waiting left, twelve frames are enough for the award choice to show.
		GameData.Player.AwardLeftTime = 1;
		Run("wait 1.2");
		Assert.True(Active("Canvas/award/window/choice"));
		Run("Award.CloseWindow");
		Assert.False(Active("Canvas/award/window"));
	}

	[Fact]
	public void NewPlayerTip()
	{
		Run("Menu.OpenNewGameUI", "type Canvas/newgameUI/nameUI/input/Text \"Moon\"", "Menu.CreateName Canvas/newgameUI/nameUI/input/Text", "Menu.SelectRole 0", "wait 1.2");
		Assert.True(Active("Canvas/newPlayerTip/content"));
		// The tip stops time until it is closed.
		Assert.False(GameLogic.TimeGo);
		Run("GameLogic.ShowNewPlayerTipDetail");
		Assert.True(Active("Canvas/newPlayerTip/detail"));
		Assert.False(Active("Canvas/newPlayerTip/content"));
		Run("GameLogic.CloseNewPlayerTip", "GameLogic.WorldTimeContinue2");
		Assert.False(Active("Canvas/newPlayerTip"));
		Assert.True(GameLogic.TimeGo);
		// Going to the menu and back must not show the tip again.
		Run("GameLogic.ButtonClick_EnterMenu", "wait 1.2", "Menu.ButtonClick_EnterGame", "wait 1.2");
		Assert.False(Active("Canvas/newPlayerTip"));
		Assert.True(GameLogic.TimeGo);
	}

	[Fact]
	public void BackToMenu()
	{
		Enter();
		GameData.Player.Money = 4321;
		Run("GameLogic.ButtonClick_EnterMenu");
		Assert.True(Active("Canvas/changescene"));
		// EnterMenu stores Money at once. GetInt reads the in-memory values, which reach the file
		// when the frame ends.
		Assert.Equal(4321, PlayerPrefs.GetInt("PlayerMoney"));
		Run("wait 1");
		Assert.Contains("scene: menu", Shown);
		Assert.True(Active("Canvas/menu2"));
	}

	[Fact]
	public void PayAndAd()
	{
		Enter();
		Run("PayUI.OpenWindow", "wait 0.5");
		Assert.True(Active("Canvas/pay/btn_back"));
		Run("PayUI.CloseWindow");
		Assert.False(Active("Canvas/pay"));
		Run("GameLogic.ShowAD");
		// ShowNormalAD logs a line starting with "ad:", which Host.Flush adds to the output.
		Assert.Contains("ad:", Shown);
	}
}
