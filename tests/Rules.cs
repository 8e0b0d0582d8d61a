using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the jobs rest on.
public class Rules : Base
{
	const string Grid = "Canvas/chooseGameType/window/choices/scroll_";
	static GameData.PlayerData P => GameData.Player;

	[Fact]
	public void ClockRollsOverTickDayWeekMonthYear()
	{
		// Ticks roll into days at 10, days into weeks at 10, weeks into months at 4 and months
		// into years at 12.
		int[][] from = { new[] { 1, 1, 1, 1, 1 }, new[] { 1, 1, 1, 1, 10 }, new[] { 1, 1, 1, 10, 10 }, new[] { 1, 1, 4, 10, 10 }, new[] { 1, 12, 4, 10, 10 } };
		int[][] to = { new[] { 1, 1, 1, 1, 2 }, new[] { 1, 1, 1, 2, 1 }, new[] { 1, 1, 2, 1, 1 }, new[] { 1, 2, 1, 1, 1 }, new[] { 2, 1, 1, 1, 1 } };
		for (int i = 0; i < from.Length; i++)
		{
			GameData.World.Time = from[i];
			GameData.WorldTimeGo();
			Assert.Equal(to[i], GameData.World.Time);
		}
		GameData.World.Time = new[] { 1, 1, 1, 1, 1 };
		// oneWeekTime must equal the ticks in a week, 10 × 10 per this table, for a year of ticks
		// to land exactly on year 2.
		for (int i = 0; i < 12 * 4 * GameDefine.oneWeekTime; i++)
			GameData.WorldTimeGo();
		Assert.Equal(new[] { 2, 1, 1, 1, 1 }, GameData.World.Time);
	}

	[Fact]
	public void PlanningRefusesLockedChoicesAndKeepsTraitPointsInBounds()
	{
		Enter();
		// Back 3 and type 3 are locked. Each pick is refused and the selection stays 0.
		Run("ChooseGameType.OpenWindow 0", "ChooseGameType.OpenWindow 1", "ChooseGameType.Select_GameBack " + Grid + "back/grid/back(Clone)[3]");
		Saw(S(495));
		Assert.Equal(0, P.cur_sel_GameBack);
		Run("ChooseGameType.CloseWindow 1", "ChooseGameType.OpenWindow 2", "ChooseGameType.Select_GameType " + Grid + "gametype/grid/gametype(Clone)[3]");
		Saw(S(496));
		Assert.Equal(0, P.cur_sel_GameType);
		// -1 on an empty trait is refused. Only three points exist, so later adds are refused, and
		// -2 on an empty trait 1 changes nothing.
		Run("ChooseGameType.CloseWindow 2", "ChooseGameType.OpenWindow 4", "ChooseGameType.ChangeTraitPoint -1");
		for (int i = 0; i < 3; i++)
			Run("ChooseGameType.ChangeTraitPoint 1", "ChooseGameType.ChangeTraitPoint 3");
		Run("ChooseGameType.ChangeTraitPoint -2");
		string points = "Canvas/chooseGameType/window/traitPoints/";
		Assert.Equal(new[] { "2", "0", "1", "0" }, new[] { "trait_0", "trait_1", "trait_2", "txt_left" }.Select(t => T(points + t + "/num")));
		Run("ChooseGameType.ConfirmChangeTraitPoint");
		Assert.Equal(new[] { 2, 0, 1 }, P.cur_GameTraitPoints);
	}

	[Fact]
	public void ShortMoneyOrExpIsRefusedAndChangesNothing()
	{
		Enter();
		P.Money = 500;
		// 500 money is too little for art tier 0. It is refused, and the art score and the window
		// stay as they were.
		Run("ShowDevResult.CloseWindow", "GameLogic.ChooseArttype 0");
		Saw(S(452));
		Assert.Equal((500, 0), (P.Money, P.cur_Game_Scores[2]));
		Assert.True(Active("Canvas/chooseArt"));
		P.Exp = 50;
		// 50 Exp is too little for back 3, type 3 and skill 0, and each is refused with S(504).
		Run("UpgradeBackType.OpenWindow 1", "UpgradeBackType.UpgradeBack Canvas/upgradeBackType/window/scroll_back/grid/back(Clone)[3]/Button");
		Saw(S(504));
		Run("UpgradeBackType.OpenWindow 2", "UpgradeBackType.UpgradeType Canvas/upgradeBackType/window/scroll_type/grid/type(Clone)[3]/Button");
		Saw(S(504));
		Run("UpgradeBackType.CloseWindow", "UpgradeSkill.OpenWindow 0", "UpgradeSkill.Upgrade");
		Saw(S(504));
		Assert.Equal((50, 0, 0, 0), (P.Exp, P.GameBackLevel[3], P.GameTypeLevel[3], P.Skill[0]));
	}

	[Fact]
	public void PromotionChecksCapAndAnnouncedDownloads()
	{
		Enter();
		// With no game on sale, promotion is refused with S(453).
		Run("GameLogic.UseAD 0");
		Saw(S(453));
		Publish();
		P.Money = 10;
		Run("GameLogic.UseAD 0");
		Saw(S(452));
		Assert.Equal((10, 0), (P.Money, GameData.GetGameADPlayer(1)));
		P.Money = 100000;
		// At the cap, promotion is refused with S(454) and costs nothing.
		GameData.SetADPlayer(1, GameDefine.maxADPlayer);
		Run("GameLogic.UseAD 0");
		Saw(S(454));
		Assert.Equal(100000, P.Money);
		GameData.SetADPlayer(1, GameDefine.maxADPlayer - 500);
		// A promotion bought 500 below the cap tops out at the cap.
		Run("GameLogic.UseAD 1", "SystemTip.CloseWindow");
		Assert.Equal(GameDefine.maxADPlayer, GameData.GetGameADPlayer(1));
		GameData.SetADPlayer(1, 0);
		int before = GameData.GamePlayerIncrease0(1).Sum();
		Run("GameLogic.UseAD 0", "SystemTip.CloseWindow");
		int announced = GameData.GetGameADPlayer(1);
		// The downloads added to sale days come to at least 1 and at most the announced number.
		Assert.InRange(GameData.GamePlayerIncrease0(1).Sum() - before, 1, announced);
		P.Money = 100000;
		GameData.SetADPlayer(1, 0);
		// After the sale's month, promotion is refused with S(456) and costs nothing.
		GameData.World.Time = new[] { 1, 2, 1, 1, 1 };
		Run("GameLogic.UseAD 0");
		Saw(S(456));
		Assert.Equal(100000, P.Money);
	}

	[Fact]
	public void BillInDebtWarnsThenEndsTheGameAndTheWipeStartsAfresh()
	{
		Enter();
		// 100 money leaves the bill in debt and brings warning S(461). The next month's bill in
		// debt ends the game.
		P.Money = 100;
		GameData.World.Time = new[] { 1, 1, 2, 10, 10 };
		Run("wait 0.4");
		Assert.Equal(S(461), T("Canvas/systemTip(Clone)/txt_tip"));
		Assert.True(P.Money < 0);
		Run("SystemTip.CloseWindow");
		GameData.World.Time = new[] { 1, 2, 2, 10, 10 };
		Run("wait 0.4");
		Assert.Equal(S(460) + P.EarningMoney + " Money", T("Canvas/gameOver/txt_tip"));
		Assert.False(GameLogic.TimeGo);
		Run("GameLogic.GameOverrr");
		Assert.Contains("scene: menu", Shown);
		Assert.True(Active("Canvas/menu1"));
		// After the wipe, a new studio is back to startMoney and 0 Exp, and the first debt warns
		// again instead of ending the game.
		Enter("Sun");
		Assert.Equal((GameDefine.startMoney.ToString(), "0"), (T("Canvas/information/Money/Text"), T("Canvas/information/Exp/Text")));
		P.Money = 100;
		GameData.World.Time = new[] { 1, 1, 2, 10, 10 };
		Run("wait 0.4");
		Assert.Equal(S(461), T("Canvas/systemTip(Clone)/txt_tip"));
	}

	[Fact]
	public void ScoresRiseWithPointsLevelsSkillsAndArtTiers()
	{
		Enter();
		// Hot picks are set to -1 so that no hot bonus mixes into the comparisons.
		GameData.World.curHotGameBack = GameData.World.curHotGameType = GameData.World.yearHotGameType = -1;
		var stage1 = new List<int[]>();
		// The changes add up. Each one must raise scores 0 and 1 above the step before.
		foreach (System.Action change in new System.Action[] { () => { }, () => P.cur_GameTraitPoints = new[] { 2, 1, 0 },
			() => P.GameBackLevel[0] = 3, () => P.GameTypeLevel[0] = 2, () => P.Skill[0] = P.Skill[5] = 1 })
		{
			change();
			GameData.ComputeGameScore(1, -1);
			stage1.Add((int[])P.cur_Game_Scores.Clone());
		}
		for (int i = 1; i < stage1.Count; i++)
			Assert.True(stage1[i][0] > stage1[i - 1][0] && stage1[i][1] > stage1[i - 1][1], "stage 1, change " + i);
		P.Money = 20000;
		Run("GameLogic.ChooseArttype -1");
		Assert.Equal(20000, P.Money);
		int art = P.cur_Game_Scores[2];
		for (int tier = 0; tier < 3; tier++)
		{
			P.Money = 20000;
			Run("GameLogic.ChooseArttype " + tier);
			// Each tier charges its cost and beats the art score of the tier below.
			Assert.Equal(20000 - GameConfig.Art.Cost[tier], P.Money);
			Assert.True(P.cur_Game_Scores[2] > art, "tier " + tier);
			art = P.cur_Game_Scores[2];
		}
		P.cur_Game_Scores = new int[3];
		// AccelerateDeving skips each stage in turn, and every score must still come out above 0.
		Run("ChooseGameType.OpenWindow 0", "ChooseGameType.StartMaking", "wait 0.4", "GameLogic.AccelerateDeving");
		Assert.True(Active("Canvas/designResult") && P.cur_Game_Scores[0] > 0);
		Run("ShowDesignResult.CloseWindow", "GameLogic.AccelerateDeving", "ShowDevResult.CloseWindow", "GameLogic.AccelerateDeving");
		Assert.True(Active("Canvas/devFinish"));
		Assert.True(GameData.GetGame_Scores(1).All(s => s > 0));
	}

	[Fact]
	public void OwnedDevicesSpeedUpDevelopmentRaiseScoresSkipTheBillAndShowInTheScene()
	{
		Enter();
		GameData.World.curHotGameBack = GameData.World.curHotGameType = GameData.World.yearHotGameType = -1;
		float dev = GameData.GetDevSpeed(0), design = GameData.GetDevSpeed(1);
		GameData.ComputeGameScore(1, -1);
		GameData.ComputeGameScore(3, -1);
		int[] scores = (int[])P.cur_Game_Scores.Clone();
		foreach (int device in new[] { 1, 2, 3, 4, 5, 6, 7, GameDefine.homeIndex })
			P.Skill[GameDefine.deviceSkillIndex + device] = 1;
		// Owned devices raise development speed by 1.4 and leave design speed unchanged. Scores go
		// up by about 1.5, with rounding allowed either way.
		Assert.Equal(dev * 1.4f, GameData.GetDevSpeed(0), 3);
		Assert.Equal(design, GameData.GetDevSpeed(1));
		GameData.ComputeGameScore(1, -1);
		GameData.ComputeGameScore(3, -1);
		for (int i = 0; i < 3; i++)
			Assert.InRange(P.cur_Game_Scores[i], scores[i] * 1.5 - 1, scores[i] * 1.5 + 1.5);
		int money = P.Money;
		GameData.World.Time = new[] { 1, 1, 2, 10, 10 };
		Run("wait 0.4");
		// With the devices owned, the bill takes no money.
		Assert.Equal(money, P.Money);
		Run("GameLogic.ButtonClick_EnterMenu", "wait 1.2", "Menu.ButtonClick_EnterGame", "wait 1");
		// The device objects show in the scene and PC_2 is hidden.
		Assert.Equal(new[] { false, true, true, true, true }, new[] { "PC_2", "zhiwu", "youxiji", "jita", "shouban" }.Select(d => Active("Scene/" + d)));
	}

	[Fact]
	public void GradeWindowShowsTheGradesOfFinishDevAndAppStoreNeedsTheIMac()
	{
		Enter();
		Run("ChooseGameType.OpenWindow 0", "ChooseGameType.StartMaking");
		P.curProgress = GameDefine.progress_finish - 0.5f;
		// Fixed scores and extras make the finish grades come from known numbers.
		P.cur_Game_Scores = new[] { 300, 200, 500 };
		P.cur_GameScoreExtra2 = new[] { 40, 30, 0 };
		Until("Canvas/devFinish");
		string[] computed = GameData.GetGameGrade(1);
		string grades = "Canvas/showGrade/window/img_back/publish";
		Run("DevFinish.CloseWindow", "ShowGrade.OpenWindow");
		Assert.Equal(computed, new[] { "Canvas/showGrade/window/averageGrade/grade" }.Concat(Enumerable.Range(0, 4).Select(i => grades + i + "/grade")).Select(T));
		// Without the iMac, store 0 shows S(472). Owning it gives S there and a recommend mark,
		// and giving it up brings S(472) back.
		Assert.Equal(S(472), T(grades + "0/grade"));
		Run("ShowGrade.CloseWindow");
		P.cur_Game_Scores = new[] { 1000, 1000, 1000 };
		P.Skill[GameDefine.deviceSkillIndex + GameDefine.iosDeviceIndex] = 1;
		Run("ShowGrade.OpenWindow");
		Assert.Equal(new[] { "S", "S", "S", "S" }, Enumerable.Range(0, 4).Select(i => T(grades + i + "/grade")));
		Assert.True(Enumerable.Range(0, 4).All(i => Active(grades + i + "/recommend")));
		P.Skill[GameDefine.deviceSkillIndex + GameDefine.iosDeviceIndex] = 0;
		Run("ShowGrade.CloseWindow", "ShowGrade.OpenWindow");
		Assert.Equal((S(472), "S"), (T(grades + "0/grade"), T("Canvas/showGrade/window/averageGrade/grade")));
		Assert.False(Active(grades + "0/recommend"));
	}

	[Fact]
	public void SaleAddsOnceADayForSellDaysThenEndsWithSupporters()
	{
		Enter();
		Publish();
		P.Skill[GameDefine.deviceSkillIndex + GameDefine.homeIndex] = 1;
		int[] players = Enumerable.Range(0, GameDefine.sellDays).Select(d => GameData.GamePlayerIncrease0(1)[d] + GameData.GamePlayerIncrease1(1)[d] + GameData.GamePlayerIncrease2(1)[d]).ToArray();
		int sales = 0, sold = 0, money = P.Money, supporters = P.MainPlayer;
		// Ends once cur_SellingGame is down to one entry, or after sellDays + 2 days of ticks.
		for (int tick = 0; tick < (GameDefine.sellDays + 2) * GameDefine.oneDayTime && P.cur_SellingGame.Count > 1; tick++)
		{
			Run("wait 0.2");
			// Ticks without a sale are skipped. Every sale lands on tick 5, once a day.
			if (GameData.GetGamePlayerNum(1) == sold)
				continue;
			Assert.Equal(5, GameData.World.Time[4]);
			sold += players[sales];
			Assert.Equal(sold, GameData.GetGamePlayerNum(1));
			Assert.Equal(money += GameData.GameEarningIncrease(1)[sales++], P.Money);
			supporters = P.MainPlayer;
		}
		Assert.False(Active("Canvas/sellingInfo"));
		Assert.Equal(supporters + GameData.GetGameMainPlayer(1), P.MainPlayer);
		Assert.Equal(GameDefine.sellDays, sales);
	}

	[Fact]
	public void AchievementsOfEveryGroupPayOnceAndAllDoneShows()
	{
		Enter();
		Publish();
		P.EarningMoney = GameConfig.Achievement.Target[0];
		P.CurPlayer = GameConfig.Achievement.Target[5] - 1;
		Dawn();
		Run("wait 3.6");
		// One achievement from each group finishes, and each is announced.
		foreach (int done in new[] { 0, 5, 10, 16, 20 })
		{
			Assert.Equal(1, P.AchieveFinish[done]);
			Saw(string.Format(S(473), S(GameConfig.Achievement.Name[done])));
		}
		Run("wait 2");
		Assert.Equal(Enumerable.Range(0, 25).Where(i => P.AchieveFinish[i] == 1).Sum(i => GameConfig.Achievement.Reward[i]), P.MainPlayer);
		// Everything is done except achievement 6, and reaching it shows all done.
		P.AchieveFinish = Enumerable.Range(0, 25).Select(i => i == 6 ? 0 : 1).ToArray();
		P.CurPlayer = GameConfig.Achievement.Target[6] - 1;
		Run("wait 2");
		Assert.True(Active("Canvas/btn_achieve/alldone"));
	}

	[Fact]
	public void SaveThenLoadGivesBackEveryField()
	{
		int n = 0;
		foreach (object data in new object[] { GameData.Player, GameData.World })
			foreach (var f in data.GetType().GetFields())
			{
				n++;
				var t = f.FieldType;
				// Every field gets its own value, including negatives, commas, quotes and empty
				// strings. Each must come back unchanged.
				f.SetValue(data, t == typeof(int) ? n : t == typeof(float) ? n + 0.3f : t == typeof(string) ? "s, \"" + n : t == typeof(int[]) ? new[] { n, -n, 0 }
					: t == typeof(List<int>) ? new List<int> { 0, n, n + 1 } : (object)new List<string> { "news, " + n, "" });
			}
		string player = Json(GameData.Player), world = Json(GameData.World);
		GameData.Save();
		// A frame runs before the program is closed.
		Run("wait 0.1");
		Reopen();
		Assert.Equal(player, Json(GameData.Player));
		Assert.Equal(world, Json(GameData.World));
	}

	[Fact]
	public void RestartSixTapsWipesEverythingAndTheNextGameStartsAfresh()
	{
		Enter();
		Publish();
		P.Exp = 500;
		Run("UpgradeSkill.OpenWindow 0", "UpgradeSkill.Upgrade", "wait 3", "GameLogic.ButtonClick_EnterMenu", "wait 1.2");
		// Six taps wipe the save.
		for (int i = 0; i < 6; i++)
			Run("Menu.Restart");
		Assert.Equal(Json(new GameData.PlayerData()), Json(P));
		Assert.Equal(Json(new GameData.WorldData()), Json(GameData.World));
		Run("Menu.OpenNewGameUI", "type Canvas/newgameUI/nameUI/input/Text \"Sun\"", "Menu.CreateName Canvas/newgameUI/nameUI/input/Text", "Menu.SelectRole 0", "wait 1.2");
		Assert.True(Active("Canvas/newPlayerTip"));
		Assert.Equal((GameDefine.startMoney.ToString(), "0", "0"), (T("Canvas/information/Money/Text"), T("Canvas/information/Exp/Text"), T("Canvas/goal/img_goal/num")));
		Assert.Equal(GameDefine.startTime, GameData.World.Time);
		Assert.False(Active("Canvas/sellingInfo"));
		Run("GameLogic.CloseNewPlayerTip", "GameLogic.WorldTimeContinue2", "GameList.OpenWindow 0");
		Assert.True(Active("Canvas/gameList/window/Tip"));
		Run("GameList.CloseWindow", "ChooseGameType.OpenWindow 0", "ChooseGameType.StartMaking");
		// A new first game takes id 1 again, and skills are back to 0.
		Assert.Equal((1, 0), (P.cur_GameId, P.Skill[0]));
	}
}
