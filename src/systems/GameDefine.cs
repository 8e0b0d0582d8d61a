// 游戏常量：时间、开发、销售、事件和奖励的数值
public static class GameDefine
{
	// 时间：每个世界时间单位的秒数；一天、一周的时间单位
	public static float perWorldTime = 0.2f;
	public static int oneDayTime = 10;
	/// <summary>
	/// WorldTimeGo takes oneWeekTime / oneDayTime as the days in a week (100 / 10 = 10) and
	/// oneDayTime as the units in a day. The 480, 40 and 10 weights in GameData.TimeLong assume
	/// these values.
	/// </summary>
	public static int oneWeekTime = 100;
	// 日夜：一个周期的时间单位，入夜的时间单位
	public static int[] DayTime = new int[] { 10, 3 };
	// 作息：周期开始，工作转睡觉，睡觉转工作
	public static int[] workingTime = new int[] { 30, 8, 2 };

	// 开发进度：设计、开发、美术完成点(加速一次跳过一个阶段)，基础开发速度
	public static float progress_1 = 600f;
	public static float progress_2 = 1200f;
	public static float progress_finish = 1800f;
	public static float devTime = 30f;
	public static string design_jindu = "UI/jindu_design";
	public static string dev_jindu = "UI/jindu_dev";

	// 新游戏
	public static int startMoney = 10000;
	public static int startTraitPoint = 3;
	public static int startBackNum = 3;
	public static int startTypeNum = 3;
	/// <summary>
	/// Cloned into each new WorldData. GameData.TimeLong reads it as 531, and market games dated at
	/// or before that are on sale from the start.
	/// </summary>
	public static int[] startTime = new int[] { 1, 1, 1, 1, 1 };

	// 评分：基础分，热门加成，评级线和评级
	public static float scoreBase = 100f;
	public static float hotEffect = 0.3f;
	public static float yearHotEffect = 0.2f;
	public static float roleEffect = 0.1f;
	/// <summary>
	/// ComputeGameGrade counts the thresholds a score reaches and uses that count as an index into
	/// grades, so grades needs one entry more than gradeScore. The last index, 4 ('S'), also marks
	/// the platform as recommended.
	/// </summary>
	public static int[] gradeScore = new int[] { 300, 600, 1200, 2400 };
	public static string[] grades = new string[] { "D", "C", "B", "A", "S" };

	// 销售：天数，每点画面的下载量，付费率，价格，支持者，经验
	public static int sellDays = 20;
	public static float playerBase = 100f;
	/// <summary>
	/// ComputeEarning caps fun × payFactor at 1, so fun of 1,000 or more makes every player pay.
	/// mainPlayerFactor caps creativity the same way for supporters.
	/// </summary>
	public static float payFactor = 0.001f;
	public static float price = 10f;
	public static float mainPlayerFactor = 0.001f;
	public static float expFactor = 0.5f;

	// 推广
	public static int maxADPlayer = 50000;
	public static int minAddADPlayer = 1000;

	public static int maxMoney = 100000000;
	// 账单：金额，日期(第三周)
	public static int monthlyCost = 3000;
	public static int[] monthlyDate = new int[] { 3, 1, 1 };
	// 市场报告：月份，日期
	public static int[] yearHotDate1 = new int[] { 1, 5, 9 };
	public static int[] yearHotDate2 = new int[] { 1, 1, 2 };

	// 市场
	public static int marketIDBase = 10000;
	/// <summary>
	/// Used by the achievement that counts the player's games among the top marketTop market games
	/// by earnings.
	/// </summary>
	public static int marketTop = 50;
	public static int personTop = 10;
	public static int newsNum = 20;

	// 随机事件：几率，倍数
	public static int[] mainPlayerEvent = new int[] { 2, 300 };
	public static float[] mainPlayerRandFactor = new float[] { 0.01f, 0.05f };
	public static int[] expEvent = new int[] { 2, 40 };
	public static float[] expRandFactor = new float[] { 1f, 3f };
	public static int ExpBase = 3;
	public static float[] score1Event = new float[] { 3f, 100f };
	public static float[] score2Event = new float[] { 3f, 100f };
	public static float[] score3Event = new float[] { 3f, 100f };
	public static float[] score1Factor = new float[] { 0.05f, 0.15f };
	public static float[] score2Factor = new float[] { 0.05f, 0.15f };
	public static float[] score3Factor = new float[] { 0.05f, 0.15f };

	// 设备：植物经验，奖励，分享
	public static int plantExp = 3;
	public static int plantPeriod = 50;
	public static int awardExp = 50;
	public static int awardTime = 60;
	public static int shareAward = 100;
	public static int shareAwardTimes = 3;

	public static float window_delay = 0.5f;

	// 设备：第一个设备在技能中的序号，iMac，不用睡觉，买房
	public static int deviceSkillIndex = 26;
	/// <summary>
	/// Device indices count from deviceSkillIndex in PlayerData.Skill, so index 0 is Skill[26].
	/// Without that device, the first platform gets no grade and the iOS download share is 0.
	/// </summary>
	public static int iosDeviceIndex = 0;
	public static int awakeDeviceIndex = 8;
	public static int homeIndex = 9;
}
