/*
 * Keeps the player and world state in two field-only classes that are saved to and read from
 * PlayerPrefs by reflecting over their public fields. Per-game records are stored under keys built
 * by Key, and market games share that id space above marketIDBase. The static constructor runs
 * Load on first use, after the static field initializers. Publishing depends on call order:
 * ComputeGameScore fills the current scores during development and ComputeGameGrade stores their
 * sums. ComputeGamePlayer and ComputeExp read those stored sums back, and ComputeGameEarning reads
 * the stored download increases. All of them key on cur_GameId, which InitGame resets to -1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

// 游戏数据：玩家、世界和已发布游戏的状态与规则，保存在PlayerPrefs中
public static class GameData
{
	/// <summary>
	/// Every public field is saved under 'Player' plus its name, so field names are part of the
	/// save format. DeviceLevel is a property, so it is rebuilt from the tail of Skill rather than
	/// saved.
	/// </summary>
	public class PlayerData
	{
		public string Name = string.Empty;
		public int Role;
		public int Money = GameDefine.startMoney;
		public int Exp;
		public int MainPlayer;
		public int CurPlayer;
		public int EarningMoney;
		public int IsWorking;
		public int WorkingTime = GameDefine.workingTime[0];
		public int TraitPoint = GameDefine.startTraitPoint;
		/// <summary>
		/// Sized by PlayerSkill.Name.Length, which includes the device entries from
		/// deviceSkillIndex on; 1 marks a learned skill or an owned device.
		/// </summary>
		public int[] Skill = new int[GameConfig.PlayerSkill.Name.Length];
		// 设备：学会了其他能力中的设备(1)即拥有它(DeviceLevel.get)
		public int[] DeviceLevel { get { return Skill.Skip(GameDefine.deviceSkillIndex).ToArray(); } }
		public int[] GameBackLevel = StartLevels(GameConfig.GameBack.Name.Length, GameDefine.startBackNum);
		public int[] GameTypeLevel = StartLevels(GameConfig.GameType.Name.Length, GameDefine.startTypeNum);
		public int[] AchieveFinish = new int[GameConfig.Achievement.Name.Length];
		public int[] Record = new int[5];
		public int AwardLeftTime;
		public int cur_GameId = -1;
		public string cur_GameName = string.Empty;
		public int cur_GameBack;
		public int cur_GameType;
		public int cur_GameDevType;
		public int cur_sel_GameBack;
		public int cur_sel_GameType;
		public int cur_sel_GameDevType = 1;
		public int[] cur_GameTraitPoints = new int[3];
		public float curProgress;
		public int[] cur_Game_Scores = new int[3];
		public int[] cur_GameScoreExtra2 = new int[3];
		public int[] cur_GameScoreExtra3 = new int[3];
		public int[] cur_GamePublishTime = new int[5];
		public List<int> cur_SellingGame = new List<int> { 0 };
	}

	public class WorldData
	{
		/// <summary>
		/// Cloned so that WorldTimeGo, which increments this array in place, never changes
		/// GameDefine.startTime, which every new WorldData copies again.
		/// </summary>
		public int[] Time = (int[])GameDefine.startTime.Clone();
		public int DayTime = GameDefine.DayTime[0];
		public List<string> News = new List<string>();
		public List<int> MarketGame = StartMarketGames();
		public int curHotGameBack = -1;
		public int curHotGameType = -1;
		public int yearHotGameType = -1;
		/// <summary>
		/// Holds one flag per platform. ComputeGameGrade sets a flag when that platform's grade is
		/// the top one, and ComputeGamePlayer sums the flags into the recommendation download
		/// share.
		/// </summary>
		public int[] PlatformRecmmend = new int[4];
	}

	public static PlayerData Player;
	public static WorldData World;

	// 不在首页显示的成就，按组
	public static List<List<int>> LeaveAchieveList = Enumerable.Range(0, 5)
		.Select(g => Enumerable.Range(g * 5, 5).Where(i => !GameConfig.Achievement.UIshow.Contains(i)).ToList()).ToList();

	// 技能组：趣味，创意，开发速度，画面，额外分数几率，额外分数大小
	static int[][] SkillGroups = new int[][] { new int[] { 0, 5 }, new int[] { 5, 10 }, new int[] { 10, 14 }, new int[] { 20, 26 }, new int[] { 14, 17 }, new int[] { 17, 20 } };

	/// <summary>
	/// Static field initializers such as SkillGroups and LeaveAchieveList run before this body, so
	/// they are ready when Load runs.
	/// </summary>
	static GameData()
	{
		Load();
	}

	// 读取存档；没有存档时从新游戏开始
	public static void Load()
	{
		// Fresh objects come first so that a new game keeps the field defaults. 'PlayerMoney' is
		// the key Save writes for Player.Money, so its absence means no save exists.
		Player = new PlayerData();
		World = new WorldData();
		if (!PlayerPrefs.HasKey("PlayerMoney"))
		{
			PlayerPrefs.SetInt("shareAward", GameDefine.shareAwardTimes);
			return;
		}
		// Read overwrites every public field. With the shown PlayerPrefs, an int, float or string
		// key missing from the save reads as 0, 0f or an empty string, not as the field's
		// initializer.
		Read(Player, "Player");
		Read(World, "World");
	}

	public static void Save()
	{
		Write(Player, "Player");
		Write(World, "World");
	}

	static void Write(object data, string prefix)
	{
		// Type.GetFields without flags returns the public fields only, so private fields and
		// properties are not saved. Any value that is not an int, float, string, int[] or
		// List<int> is treated as a List<string>, which in WorldData is News.
		foreach (FieldInfo field in data.GetType().GetFields())
		{
			string key = prefix + field.Name;
			object value = field.GetValue(data);
			if (value is int)
				PlayerPrefs.SetInt(key, (int)value);
			else if (value is float)
				PlayerPrefs.SetFloat(key, (float)value);
			else if (value is string)
				PlayerPrefs.SetString(key, (string)value);
			else if (value is int[])
				PlayerPrefsX.SetIntArray(key, (int[])value);
			else if (value is List<int>)
				PlayerPrefsX.SetIntArray(key, ((List<int>)value).ToArray());
			else
			{
				// A string list is stored as its count under the key and each entry under the key
				// plus its index. Two news items give 'WorldNews' = 2, 'WorldNews0' and
				// 'WorldNews1'.
				List<string> list = (List<string>)value;
				PlayerPrefs.SetInt(key, list.Count);
				for (int i = 0; i < list.Count; i++)
					PlayerPrefs.SetString(key + i, list[i]);
			}
		}
	}

	static void Read(object data, string prefix)
	{
		foreach (FieldInfo field in data.GetType().GetFields())
		{
			string key = prefix + field.Name;
			// Read switches on the declared field type and mirrors Write's branches, so each key
			// is read back the way it was written.
			Type type = field.FieldType;
			if (type == typeof(int))
				field.SetValue(data, PlayerPrefs.GetInt(key));
			else if (type == typeof(float))
				field.SetValue(data, PlayerPrefs.GetFloat(key));
			else if (type == typeof(string))
				field.SetValue(data, PlayerPrefs.GetString(key));
			else if (type == typeof(int[]))
				field.SetValue(data, PlayerPrefsX.GetIntArray(key));
			else if (type == typeof(List<int>))
				field.SetValue(data, PlayerPrefsX.GetIntArray(key).ToList());
			else
				field.SetValue(data, Enumerable.Range(0, PlayerPrefs.GetInt(key)).Select(i => PlayerPrefs.GetString(key + i)).ToList());
		}
	}

	static int[] StartLevels(int count, int open)
	{
		// The first `open` entries are 1 and the rest 0; count 6 with open 3 gives [1,1,1,0,0,0].
		return Enumerable.Range(0, count).Select(i => i < open ? 1 : 0).ToArray();
	}

	static int TimeLong(int[] time)
	{
		// Counts in units of time[3] using WorldTimeGo's rollover limits: 480 = 12 × 40 and 40 = 4
		// × 10, and time[4] is left out. The start time {1,1,1,1,1} gives 480 + 40 + 10 + 1 = 531.
		return time[0] * 480 + time[1] * 40 + time[2] * 10 + time[3];
	}

	// 开始时已经上线的市场游戏
	static List<int> StartMarketGames()
	{
		// The first market game is always on sale. Later entries are added in order while their
		// date is not after the start time, stopping at the first later one.
		List<int> games = new List<int> { GameDefine.marketIDBase };
		while (games.Count < GameConfig.MarketGame.Time.Length && TimeLong(GameConfig.MarketGame.Time[games.Count]) <= TimeLong(GameDefine.startTime))
			games.Add(GameDefine.marketIDBase + games.Count);
		return games;
	}

	// 发布当前游戏：记录到GameIds，清空当前游戏
	public static void InitGame()
	{
		int id = Player.cur_GameId;
		// Earlier ids keep their order and this id goes at the end, so GetGameList returns games
		// in publishing order.
		PlayerPrefsX.SetIntArray("GameIds", GetGameList().Concat(new int[] { id }).ToArray());
		PlayerPrefs.SetString(Key(id, "GameName"), Player.cur_GameName);
		PlayerPrefs.SetInt(Key(id, "GameBack"), Player.cur_GameBack);
		PlayerPrefs.SetInt(Key(id, "GameType"), Player.cur_GameType);
		PlayerPrefs.SetInt(Key(id, "GameDevType"), Player.cur_GameDevType);
		PlayerPrefsX.SetIntArray(Key(id, "GamePublishTime"), Player.cur_GamePublishTime);
		// Supporters per platform start at zero and are later replaced through SetGamePlayer.
		PlayerPrefsX.SetIntArray(Key(id, "GamePlayer"), new int[3]);

		// Only the per-game progress is reset; the chosen background, type and development type
		// stay for the next game.
		Player.cur_GameId = -1;
		Player.cur_GameName = string.Empty;
		Player.curProgress = 0f;
		Player.cur_Game_Scores = new int[3];
		Player.cur_GameScoreExtra2 = new int[3];
		Player.cur_GameScoreExtra3 = new int[3];
		Player.cur_GamePublishTime = new int[5];
		Save();
	}

	// 时间前进一个单位：时间，日，周，月，年
	public static void WorldTimeGo()
	{
		// max[i] is the last value of each unit, with index 4 the smallest: 10 units a day, 100 /
		// 10 = 10 days a week, 4 weeks and 12 months. Index 0 has no limit, so max[0] is never
		// read.
		int[] max = new int[] { 0, 12, 4, GameDefine.oneWeekTime / GameDefine.oneDayTime, GameDefine.oneDayTime };
		// Carries from the smallest unit upward, resetting to 1. {1,1,1,10,10} becomes {1,1,2,1,1}
		// because units 4 and 3 overflow and unit 2 still fits.
		for (int i = 4; i > 0; i--)
		{
			World.Time[i]++;
			if (World.Time[i] <= max[i])
				return;
			World.Time[i] = 1;
		}
		World.Time[0]++;
	}

	public static void SetMoney(int money)
	{
		// Negative amounts lower Money. Only positive ones add to EarningMoney, which the
		// total-earning achievement reads.
		Player.Money += money;
		if (money > 0)
			Player.EarningMoney += money;
		GameLogic.PlayGetNumAni("money");
	}

	public static void SetExp(int exp)
	{
		Player.Exp += exp;
		GameLogic.PlayGetNumAni("exp");
	}

	// 支持者达到一百万时胜利
	public static void SetMainPlayer(int player)
	{
		// The check compares before and after adding, so GameWin fires only on the call that
		// crosses 1,000,000. For example, 999,000 plus 2,000 wins, and later additions do not win
		// again.
		bool won = Player.MainPlayer >= 1000000;
		Player.MainPlayer += player;
		if (!won && Player.MainPlayer >= 1000000)
			GameLogic.GameWin();
	}

	public static void SetCurPlayer(int player0, int player1, int player2)
	{
		Player.CurPlayer += player0 + player1 + player2;
	}

	static bool HasDevice(int index)
	{
		// DeviceLevel copies Skill from deviceSkillIndex on, so device index 0 is Skill[26]; each
		// call builds a new array.
		return Player.DeviceLevel[index] == (int)DeviceLevel.get;
	}

	// 拥有的设备的效果，没有时为0
	static float DeviceEffect(int index)
	{
		return HasDevice(index) ? GameConfig.PlayerSkill.Effect[GameDefine.deviceSkillIndex + index] : 0f;
	}

	// 开发速度：0 开发，1 设计和美术
	public static float GetDevSpeed(int devType)
	{
		// Example: devTime 30 over a development-type Time of 3 gives 10. A role 1 player on
		// devType 0 then gets × 1.1 = 11, and then × (1 + the effects of whichever of devices 1 to
		// 3 are owned).
		float speed = GameDefine.devTime / GameConfig.GameDevType.Time[Player.cur_GameDevType];
		if (Player.Role == (devType == 0 ? 1 : 2))
			speed *= 1f + GameDefine.roleEffect;
		if (devType == 0)
			speed *= 1f + DeviceEffect(1) + DeviceEffect(2) + DeviceEffect(3);
		return speed;
	}

	// 技能效果：0 趣味，1 创意，2 开发速度，3 画面，4 额外分数几率，5 额外分数大小
	public static float GetSkillEffect(int kind)
	{
		float effect = 0f;
		// SkillGroups ranges are half open, and the best learned effect in the group is used, not
		// a sum. Kind 2 looks at skills 10 to 13, and if none are learned the result is 0.
		for (int i = SkillGroups[kind][0]; i < SkillGroups[kind][1]; i++)
		{
			if (Player.Skill[i] == 1)
				effect = Math.Max(effect, GameConfig.PlayerSkill.Effect[i]);
		}
		return effect;
	}

	// 评分：1 设计完毕(预计趣味和创意)，2 开发完毕(开发方式效果)，3 美术(-1 自己制作，0-2 外包)
	public static void ComputeGameScore(int stage, int art)
	{
		// scores refers to Player.cur_Game_Scores, so every stage writes the current game's scores
		// in place, and stage 2 rescales what stage 1 left.
		int[] scores = Player.cur_Game_Scores;
		int[] points = Player.cur_GameTraitPoints;
		if (stage == 1)
		{
			float level = 1f + GameConfig.GameBack.Effect[Player.GameBackLevel[Player.cur_GameBack]]
				+ GameConfig.GameType.Effect[Player.GameTypeLevel[Player.cur_GameType]];
			if (Player.cur_GameBack == World.curHotGameBack)
				level += GameDefine.hotEffect;
			if (Player.cur_GameType == World.curHotGameType)
				level += GameDefine.hotEffect;
			if (Player.cur_GameType == World.yearHotGameType)
				level += GameDefine.yearHotEffect;
			if (Player.Role == 0)
				level += GameDefine.roleEffect;
			// Index 0 is fun and index 1 is creativity, each raised by its trait points, skill
			// group and device 5 or 6. Level 1 with 2 points and no skills or devices gives 100 ×
			// 1 × 1.2 = 120.
			for (int i = 0; i < 2; i++)
				scores[i] = (int)(GameDefine.scoreBase * level * (1f + 0.1f * points[i]) * (1f + GetSkillEffect(i)) * (1f + DeviceEffect(5 + i)));
		}
		else if (stage == 2)
		{
			float[] effect = GameConfig.GameDevType.Effect[Player.cur_GameDevType];
			// Draws a separate multiplier for fun and creativity from the range given by the
			// development type.
			for (int i = 0; i < 2; i++)
				scores[i] = (int)(scores[i] * UnityEngine.Random.Range(effect[0], effect[1]));
		}
		else
		{
			// Any stage other than 1 or 2 scores graphics into index 2. Art below 0 uses the
			// player's own art skill, while 0 to 2 take an outsourcing effect. An effect of 1.5
			// with 1 trait point gives 100 × 1.5 × 1.1 = 165 before device 7.
			float factor = art < 0 ? 1f + GetSkillEffect(3) : GameConfig.Art.Effect[art];
			scores[2] = (int)(GameDefine.scoreBase * factor * (1f + 0.1f * points[2]) * (1f + DeviceEffect(7)));
		}
	}

	// 评级：[0] 平均，[1-4] 各平台；没有iMac不能在appStore上架
	public static string[] ComputeGameGrade()
	{
		int id = Player.cur_GameId;
		int ios = HasDevice(GameDefine.iosDeviceIndex) ? 1 : 0;
		int[] scores = new int[3];
		// Grades use totals that include both extra score arrays, and these totals are what gets
		// stored under Game_Scores.
		for (int i = 0; i < 3; i++)
			scores[i] = Player.cur_Game_Scores[i] + Player.cur_GameScoreExtra2[i] + Player.cur_GameScoreExtra3[i];
		int[] grade = new int[5];
		int sum = 0;
		int count = 0;
		for (int i = 0; i < 4; i++)
		{
			float value = 0f;
			for (int k = 0; k < 3; k++)
				value += 3f * scores[k] * GameConfig.Publish.Weight[i][k];
			// Each platform weighs fun, creativity and graphics differently, and the grade is the
			// count of gradeScore thresholds reached. A value of 700 reaches 300 and 600, giving
			// 2, 'B'.
			grade[i + 1] = GameDefine.gradeScore.Count(s => value >= s);
			// Without the iOS device the first platform gets -1, which is left out of the average
			// and shown as string 472 by GetGameGrade.
			if (i == 0 && ios == 0)
				grade[i + 1] = -1;
			World.PlatformRecmmend[i] = grade[i + 1] == GameDefine.grades.Length - 1 ? 1 : 0;
			if (grade[i + 1] >= 0)
			{
				sum += grade[i + 1];
				count++;
			}
		}
		// Only platform 0 can be -1, so count is at least 3. Math.Round rounds halves to even by
		// default: grades 2, 3, 3 give 2.67 → 3, while 2, 2, 3, 3 give 2.5 → 2.
		grade[0] = (int)Math.Round(sum / (float)count);
		PlayerPrefsX.SetIntArray(Key(id, "Game_Scores"), scores);
		PlayerPrefsX.SetIntArray(Key(id, "GameGrade"), grade);
		PlayerPrefs.SetInt(Key(id, "GamePlatform"), ios);
		return GetGameGrade(id);
	}

	// 每天的下载量：画面决定下载量，iOS需要iMac，推荐位增加下载量，创意决定支持者
	public static void ComputeGamePlayer()
	{
		int id = Player.cur_GameId;
		int[] scores = GetGame_Scores(id);
		int days = GameDefine.sellDays;
		// Graphics drive downloads: a graphics score of 200 gives 20,000 before the random ±20%.
		float downloads = GameDefine.playerBase * scores[2] * UnityEngine.Random.Range(0.8f, 1.2f);
		int ios = PlayerPrefs.GetInt(Key(id, "GamePlatform"));
		int recommend = World.PlatformRecmmend.Sum();
		int[][] increase = new int[][] { new int[days], new int[days], new int[days] };
		for (int d = 0; d < days; d++)
		{
			// Shares fall linearly across the selling days and sum to downloads, because the
			// weights days − d add up to days(days+1)/2. With 20 days, the first day gets 40/420
			// of the total and the last day 2/420.
			float share = downloads * 2f * (days - d) / (days * (days + 1));
			increase[0][d] = (int)share;
			// The iOS channel repeats the base share if the game was released on iOS and is 0
			// otherwise. The recommendation channel adds half a share per recommending platform.
			increase[1][d] = (int)(share * ios);
			increase[2][d] = (int)(share * recommend * 0.5f);
		}
		for (int i = 0; i < 3; i++)
			PlayerPrefsX.SetIntArray(Key(id, "GamePlayerIncrease" + i), increase[i]);
		int total = increase.Sum(a => a.Sum());
		// Creativity sets the supporter share of all downloads, capped at 1. Creativity 500 ×
		// 0.001 makes half of the downloads supporters.
		PlayerPrefs.SetInt(Key(id, "GameMainPlayer"), (int)(total * Math.Min(1f, scores[1] * GameDefine.mainPlayerFactor)));
	}

	// 收入：趣味决定付费率
	public static int ComputeEarning(int id, int player)
	{
		// Fun sets the paying share, capped at 1. For example, 1,000 players with fun 400 pay 1000
		// × 0.4 × 10 = 4,000.
		return (int)(player * Math.Min(1f, GetGame_Scores(id)[0] * GameDefine.payFactor) * GameDefine.price);
	}

	public static void ComputeGameEarning()
	{
		int id = Player.cur_GameId;
		int[] earning = new int[GameDefine.sellDays];
		// Reads the three download arrays that ComputeGamePlayer stored for this game, and each
		// day sums the earnings of all three channels.
		for (int d = 0; d < earning.Length; d++)
			earning[d] = ComputeEarning(id, GamePlayerIncrease0(id)[d]) + ComputeEarning(id, GamePlayerIncrease1(id)[d]) + ComputeEarning(id, GamePlayerIncrease2(id)[d]);
		PlayerPrefsX.SetIntArray(Key(id, "GameEarningIncrease"), earning);
	}

	public static void ComputeExp()
	{
		SetExp((int)(GetGame_Scores(Player.cur_GameId).Sum() * GameDefine.expFactor));
	}

	/********** 每个游戏的数据 ***********/

	static string Key(int id, string field)
	{
		// Key(3, "GameName") gives "Game3GameName".
		return "Game" + id.ToString() + field;
	}

	// id为-1时是正在计划的游戏
	static int GameInt(int id, string field, int planned)
	{
		// For the planned game the value comes from the player's current selection in the cur_sel_
		// fields, not from cur_GameBack and the other cur_ fields.
		return id == -1 ? planned : PlayerPrefs.GetInt(Key(id, field));
	}

	public static string GetGameName(int id)
	{
		return id == -1 ? Player.cur_GameName : PlayerPrefs.GetString(Key(id, "GameName"));
	}

	public static string GetGameBack(int id)
	{
		return LanguageBase.GetString(GameConfig.GameBack.Name[GameInt(id, "GameBack", Player.cur_sel_GameBack)]);
	}

	public static string GetGameType(int id)
	{
		return LanguageBase.GetString(GameConfig.GameType.Name[GameInt(id, "GameType", Player.cur_sel_GameType)]);
	}

	public static string GetGameDevType(int id)
	{
		return LanguageBase.GetString(GameConfig.GameDevType.Name[GameInt(id, "GameDevType", Player.cur_sel_GameDevType)]);
	}

	public static string GetGamePlatform(int id)
	{
		string platform = LanguageBase.GetString(316);
		// For the planned game, iOS is listed if the iOS device is owned now; for a released game,
		// if it was owned when the game was graded.
		if (GameInt(id, "GamePlatform", HasDevice(GameDefine.iosDeviceIndex) ? 1 : 0) == 1)
			platform = platform + " / " + LanguageBase.GetString(317);
		return platform;
	}

	public static string[] GetGameGrade(int id)
	{
		// A stored -1 becomes string 472; every other value indexes grades.
		return PlayerPrefsX.GetIntArray(Key(id, "GameGrade")).Select(g => g < 0 ? LanguageBase.GetString(472) : GameDefine.grades[g]).ToArray();
	}

	public static int[] GetGame_Scores(int id) { return PlayerPrefsX.GetIntArray(Key(id, "Game_Scores")); }
	public static int[] GetGamePlayer(int id) { return PlayerPrefsX.GetIntArray(Key(id, "GamePlayer")); }
	public static void SetGamePlayer(int id, int[] player) { PlayerPrefsX.SetIntArray(Key(id, "GamePlayer"), player); }
	public static int GetGamePlayerNum(int id) { return GetGamePlayer(id).Sum(); }
	public static int GetGameEarnings(int id) { return PlayerPrefs.GetInt(Key(id, "GameEarnings")); }
	public static void SetGameEarnings(int id, int earning) { PlayerPrefs.SetInt(Key(id, "GameEarnings"), earning); }
	public static int[] GamePlayerIncrease0(int id) { return PlayerPrefsX.GetIntArray(Key(id, "GamePlayerIncrease0")); }
	public static int[] GamePlayerIncrease1(int id) { return PlayerPrefsX.GetIntArray(Key(id, "GamePlayerIncrease1")); }
	public static int[] GamePlayerIncrease2(int id) { return PlayerPrefsX.GetIntArray(Key(id, "GamePlayerIncrease2")); }
	public static int[] GameEarningIncrease(int id) { return PlayerPrefsX.GetIntArray(Key(id, "GameEarningIncrease")); }
	public static int[] GamePublishTime(int id) { return PlayerPrefsX.GetIntArray(Key(id, "GamePublishTime")); }
	public static int GetGameMainPlayer(int id) { return PlayerPrefs.GetInt(Key(id, "GameMainPlayer")); }
	public static int GetGameADPlayer(int id) { return PlayerPrefs.GetInt(Key(id, "GameADPlayer")); }
	public static void SetADPlayer(int id, int player) { PlayerPrefs.SetInt(Key(id, "GameADPlayer"), player); }

	/********** 游戏列表 ***********/

	public static int[] GetGameList()
	{
		return PlayerPrefsX.GetIntArray("GameIds");
	}

	// 自己的游戏，按收入
	public static int[] GetTopGame(int num)
	{
		// OrderByDescending is stable, so games with equal earnings keep their publishing order.
		return GetGameList().OrderByDescending(GetGameEarnings).Take(num).ToArray();
	}

	// 已上线的市场游戏和自己的游戏，按收入
	public static int[] GetMarketTopGame(int num)
	{
		// Market games come first in the concatenation, so on equal earnings a market game ranks
		// above the player's. Only market games already listed in World.MarketGame take part.
		return World.MarketGame.Concat(GetGameList()).OrderByDescending(GetAnyGameEarning).Take(num).ToArray();
	}

	static bool IsMarketGame(int id)
	{
		// The player's game ids must stay below marketIDBase, or they are read as market games.
		return id >= GameDefine.marketIDBase;
	}

	public static string GetAnyGameName(int id)
	{
		return IsMarketGame(id) ? LanguageBase.GetString(GameConfig.MarketGame.Name[id - GameDefine.marketIDBase]) : GetGameName(id);
	}

	public static string GetAnyGameCompany(int id)
	{
		return IsMarketGame(id) ? LanguageBase.GetString(GameConfig.MarketGame.Company[id - GameDefine.marketIDBase]) : Player.Name;
	}

	public static string GetAnyGameBack(int id)
	{
		return IsMarketGame(id) ? LanguageBase.GetString(GameConfig.GameBack.Name[GameConfig.MarketGame.GameBack[id - GameDefine.marketIDBase]]) : GetGameBack(id);
	}

	public static string GetAnyGameType(int id)
	{
		return IsMarketGame(id) ? LanguageBase.GetString(GameConfig.GameType.Name[GameConfig.MarketGame.GameType[id - GameDefine.marketIDBase]]) : GetGameType(id);
	}

	public static int GetAnyGameEarning(int id)
	{
		return IsMarketGame(id) ? GameConfig.MarketGame.Earning[id - GameDefine.marketIDBase] : GetGameEarnings(id);
	}

	/********** 成就 ***********/

	// 成就的当前值：73 总收入，74 总下载量，75 某类型的游戏数，76 某开发方式的游戏数，77 进入市场前50的游戏数
	static int GetAchieveCur(int id)
	{
		// Kinds 2 and 3 read every published game's stored type from PlayerPrefs on each call, and
		// any kind other than 0, 1, 2 and 4 takes the development-type branch.
		int group = GameConfig.Achievement.Desc[id] - 73;
		if (group == 0)
			return Player.EarningMoney;
		if (group == 1)
			return Player.CurPlayer;
		if (group == 4)
			return GetMarketTopGame(GameDefine.marketTop).Count(g => !IsMarketGame(g));
		string field = group == 2 ? "GameType" : "GameDevType";
		return GetGameList().Count(g => PlayerPrefs.GetInt(Key(g, field)) == GameConfig.Achievement.Param[id]);
	}

	// 每次检查所有成就：完成的获得支持者奖励并提示
	public static void CheckAchieve(int kind, int param)
	{
		for (int i = 0; i < Player.AchieveFinish.Length; i++)
		{
			// Finished achievements are skipped, so each reward is paid once. The flag is set
			// before the reward goes to MainPlayer, and that reward can trigger GameWin.
			if (Player.AchieveFinish[i] == 1 || GetAchieveCur(i) < GameConfig.Achievement.Target[i])
				continue;
			Player.AchieveFinish[i] = 1;
			int reward = GameConfig.Achievement.Reward[i];
			SetMainPlayer(reward);
			GameLogic.PlayGetAni("player");
			string tip = string.Format(LanguageBase.GetString(473), LanguageBase.GetString(GameConfig.Achievement.Name[i]));
			// The NewsTip is looked up under Canvas on each completion, so this needs a scene with
			// a NewsTip at Canvas/newsTip, such as the game scene.
			GameObject.Find("Canvas").transform.FindChild("newsTip").GetComponent<NewsTip>().Msg(tip, 2, reward);
		}
		// The achievement UI is refreshed after every check, even when nothing was finished.
		GameLogic.UpdateUIAchieve();
	}

	public static string GetAchieveDescAndCur(int id)
	{
		int group = GameConfig.Achievement.Desc[id] - 73;
		int param = GameConfig.Achievement.Param[id];
		string target = GameConfig.Achievement.Target[id].ToString();
		string desc = LanguageBase.GetString(GameConfig.Achievement.Desc[id]);
		// Type and development-type descriptions are filled with the type's name and the target,
		// and the others with the target only. String 474 then appends the current value.
		if (group == 2)
			desc = string.Format(desc, LanguageBase.GetString(GameConfig.GameType.Name[param]), target);
		else if (group == 3)
			desc = string.Format(desc, LanguageBase.GetString(GameConfig.GameDevType.Name[param]), target);
		else
			desc = string.Format(desc, target);
		return LanguageBase.GetString(GameConfig.Achievement.Name[id]) + "\n" + desc + string.Format(LanguageBase.GetString(474), GetAchieveCur(id));
	}
}
