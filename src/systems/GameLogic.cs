/*
 * Runs the main scene loop of a game-development simulation. Each Update adds frame time, and once
 * it reaches GameDefine.perWorldTime, Working advances the world clock by one tick. That tick runs
 * fixed steps in order: day/night, market events, the monthly cost, development, sales, the clock
 * UI, the award timer, the share button, devices and the busy message. Development moves
 * GameData.Player.curProgress through three phases bounded by progress_1, progress_2 and
 * progress_finish, opening a result window at each boundary. StartPublish then appends the
 * finished game to the selling list, which GameSelling pays out slot by slot by the game's age.
 * Static transforms cached in Start and static flags let other scripts call the static helpers, so
 * those helpers need this component's Start to have run.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameLogic : MonoBehaviour {

    /// <summary>
    /// Global switch for world time. While false, Working skips every tick step and only sets the
    /// clouds animator to daytime 0. Start and WorldTimeContinue set it; WorldTimePause, FinishDev
    /// and the first-time tip clear it.
    /// </summary>
    public static bool TimeGo = true;

    /// <summary>
    /// Windows assigned in the Inspector. GameDeving opens designResult, devResult and devFinish at
    /// the three phase boundaries, and CheckMonthly opens gameover.
    /// </summary>
    public SystemMsg systemMsg;
    public NewsTip newsTip;
    public DevFinish devFinish;
    public GameOver gameover;
    public ChooseArt chooseArt;
    public ShowDesignResult designResult;
    public ShowDevResult devResult;

    /// <summary>
    /// Shows progress through the current phase only, as 0..1 (see GetCurSliderProgress); it is
    /// reset to 0 whenever a boundary is crossed.
    /// </summary>
    public Slider Slider_progress;
    public Transform SellingInfo;
    public Transform Role;
    public Transform BackGround;
    public Transform Award;
    public Transform NewPlayerTip;
    public Transform ImgMake;
    public Transform DevState;
    /// <summary>
    /// Ticks left until the next plant exp reward. Start replaces the initial 10 with
    /// GameDefine.plantPeriod.
    /// </summary>
    private int plantTime = 10;

    /// <summary>
    /// Cached by Start from the scene. They are static so the static UI helpers (UpdateTopInfo,
    /// PlayGetAni, PlayGetNumAni) can reach them, which means those helpers must not run before
    /// Start.
    /// </summary>
    private static Transform Ani;
    private static Transform UI_Ani;
    private static Transform TopInfo;
    /// <summary>
    /// InitAdState sets AD from the stored removedAD value; Start and GetAward reset viewAd to
    /// false.
    /// </summary>
    public static bool viewAd = false;
    public static bool AD = false;

    /// <summary>
    /// Seconds of frame time since the last world tick. Update adds to it every frame, even while
    /// TimeGo is false, and Working resets it to 0 when a tick runs, dropping any excess.
    /// </summary>
    private float timekeeping=0;
    /// <summary>
    /// Running sum of perWorldTime over the ticks since AwardLeftTime last dropped; see Awarding.
    /// </summary>
    private float awardSecond = 0f;
    /// <summary>
    /// Static state of the busy message. Update counts seconds while it is shown, and CheckDoingMsg
    /// closes it once 7 seconds have passed.
    /// </summary>
    private static bool doingMsg_show = false;
    private static float doingMsg_time=0.0f;

    public static void WorldTimeContinue()
    {
        TimeGo = true;
    }

    public static void WorldTimePause()
    {
        TimeGo = false;
    }


    /// <summary>
    /// Instance-method wrapper around the static WorldTimeContinue.
    /// </summary>
    public void WorldTimeContinue2()
    {
        WorldTimeContinue();
    }

    /// <summary>
    /// Pause and Resume toggle the worker flag, which is separate from TimeGo. With IsWorking 0 the
    /// clock still runs, but Deving adds no progress and RandomEvent does nothing.
    /// </summary>
    public static void Pause()
    {
        GameData.Player.IsWorking = 0;
    }

    public static void Resume()
    {
        GameData.Player.IsWorking = 1;
    }

    /// <summary>
    /// Saves before leaving, then waits one second with the loading overlay shown. Invoke finds
    /// ChangeScene by its name string, so renaming that method breaks the transition.
    /// </summary>
    public void ButtonClick_EnterMenu()
    {
        GameData.Save();
        ShowLoading();
        Invoke("ChangeScene", 1f);
    }

    void ChangeScene()
    {
        SceneManager.LoadSceneAsync("menu");
    }

    void ShowLoading()
    {
        // Shows the scene-change overlay under the Canvas; Start shows it for one second on entry
        // and HideLoading turns it off.
        GameObject.Find("Canvas").transform.FindChild("changescene").gameObject.SetActive(true);
    }

    void HideLoading()
    {
        GameObject.Find("Canvas").transform.FindChild("changescene").gameObject.SetActive(false);
    }

    /// <summary>
    /// Called once development passes progress_finish. It stops both the worker and world time so
    /// nothing ticks while the finish window is open. It then computes grade, players, earning and
    /// exp in that order and refreshes the top bar. Time stays paused until WorldTimeContinue is
    /// called, as StartPublish does.
    /// </summary>
    void FinishDev()
    {
        Pause();
        WorldTimePause();
        GameData.ComputeGameGrade();
        GameData.ComputeGamePlayer();
        GameData.ComputeGameEarning();
        GameData.ComputeExp();
        UpdateTopInfo();
        DevState.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stamps the publish time with the current world time and appends the game id to
    /// cur_SellingGame, so GetTimeLong measures the game's sales age from here. It saves before
    /// GameData.InitGame. It then resumes time and refreshes the selling panel with -1 ids, which
    /// hides both record badges unless the newest game is the startup game.
    /// </summary>
    public void StartPublish()
    {
        GameData.Player.cur_GamePublishTime = GameData.World.Time;
        GameData.Player.cur_SellingGame.Add(GameData.Player.cur_GameId);
        GameData.Save();
        GameData.InitGame();
        WorldTimeContinue();
        string fabu_tishi = LanguageBase.GetString(446);
        systemMsg.Msg(fabu_tishi);
        UpdateSellingInfo(-1,-1);
        SetImgMake(false);
    }

    void SetImgMake(bool makestate)
    {
        // Sets the "make" bool of the ImgMake animator: true on working ticks in Deving, false on
        // Start and after publishing.
        ImgMake.gameObject.GetComponent<Animator>().SetBool("make", makestate);
    }

    /// <summary>
    /// Runs 0.05 s after Start via Invoke and picks the bar texture for the phase the saved
    /// progress is in.
    /// </summary>
    void InitDevColor()
    {
        int cur_progress = GetCurProgress();
        ChangeDevColor(cur_progress);
    }

    /// <summary>
    /// Phase 1 uses the design texture; any other value, including 2 and 3, uses the dev texture.
    /// Each call loads the texture through Resources.Load.
    /// </summary>
    void ChangeDevColor(int devType)
    {
        GameObject slider = Slider_progress.transform.FindChild("Fill Area").FindChild("Fill").gameObject;
        Texture2D Jindu = (Texture2D)Resources.Load(GameDefine.design_jindu);
        if (devType == 1)
        {
            slider.GetComponent<CanvasRenderer>().SetTexture(Jindu);
        }
        else
        {
            Jindu = (Texture2D)Resources.Load(GameDefine.dev_jindu);
            slider.GetComponent<CanvasRenderer>().SetTexture(Jindu);
        }
    }

    /// <summary>
    /// Triggers the scene animation for the current phase after every GameDeving call: devani in
    /// phase 2, artani in phase 3, nothing in phase 1.
    /// </summary>
    void DevAni()
    {
        int cur_progress = GetCurProgress();
        if (cur_progress == 2)
        {

            Ani.FindChild("devani").gameObject.SetActive(true);
            Ani.FindChild("devani").gameObject.GetComponent<Animator>().SetTrigger("dev");
        }
        else if (cur_progress == 3)
        {
            Ani.FindChild("artani").gameObject.SetActive(true);
            Ani.FindChild("artani").gameObject.GetComponent<Animator>().SetTrigger("art");
        }
    }

    /// <summary>
    /// One development tick. WorkingTime counts down a work/sleep cycle. Values above
    /// workingTime[1] are the work part, where progress is added. Reaching workingTime[2] or
    /// workingTime[1] exactly switches the role animation, and at 0 the cycle restarts from
    /// workingTime[0].
    /// </summary>
    void Deving()
    {
        if (GameData.Player.IsWorking == 1)
        {
            SetImgMake(true);
            DevState.gameObject.SetActive(true);
            // Decrements first, so the comparisons below see this tick's value.
            GameData.Player.WorkingTime--;
            if (GameData.Player.WorkingTime > GameDefine.workingTime[1])
            {
                // With the awake device unlocked, WorkingTime is pushed back to the cycle start on
                // every work tick. It then never falls to workingTime[1], so the role never goes
                // to sleep.
                if (GameData.Player.DeviceLevel[GameDefine.awakeDeviceIndex]==(int)DeviceLevel.get)
                    GameData.Player.WorkingTime = GameDefine.workingTime[0];
                RoleAni.Work();
                float add=0f;
                // Phase 2 uses dev speed index 0; phases 1 and 3 both use index 1.
                if (GetCurProgress()== 2)
                    add = GameData.GetDevSpeed(0);
                else
                    add = GameData.GetDevSpeed(1);
                GameDeving(add);
            }
            else if (GameData.Player.WorkingTime == GameDefine.workingTime[2])
            {
                RoleAni.SleeptoWork();
            }
            else if (GameData.Player.WorkingTime == GameDefine.workingTime[1])
            {
                RoleAni.WorktoSleep();
            }

            if (GameData.Player.WorkingTime <= 0)
            {
                GameData.Player.WorkingTime = GameDefine.workingTime[0];
            }
        }
        else
        {
            // While not working, the role idles only during the work part of the cycle; a sleeping
            // role is left asleep.
            if (GameData.Player.WorkingTime > GameDefine.workingTime[1])
            {
                RoleAni.Idle();
            }
        }
    }

    /// <summary>
    /// Adds add to curProgress unless that would cross a phase boundary. The tests run from the
    /// finish line down, so one large add that passes progress_finish ends development at once,
    /// without the design or development result windows. Crossing progress_2 or progress_1 instead
    /// parks curProgress 0.1 past that boundary and discards the rest of add. Example with
    /// progress_1 = 100: 98 plus 5 gives 103, so curProgress becomes 100.1 and the design result
    /// opens.
    /// </summary>
    public void GameDeving(float add)
    {
        // Skill 2 multiplies progress only while curProgress is strictly inside phase 2; a skill
        // effect of 0.2 turns add 5 into 6.
        if (GameData.Player.curProgress > GameDefine.progress_1 && GameData.Player.curProgress < GameDefine.progress_2)
        {
            add = add * (1 + GameData.GetSkillEffect(2));
        }
        if (add + GameData.Player.curProgress > GameDefine.progress_finish)
        {
            // If no phase-3 score was computed during the art choice, it is computed now with art
            // -1, the value ChooseArttype passes when no paid art is picked.
            if (GameData.Player.cur_Game_Scores[2]<=0)
                GameData.ComputeGameScore(3,-1);

            FinishDev();
            int devscore = GameData.Player.cur_Game_Scores[0];
            int artscore = GameData.Player.cur_Game_Scores[1];
            int artTotalscore = GameData.Player.cur_Game_Scores[2];

            // Bonus points from random events (Extra2 plus Extra3, see GetExtraScore) are summed
            // per score. Each sum is appended after its base score only when positive, e.g. "80
            // (label：12)".
            int dev_vip_score = GameData.Player.cur_GameScoreExtra2[0] + GameData.Player.cur_GameScoreExtra3[0];
            int art_vip_score = GameData.Player.cur_GameScoreExtra2[1] + GameData.Player.cur_GameScoreExtra3[1];
            int artTotal_vip_score = GameData.Player.cur_GameScoreExtra2[2] + GameData.Player.cur_GameScoreExtra3[2];

            string devStr = devscore.ToString();
            string artStr = artscore.ToString();
            string artTotalStr = artTotalscore.ToString();

            string vipStr = " ("+LanguageBase.GetString(447)+"：";
            if (dev_vip_score > 0)
                devStr = devStr + vipStr + dev_vip_score.ToString() + ")";
            if (art_vip_score > 0)
                artStr = artStr + vipStr + art_vip_score.ToString() + ")";
            if (artTotal_vip_score > 0)
                artTotalStr = artTotalStr + vipStr + artTotal_vip_score.ToString() + ")";

            int recordDevScore = 0;
            int recordArtScore = 0;
            int recordArtTotalScore = 0;

            // Best-score records 2–4 rise only when a score beats them, and the 0/1 flags tell
            // devFinish which ones are new. The startup game instead overwrites all three and
            // never flags a record.
            if (GameData.Player.cur_GameId != (int)GameId.startup)
            {
                if (devscore > GameData.Player.Record[2])
                {
                    recordDevScore = 1;
                    GameData.Player.Record[2] = devscore;
                }
                if (artscore > GameData.Player.Record[3])
                {
                    recordArtScore = 1;
                    GameData.Player.Record[3] = artscore;
                }
                if (artTotalscore > GameData.Player.Record[4])
                {
                    recordArtTotalScore = 1;
                    GameData.Player.Record[4] = artTotalscore;
                }
            }
            else
            {
                GameData.Player.Record[2] = devscore;
                GameData.Player.Record[3] = artscore;
                GameData.Player.Record[4] = artTotalscore;
            }
            devFinish.OpenWindow(devStr, artStr, artTotalStr, recordDevScore, recordArtScore, recordArtTotalScore);
            // Resets the bar and switches back to the phase-1 texture for the next game.
            Slider_progress.value = 0;
            ChangeDevColor(1);
        }
        else if (add + GameData.Player.curProgress > GameDefine.progress_2 && GameData.Player.curProgress <= GameDefine.progress_2 )
        {
            GameData.Player.curProgress = GameDefine.progress_2+0.1f;
            GameData.ComputeGameScore(2,-1);
            int devscore = GameData.Player.cur_Game_Scores[0];
            int artscore = GameData.Player.cur_Game_Scores[1];
            int devscore_vip = GameData.Player.cur_GameScoreExtra2[0];
            int artscore_vip = GameData.Player.cur_GameScoreExtra2[1];
            string devStr = devscore.ToString();
            string artStr = artscore.ToString();
            string vipStr = " (" + LanguageBase.GetString(447) + "：";
            if (devscore_vip>0)
                devStr = devStr + vipStr + devscore_vip.ToString() + ")";
            if (artscore_vip > 0)
                artStr = artStr + vipStr + artscore_vip.ToString() + ")";
            // Only Extra2 bonuses are shown at this stage.
            devResult.OpenWindow(devStr, artStr, 0, 0);
            Slider_progress.value = 0;

            // Value 3 selects the dev texture, the same as 2.
            ChangeDevColor(3);
        }
        else if (add + GameData.Player.curProgress > GameDefine.progress_1 && GameData.Player.curProgress <= GameDefine.progress_1)
        {
            // Parks just past progress_1 so GetCurProgress reports phase 2 from the next tick on,
            // then computes and shows the design-stage dev and art scores.
            GameData.Player.curProgress = GameDefine.progress_1+0.1f;
            GameData.ComputeGameScore(1, -1);
            string tishi = LanguageBase.GetString(448);
            string designStr = tishi+"： " + GameData.Player.cur_Game_Scores[0].ToString();
            string artStr = tishi+"： " + GameData.Player.cur_Game_Scores[1].ToString();
            designResult.OpenWindow(designStr, artStr);
            Slider_progress.value = 0;

            ChangeDevColor(2);
        }
        else
        {
            // No boundary crossed: advances progress and labels the bar with the phase text.
            GameData.Player.curProgress = GameData.Player.curProgress + add;
            
            Slider_progress.value = GetCurSliderProgress();
            if (GetCurProgress() == 1)
            {
                DevState.FindChild("state").gameObject.GetComponent<Text>().text = LanguageBase.GetString(449);
            }
            else if (GetCurProgress() == 2)
            {
                DevState.FindChild("state").gameObject.GetComponent<Text>().text = LanguageBase.GetString(450);
            }
            else if (GetCurProgress() == 3)
            {
                DevState.FindChild("state").gameObject.GetComponent<Text>().text = LanguageBase.GetString(451);
            }
        }
        // These run after every progress step, including boundary steps and AccelerateDeving.
        // RandomEvent exits early unless the worker flag is 1.
        DevAni();
        UpdateProgress();
        RandomEvent(1);
        RandomEvent(2);
        RandomEvent(3);
    }

    /// <summary>
    /// Maps curProgress to phase 1, 2 or 3 with the lower bound inclusive, so a value equal to
    /// progress_1 is phase 2.
    /// </summary>
    int GetCurProgress()
    {
        int index = 1;
        if (GameData.Player.curProgress < GameDefine.progress_1)
            index = 1;
        else if (GameData.Player.curProgress < GameDefine.progress_2)
            index = 2;
        else
            index = 3;
        return index;
    }

    /// <summary>
    /// Fraction of the current phase done. Example: progress_1 = 100, progress_2 = 300 and
    /// curProgress 200 give (200 − 100) / 200 = 0.5.
    /// </summary>
    float GetCurSliderProgress()
    {
        float curMaxProgress, progress;
        if (GameData.Player.curProgress < GameDefine.progress_1)
        {
            curMaxProgress = GameDefine.progress_1;
            progress = GameData.Player.curProgress / curMaxProgress;
        }
        else if (GameData.Player.curProgress < GameDefine.progress_2)
        {
            curMaxProgress = GameDefine.progress_2 - GameDefine.progress_1;
            progress = (GameData.Player.curProgress - GameDefine.progress_1) / curMaxProgress;
        }
        else
        {
            curMaxProgress = GameDefine.progress_finish - GameDefine.progress_2;
            progress = (GameData.Player.curProgress - GameDefine.progress_2) / curMaxProgress;
        }
        return progress;
    }

    /// <summary>
    /// art indexes GameConfig.Art.Cost, and -1 means no paid art, which skips the money check. With
    /// too little money the window stays open and no score is computed. Otherwise the cost is paid,
    /// the phase-3 score is computed with this art and the window closes.
    /// </summary>
    public void ChooseArttype(int art)
    {
        if (art > -1)
        {
            if (GameData.Player.Money<GameConfig.Art.Cost[art])
            {
                string tishi = LanguageBase.GetString(452);
                systemMsg.Msg(tishi);
                return;
            }
            GameData.SetMoney(-GameConfig.Art.Cost[art]);
            UpdateTopInfo();
        }
        GameData.ComputeGameScore(3, art);
        chooseArt.CloseWindow();
    }

    /// <summary>
    /// Forces a step of 1000; see GameDeving for how a step this size stops at the next boundary or
    /// ends development.
    /// </summary>
    public void AccelerateDeving()
    {
        GameDeving(1000);
    }

    void UpdateProgress()
    {
        // Label shows the bar as a percentage with two decimals; value 0.4567 prints "45.67%".
        Slider_progress.transform.FindChild("txt_progress").gameObject.GetComponent<Text>().text = (Slider_progress.value * 100f).ToString("f2") + "%";
    }

    /// <summary>
    /// Distance from time to now in Time[3] units, weighting Time[0] by 480, Time[1] by 40, Time[2]
    /// by 10 and Time[3] by 1; Time[4] is ignored. Example: now [2,3,1,5] and time [2,1,4,2] give
    /// 2×40 − 3×10 + 3 = 53. The result is negative when time lies ahead, which WorldEvent uses to
    /// tell whether a market date has arrived.
    /// </summary>
    int GetTimeLong(int[] time)
    {
        int[] worldTime = GameData.World.Time;
        return ((worldTime[0] - time[0]) * 480 + (worldTime[1] - time[1]) * 40 + (worldTime[2] - time[2]) * 10 + (worldTime[3] - time[3]));
    }

    /// <summary>
    /// Buys advertising for the newest selling game. All checks run before any money is spent: a
    /// game must be selling, its ad players must be below maxADPlayer, the cost must be affordable
    /// and sales slots must remain. Only then is the cost paid and the extra players spread over
    /// the remaining slots of GamePlayerIncrease0.
    /// </summary>
    public void UseAD(int ADtype)
    {
        string tishi;
        // Entry 0 of cur_SellingGame is not treated as a selling game here or in GameSelling, so
        // at least two entries are needed.
        if (GameData.Player.cur_SellingGame.Count <= 1)
        {
            tishi = LanguageBase.GetString(453);
            SysMsg(tishi);
            return;
        }
        int ADgame_id = GameData.Player.cur_SellingGame[GameData.Player.cur_SellingGame.Count - 1];
        int curADPlayer = GameData.GetGameADPlayer(ADgame_id);
        if (curADPlayer >= GameDefine.maxADPlayer)
        {
            tishi = LanguageBase.GetString(454);
            SysMsg(tishi);
            return;
        }
        int cost = GameConfig.AD.Cost[ADtype];
        if (cost > GameData.Player.Money)
        {
            tishi = LanguageBase.GetString(452);
            SysMsg(tishi);
            return;
        }
        // Random multiplier from the pair in this AD type's Rand entry; the int cast truncates.
        int addPlayer = (int)(GameConfig.AD.Player[ADtype] * UnityEngine.Random.Range(GameConfig.AD.Rand[ADtype][0], GameConfig.AD.Rand[ADtype][1]));
        
        // Caps the purchase at the room left under maxADPlayer. When that room is at most
        // minAddADPlayer, the purchase fills it exactly, even if the roll was smaller. Example:
        // max 1000, current 960, minAdd 50 gives room 40 ≤ 50, so addPlayer becomes 40.
        if (addPlayer > (GameDefine.maxADPlayer - curADPlayer))
            addPlayer = GameDefine.maxADPlayer - curADPlayer;
        if (GameDefine.maxADPlayer - curADPlayer <= GameDefine.minAddADPlayer)
            addPlayer = GameDefine.maxADPlayer - curADPlayer;

        int[] publishtime = GameData.GamePublishTime(ADgame_id);
        int intTimeLong = GetTimeLong(publishtime);
        int[] gameIncPlayer = GameData.GamePlayerIncrease0(ADgame_id);
        // Slots not yet paid out. The current slot is index intTimeLong − 1, so a 10-slot array at
        // intTimeLong 4 leaves 7 (indices 3–9).
        int leftTime = gameIncPlayer.Length - (intTimeLong - 1);

        if (leftTime <= 0)
        {
            tishi = LanguageBase.GetString(456);
            SysMsg(tishi);
            return;
        }

        GameData.SetMoney(-cost);
        GameData.SetADPlayer(ADgame_id, addPlayer + curADPlayer);

        // Each remaining slot gets addPlayer / leftTime by integer division; 100 over 7 slots adds
        // 14 each, 98 in total.
        for (int i = 0; i < gameIncPlayer.Length; i++)
        {
            if (i >= (intTimeLong - 1))
                gameIncPlayer[i] = gameIncPlayer[i] + addPlayer / leftTime;
        }
        // Writes the changed array back under the per-game PlayerPrefsX key.
        PlayerPrefsX.SetIntArray("Game" + ADgame_id.ToString() + "GamePlayerIncrease0", gameIncPlayer);



        // Closes the AD choice window and shows how many players were added.
        GameObject ADpic = GameObject.Find("Canvas").transform.FindChild("chooseAD").gameObject;
        ADpic.GetComponent<chooseAD>().CloseWindow();
        
        string ADShowTip = LanguageBase.GetString(457) + addPlayer.ToString();
        ShowSystemTip(ADShowTip);
    }

    /// <summary>
    /// Sales step for each selling game from index 1. Payouts happen only on ticks whose Time[4]
    /// equals 5 and while the game's age intTimeLong is from 1 to the slot count. On those ticks,
    /// slot intTimeLong − 1 of each increase array is added to the game's three player counts and
    /// to money and the current player totals, and the game's earnings grow by ComputeEarning for
    /// the three slot values. Everything is then saved.
    /// </summary>
    void GameSelling()
    {
        bool hasAddMoney = false;
        int gameid0 = -1;
        int gameid1 = -1;
        for (int i = 1; i < GameData.Player.cur_SellingGame.Count; i++)
        {
            int sellingGame = GameData.Player.cur_SellingGame[i];
            int[] playernums = GameData.GetGamePlayer(sellingGame);
            int[] playerInc0 = GameData.GamePlayerIncrease0(sellingGame);
            int[] playerInc1 = GameData.GamePlayerIncrease1(sellingGame);
            int[] playerInc2 = GameData.GamePlayerIncrease2(sellingGame);
            int gameEarning = GameData.GetGameEarnings(sellingGame);
            int[] gameEarningInc = GameData.GameEarningIncrease(sellingGame);
            int[] publishtime = GameData.GamePublishTime(sellingGame);
            int intTimeLong = GetTimeLong(publishtime);

            if (intTimeLong > 0 && intTimeLong <= gameEarningInc.Length && GameData.World.Time[4] == 5)
            {
                //玩家增加
                playernums[0] = playernums[0] + playerInc0[intTimeLong - 1];
                playernums[1] = playernums[1] + playerInc1[intTimeLong - 1];
                playernums[2] = playernums[2] + playerInc2[intTimeLong - 1];

                //总收入增加
                gameEarning = gameEarning +
                    GameData.ComputeEarning(sellingGame, playerInc0[intTimeLong - 1])
                    + GameData.ComputeEarning(sellingGame, playerInc1[intTimeLong - 1])
                    + GameData.ComputeEarning(sellingGame, playerInc2[intTimeLong - 1]);
                
                //金钱增加
                GameData.SetMoney(gameEarningInc[intTimeLong - 1]);

                GameData.SetCurPlayer(playerInc0[intTimeLong - 1], playerInc1[intTimeLong - 1], playerInc2[intTimeLong - 1]);
                GameData.SetGamePlayer(sellingGame, playernums);
                GameData.SetGameEarnings(sellingGame, gameEarning);
                GameData.Save();

                if (gameEarningInc[intTimeLong - 1] > 0)
                    hasAddMoney = true;

                // Achievement check 4 runs after each payout.
                GameData.CheckAchieve(4, 0);
            }

			//全部收入已经产生
			if (intTimeLong > gameEarningInc.Length)
			{
                // Once the age passes the last slot, the game leaves the list and its main players
                // are credited. i steps back when another entry has shifted into slot i, so that
                // entry is not skipped.
                GameData.Player.cur_SellingGame.RemoveAt(i);
                GameData.SetMainPlayer(GameData.GetGameMainPlayer(sellingGame));
                PlayGetAni("player");
                if (i < GameData.Player.cur_SellingGame.Count)
                    i--;
			}

            //记录
            if (GameData.GetGameEarnings(sellingGame) > GameData.Player.Record[0])
            {
                GameData.Player.Record[0] = GameData.GetGameEarnings(sellingGame);
                gameid0 = sellingGame;
            }
            if (GameData.GetGamePlayerNum(sellingGame) > GameData.Player.Record[1])
            {
                GameData.Player.Record[1] = GameData.GetGamePlayerNum(sellingGame);
                gameid1 = sellingGame;
            }
        }
        // Passing -2 tells UpdateSellingInfo to leave the record badges as they are on ticks with
        // no income.
        if (hasAddMoney)
        {
            UpdateSellingInfo(gameid0,gameid1);
            PlayGetAni("money");
        }
        else
            UpdateSellingInfo(-2, -2);
    }

    /// <summary>
    /// Shows the newest selling game's name, earnings and players, or hides the panel when only
    /// entry 0 remains. For the record ids, -2 leaves the badges as they are, -1 or another game's
    /// id hides the badge, and the newest game's id shows it. The startup game never changes the
    /// badges.
    /// </summary>
    void UpdateSellingInfo(int gameid0,int gameid1)
    {
        if (GameData.Player.cur_SellingGame.Count > 1)
        {
            if (!SellingInfo.gameObject.activeSelf)
                SellingInfo.gameObject.SetActive(true);
            int gameid = GameData.Player.cur_SellingGame[GameData.Player.cur_SellingGame.Count - 1];
            int gameEarning = GameData.GetGameEarnings(gameid);
            int playerNum = GameData.GetGamePlayerNum(gameid);

            SellingInfo.FindChild("Name").FindChild("Text").gameObject.GetComponent<Text>().text = GameData.GetGameName(gameid).ToString();

            Text txt_money = SellingInfo.FindChild("Money").FindChild("Text").gameObject.GetComponent<Text>();
            Text txt_player = SellingInfo.FindChild("Player").FindChild("Text").gameObject.GetComponent<Text>();

            if (gameid != (int)GameId.startup && gameid0 != -2)
            {
                //money record
                if (gameid0 != -1 && gameid0 == gameid)
                {
                    SellingInfo.FindChild("Money").FindChild("Record").gameObject.SetActive(true);
                }
                else
                {
                    SellingInfo.FindChild("Money").FindChild("Record").gameObject.SetActive(false);
                }

                if (gameid1 != -1 && gameid1 == gameid)
                {
                    SellingInfo.FindChild("Player").FindChild("Record").gameObject.SetActive(true);
                }
                else
                {
                    SellingInfo.FindChild("Player").FindChild("Record").gameObject.SetActive(false);
                }
            }

            txt_money.text = gameEarning.ToString();
            txt_player.text = playerNum.ToString();
        }
        else
        {
            SellingInfo.gameObject.SetActive(false);
        }
    }

    void UpdateTime()
    {
        TopInfo.FindChild("Time").FindChild("year").gameObject.GetComponent<Text>().text = GameData.World.Time[0].ToString();
        TopInfo.FindChild("Time").FindChild("month").gameObject.GetComponent<Text>().text = GameData.World.Time[1].ToString();
        TopInfo.FindChild("Time").FindChild("week").gameObject.GetComponent<Text>().text = GameData.World.Time[2].ToString();
        // Week bar = ((Time[3] − 1) × oneDayTime + Time[4]) / oneWeekTime. With oneDayTime 10,
        // oneWeekTime 70, Time[3] 3 and Time[4] 5 it is 25/70 ≈ 0.36.
        float weekProgress = (float)((GameData.World.Time[3] - 1) * GameDefine.oneDayTime + GameData.World.Time[4]) / GameDefine.oneWeekTime;
        TopInfo.FindChild("Slider").gameObject.GetComponent<Slider>().value = weekProgress;
    }

    /// <summary>
    /// Static refresh of the money, exp and main-player counters, writing a text only when its
    /// parsed value differs. Money uses TryParse because at or above maxMoney its text is replaced
    /// with a localized string. The exp and main-player texts go through int.Parse, so they must
    /// hold plain numbers. The goal bars are redrawn only when the main-player count changed.
    /// </summary>
    public static void UpdateTopInfo()
    {
        int money = GameData.Player.Money;
        int exp = GameData.Player.Exp;
        int mainPlayer = GameData.Player.MainPlayer;
        
        GameObject txt_money = TopInfo.FindChild("Money").FindChild("Text").gameObject;
        GameObject txt_exp = TopInfo.FindChild("Exp").FindChild("Text").gameObject;
        GameObject txt_mainplayer = GameObject.Find("Canvas").transform.FindChild("goal").FindChild("img_goal").FindChild("num").gameObject;
        int shownMoney;
        if (!int.TryParse(txt_money.GetComponent<Text>().text, out shownMoney) || money != shownMoney)
        {
            txt_money.GetComponent<Text>().text = money.ToString();
            if (money >= GameDefine.maxMoney)
            {
                txt_money.GetComponent<Text>().text = LanguageBase.GetString(458);
            }
        }
        if (exp != int.Parse(txt_exp.GetComponent<Text>().text))
        {
            txt_exp.GetComponent<Text>().text = exp.ToString();
        }

        if (mainPlayer != int.Parse(txt_mainplayer.GetComponent<Text>().text))
        {
            txt_mainplayer.GetComponent<Text>().text = mainPlayer.ToString();
            UpdatePlayerProgress();
        }
    }

    /// <summary>
    /// Three goal bars cover 0–1,000, 1,000–10,000 and 10,000–1,000,000 main players. Each fraction
    /// is capped at 1, and values below a bar's start come out negative. Example: 5,500 gives 1,
    /// 0.5 and about −0.0045, which the Slider clamps to its minimum.
    /// </summary>
    public static void UpdatePlayerProgress()
    {
        float player = GameData.Player.MainPlayer;
        float[] percen = new float[3];
        percen[0] = player / 1000f;
        percen[1] = (player - 1000f) / 9000f;
        percen[2] = (player - 10000f) / 990000f;
        for (int i = 0; i < percen.Length; i++)
        {
            if (percen[i] > 1)
                percen[i] = 1;
        }
        Transform goal = GameObject.Find("Canvas").transform.FindChild("goal");
        goal.FindChild("jindu").FindChild("jindu0").gameObject.GetComponent<Slider>().value = percen[0];
        goal.FindChild("jindu").FindChild("jindu1").gameObject.GetComponent<Slider>().value = percen[1];
        goal.FindChild("jindu").FindChild("jindu2").gameObject.GetComponent<Slider>().value = percen[2];

    }

    /// <summary>
    /// Unknown types do nothing, and "player" has no animation and only refreshes the top bar. The
    /// money animation lives under the UI canvas; exp and zhiwu_exp live under the scene canvas.
    /// </summary>
    public static void PlayGetAni(string anitype)
    {
        if (anitype == "money")
        {
            UI_Ani.FindChild("moneyani").gameObject.SetActive(true);
            UI_Ani.FindChild("moneyani").gameObject.GetComponent<Animator>().SetTrigger("get");
        }
        else if (anitype == "exp")
        {
            Ani.FindChild("expani").gameObject.SetActive(true);
            Ani.FindChild("expani").gameObject.GetComponent<Animator>().SetTrigger("get");
        }

        else if (anitype == "player")
        {
            UpdateTopInfo();
        }
        else if (anitype == "zhiwu_exp")
        {
            Ani.FindChild("zhiwu_expani").gameObject.SetActive(true);
            Ani.FindChild("zhiwu_expani").gameObject.GetComponent<Animator>().SetTrigger("get");
        }
    }

    /// <summary>
    /// Plays the counter's animation for money or exp, then refreshes the top bar for any type.
    /// </summary>
    public static void PlayGetNumAni(string anitype)
    {
        if (anitype == "money")
        {
            TopInfo.FindChild("Money").gameObject.GetComponent<Animator>().SetTrigger("get");
        }
        else if (anitype == "exp")
        {
            TopInfo.FindChild("Exp").gameObject.GetComponent<Animator>().SetTrigger("get");
        }
        UpdateTopInfo();
    }

    public static void ShowSystemTip(string tip)
    {
        // Clones the systemTip template under the Canvas on every call, so several tips can be on
        // screen together.
        Transform SystemTip = UnityEngine.Object.Instantiate(GameObject.Find("Canvas").transform.FindChild("systemTip"), GameObject.Find("Canvas").transform);
        SystemTip.gameObject.GetComponent<SystemTip>().OpenWindow(tip);
    }

    public static void ShowSystemTip2(string tip)
    {
        Transform SystemTip = UnityEngine.Object.Instantiate(GameObject.Find("Canvas").transform.FindChild("systemTip"), GameObject.Find("Canvas").transform);
        // Same as ShowSystemTip, except the clone is opened with OpenWindow2.
        SystemTip.gameObject.GetComponent<SystemTip>().OpenWindow2(tip);
    }

    //update achievement ui.
    public static void UpdateUIAchieve()
    {
        // Shows the first unfinished achievement from GameConfig.Achievement.UIshow. If all of
        // those are done, it shows the first unfinished one across GameData.LeaveAchieveList in
        // list order, and if none remain, the alldone marker.
        bool flag = false;
        for (int i = 0; i < GameConfig.Achievement.UIshow.Length; i++)
        {
            if (GameData.Player.AchieveFinish[GameConfig.Achievement.UIshow[i]] != 1)
            {
                GameObject.Find("Canvas").transform.FindChild("btn_achieve").FindChild("achieve").gameObject.GetComponent<Text>().text = GameData.GetAchieveDescAndCur(GameConfig.Achievement.UIshow[i]);
                flag = true;
                break;
            }
        }
        if (!flag)
        {
            // The inner break only leaves the inner loop; the outer loop stops through its !flag
            // condition.
            for (int m = 0; m < GameData.LeaveAchieveList.Count && !flag; m++)
            {
                for (int i = 0; i < GameData.LeaveAchieveList[m].Count; i++)
                {
                    if (GameData.Player.AchieveFinish[GameData.LeaveAchieveList[m][i]] != 1)
                    {
                        GameObject.Find("Canvas").transform.FindChild("btn_achieve").FindChild("achieve").gameObject.GetComponent<Text>().text = GameData.GetAchieveDescAndCur(GameData.LeaveAchieveList[m][i]);
                        flag = true;
                        break;
                    }
                }
            }

        }
        if (!flag)
        {
            GameObject.Find("Canvas").transform.FindChild("btn_achieve").FindChild("alldone").gameObject.SetActive(true);
        }
    }

    //加载解锁的设备。
    public static void LoadDevice()
    {
        //桌上电脑是否解锁。。
        if (GameData.Player.DeviceLevel[GameDefine.iosDeviceIndex] == (int)DeviceLevel.get)
        {
            // Unlocked slots only turn objects on; a locked slot leaves its object as the scene
            // has it. Slot iosDeviceIndex shows PC_2, and slots 4–7 show the other objects.
            GameObject.Find("Scene").transform.FindChild("PC_2").gameObject.SetActive(true);
        }
        //植物是否解锁。
        if (GameData.Player.DeviceLevel[4] == (int)DeviceLevel.get)
        {
            GameObject.Find("Scene").transform.FindChild("zhiwu").gameObject.SetActive(true);
        }
        //游戏机是否解锁
        if (GameData.Player.DeviceLevel[5] == (int)DeviceLevel.get)
        {
            GameObject.Find("Scene").transform.FindChild("youxiji").gameObject.SetActive(true);
        }
        //吉他是否解锁
        if (GameData.Player.DeviceLevel[6] == (int)DeviceLevel.get)
        {
            GameObject.Find("Scene").transform.FindChild("jita").gameObject.SetActive(true);
        }
        //手办是否解锁
        if (GameData.Player.DeviceLevel[7] == (int)DeviceLevel.get)
        {
            GameObject.Find("Scene").transform.FindChild("shouban").gameObject.SetActive(true);
        }

    }

    void LoadNameAndRole()
    {
        TopInfo.FindChild("img_name").FindChild("Name").gameObject.GetComponent<Text>().text = GameData.Player.Name;
        // GameData.Player.Role indexes GameConfig.PlayerRole.IconPath. The sprite covers the whole
        // texture with a centred pivot.
        Texture2D role = (Texture2D)Resources.Load(GameConfig.PlayerRole.IconPath[GameData.Player.Role]);
        Sprite roleSprite = Sprite.Create(role, new Rect(new Vector2(0, 0), new Vector2(role.width, role.height)), new Vector2(0.5f, 0.5f));
        Role.gameObject.GetComponent<SpriteRenderer>().sprite = roleSprite;
    }

    public void ShowNewPlayerTip()
    {
        // Shown once per save: the PlayerPrefs flag is set as soon as the tip opens, and world
        // time pauses until something resumes it. GameOverrr's DeleteAll clears the flag, so a
        // fresh start shows the tip again.
        if (PlayerPrefs.GetString("newplayerTipShowed") != "yes")
        {
            WorldTimePause();
            NewPlayerTip.gameObject.SetActive(true);
            NewPlayerTip.FindChild("content").gameObject.SetActive(true);
            NewPlayerTip.FindChild("detail").gameObject.SetActive(false);
            PlayerPrefs.SetString("newplayerTipShowed", "yes");
        }
        else
        {
            NewPlayerTip.gameObject.SetActive(false);
        }
    }

    public void ShowNewPlayerTipDetail()
    {
        // Reopens the tip panel with the detail page in place of the content page.
        NewPlayerTip.gameObject.SetActive(true);
        NewPlayerTip.FindChild("content").gameObject.SetActive(false);
        NewPlayerTip.FindChild("detail").gameObject.SetActive(true);
    }

    public void CloseNewPlayerTip()
    {
        NewPlayerTip.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs 0.05 s after Start. When RoleAni.FirstEnter returns false, the role is shown in the
    /// pose for the saved state, using the same WorkingTime rule as Deving. When it returns true, a
    /// news entry is added directly, without NewsNotice's popup or its newsNum trim.
    /// </summary>
    void FirstEnter()
    {
        if (!RoleAni.FirstEnter())
        {
            Role.gameObject.SetActive(true);
            if (GameData.Player.IsWorking == 1)
            {
                if (GameData.Player.WorkingTime>GameDefine.workingTime[1])
                    RoleAni.Work();
                else
                    RoleAni.Sleep();
            }
            else
            {
                RoleAni.Idle();
            }
        }
        else
        {
            string news= LanguageBase.GetString(459);
            GameData.World.News.Add(news);
        }
    }

    /// <summary>
    /// Charges the monthly cost on the tick whose Time[2..4] match monthlyDate, and is skipped once
    /// the home device is unlocked. The cost varies ±10%, so monthlyCost 1000 gives 900 to 1100.
    /// </summary>
    void CheckMonthly()
    {
        if (GameData.Player.DeviceLevel[GameDefine.homeIndex] == (int)DeviceLevel.get)
        {
            return;
        }
        int[] curTime = GameData.World.Time;
        if (curTime[2] == GameDefine.monthlyDate[0] && curTime[3] == GameDefine.monthlyDate[1] && curTime[4] == GameDefine.monthlyDate[2])
        {
            //启动金扣除。
            int cost = (int)(GameDefine.monthlyCost * UnityEngine.Random.Range(0.9f, 1.1f));
            GameData.SetMoney(-cost);

            if (GameData.Player.Money < 0)
            {
                // The first drop below zero money sets the Owed flag and warns. A later drop while
                // the flag is set opens game over, and GameOverrr's DeleteAll clears the flag.
                if (PlayerPrefs.GetString("Owed") == "yes")
                {
                    //欠费次数已经超过一次。游戏结束
                    string content = LanguageBase.GetString(460) + GameData.Player.EarningMoney.ToString()
                        + " Money";
                    gameover.OpenWindow(content);
                }
                else
                {
                    //没有欠过费，就欠费。
                    PlayerPrefs.SetString("Owed", "yes");
                    string tishi = LanguageBase.GetString(461);
                    ShowSystemTip2(tishi);
                }

            }
            else
            {
                string tishi = LanguageBase.GetString(462)+cost.ToString()+LanguageBase.GetString(463);
                ShowSystemTip2(tishi);
            }

            UpdateTopInfo();
        }
    }

    /// <summary>
    /// Releases at most one market game per tick. The next id is the last released id plus one, and
    /// it goes online once its configured time is reached (GetTimeLong ≥ 0). Example: marketIDBase
    /// 100 and last id 104 mean id 105 uses GameConfig.MarketGame.Time[5]. The yearly report fires
    /// when Time[1] is any of the three yearHotDate1 values and Time[2..4] equal yearHotDate2.
    /// </summary>
    void WorldEvent()
    {
        //市场事件-游戏上线。。
        int[] curTime = GameData.World.Time;
        //最近上线的游戏
        int nextOnlineGame = GameData.World.MarketGame[GameData.World.MarketGame.Count - 1]+1;
        //相应的时间
        int marketTimeID = nextOnlineGame - GameDefine.marketIDBase;
        // Stops releasing once every configured market game is out.
        if (marketTimeID + 1 <= GameConfig.MarketGame.Time.Length)
        {
            int[] gameOnlineTime = GameConfig.MarketGame.Time[marketTimeID];
            if (GetTimeLong(gameOnlineTime) >= 0)
            {
                MarketGameOnline(nextOnlineGame);
            }
        }
        if (curTime[1] == GameDefine.yearHotDate1[0] || curTime[1] == GameDefine.yearHotDate1[1] || curTime[1] == GameDefine.yearHotDate1[2])
        {
            if (curTime[2] == GameDefine.yearHotDate2[0] && curTime[3] == GameDefine.yearHotDate2[1] && curTime[4] == GameDefine.yearHotDate2[2])
            {
                MarketReport();
            }
        }
        
    }

    /// <summary>
    /// Every released game is appended, but only hot ones change the current hot background and
    /// type and make news.
    /// </summary>
    void MarketGameOnline(int gameid)
    {
        GameData.World.MarketGame.Add(gameid);
        int marketgameid = gameid - GameDefine.marketIDBase;
        if (GameConfig.MarketGame.IsHot[marketgameid]==1)
        {
            GameData.World.curHotGameBack = GameConfig.MarketGame.GameBack[marketgameid];
            GameData.World.curHotGameType = GameConfig.MarketGame.GameType[marketgameid];
            string marketNews = string.Format(LanguageBase.GetString(464), LanguageBase.GetString(GameConfig.MarketGame.Name[marketgameid]));
            NewsNotice(marketNews);
        }
    }
    

    void MarketReport()
    {
        // Integer Random.Range excludes the upper bound, so the pick is always a valid index into
        // GameConfig.GameType.Name.
        GameData.World.yearHotGameType = UnityEngine.Random.Range(0, GameConfig.GameType.Name.Length);
        string news = string.Format(LanguageBase.GetString(465), LanguageBase.GetString(GameConfig.GameType.Name[GameData.World.yearHotGameType]));
        NewsNotice(news);
    }

    /// <summary>
    /// Adds and shows the news, then drops the oldest entry if the list is now over newsNum. One
    /// removal per call keeps the list at newsNum as long as it held at most that before.
    /// </summary>
    void NewsNotice(string news)
    {
        GameData.World.News.Add(news);
        newsTip.Msg(news, 1, 0);
        if (GameData.World.News.Count>GameDefine.newsNum)
        {
            GameData.World.News.RemoveAt(0);
        }
    }

    /// <summary>
    /// Three independent rolls made after each GameDeving call; none fire unless the worker flag is
    /// 1.
    /// </summary>
    void RandomEvent(int randtype)
    {
        //玩家触发几率。
        if (GameData.Player.IsWorking != 1)
            return;
        if (randtype == 1)
        {           
            // Needs at least five games in GetGameList. Integer Random.Range excludes its upper
            // bound, so with mainPlayerEvent = [5, 100] the roll is 1–99 and hits on 1–4, a 4/99
            // chance.
            if (GameData.GetGameList().Length >= 5 && UnityEngine.Random.Range(1, GameDefine.mainPlayerEvent[1]) < GameDefine.mainPlayerEvent[0])
            {
                // Scales the current main players by a random factor; if the product truncates to
                // 0, nothing happens.
                int player = (int)(GameData.Player.MainPlayer * UnityEngine.Random.Range(GameDefine.mainPlayerRandFactor[0], GameDefine.mainPlayerRandFactor[1]));
                if (player > 0)
                {
                    GameData.SetMainPlayer(player);
                    PlayGetAni("player");
                    string news = LanguageBase.GetString(466)+player.ToString() + "】 !";
                    NewsNotice(news);
                }
            }
        }
        else if (randtype == 2)
        {
            // Uses the same exclusive-bound odds as the main-player roll, with expEvent.
            if (UnityEngine.Random.Range(1, GameDefine.expEvent[1]) < GameDefine.expEvent[0])
            {
                int exp = (int)(GameDefine.ExpBase * UnityEngine.Random.Range(GameDefine.expRandFactor[0], GameDefine.expRandFactor[1]));
                if (exp > 0)
                {
                    GameData.SetExp(exp);
                    PlayGetAni("exp");
                }
            }
        }
        else if (randtype == 3)
        {
            // Bonus scores: in phase 2 a coin flip picks dev (1) or art (2), and phase 3 gets the
            // art-total bonus. Phase 1 gets none.
            if (GetCurProgress() == 2)
            {
                if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
                    GetExtraScore(1);
                else
                    GetExtraScore(2);
            }
            else if (GetCurProgress() == 3)
            {
                GetExtraScore(3);
            }
        }
    }

    /// <summary>
    /// Float Random.Range includes both ends. Types 1 and 2 hit when a roll in [1, scoreNEvent[1]]
    /// is at most scoreNEvent[0], scaled by dev speed over devTime and by skill 4. Their bonus is a
    /// random fraction of the current dev or art score, boosted by skill 5, and goes into Extra2.
    /// Type 3 uses a fixed chance and adds a fraction of the art-total score to Extra3[2]. Example:
    /// factor 0.1, score 80 and skill-5 effect 0.25 give (int)(0.1 × 80 × 1.25) = 10.
    /// </summary>
    void GetExtraScore(int scoretype)
    {
        int totaladdscore = 0;
        Transform ani = Ani.FindChild("score1ani");
        if (scoretype == 1)
        {
            if (UnityEngine.Random.Range(1f, GameDefine.score1Event[1]) <= GameDefine.score1Event[0]*(GameData.GetDevSpeed(0) / GameDefine.devTime) * (1+GameData.GetSkillEffect(4)))
            {
                totaladdscore = (int)(UnityEngine.Random.Range(GameDefine.score1Factor[0], GameDefine.score1Factor[1]) * GameData.Player.cur_Game_Scores[0] * (1+GameData.GetSkillEffect(5)));
                GameData.Player.cur_GameScoreExtra2[0] = GameData.Player.cur_GameScoreExtra2[0] + totaladdscore;
            }
        }
        else if (scoretype == 2)
        {
            if (UnityEngine.Random.Range(1f, GameDefine.score2Event[1]) <= GameDefine.score2Event[0]*(GameData.GetDevSpeed(0) / GameDefine.devTime) * (1+GameData.GetSkillEffect(4)))
            {
                totaladdscore = (int)(UnityEngine.Random.Range(GameDefine.score2Factor[0], GameDefine.score2Factor[1]) * GameData.Player.cur_Game_Scores[1] * (1+GameData.GetSkillEffect(5)));
                GameData.Player.cur_GameScoreExtra2[1] = GameData.Player.cur_GameScoreExtra2[1] + totaladdscore;
                ani = Ani.FindChild("score2ani");
            }
        }
        else if (scoretype == 3)
        {
            if (UnityEngine.Random.Range(1f, GameDefine.score3Event[1]) <= GameDefine.score3Event[0])
            {
                totaladdscore = (int)(UnityEngine.Random.Range(GameDefine.score3Factor[0], GameDefine.score3Factor[1]) * (GameData.Player.cur_Game_Scores[2]));
                GameData.Player.cur_GameScoreExtra3[2] = GameData.Player.cur_GameScoreExtra3[2] + totaladdscore;
                ani = Ani.FindChild("score3ani");
            }
        }
        
        // A zero result, from a miss or a score that rounds down to 0, shows nothing. Otherwise
        // the popup object is switched off and on before its text and trigger are set.
        if (totaladdscore > 0)
        {
            ani.gameObject.SetActive(false);
            ani.gameObject.SetActive(true);
            ani.FindChild("Image").FindChild("Text").gameObject.GetComponent<Text>().text ="+ " + totaladdscore.ToString();
            ani.gameObject.GetComponent<Animator>().SetTrigger("get");
        }
        
    }

    /// <summary>
    /// Once slot 4 is unlocked, grants plantExp every plantPeriod + 1 ticks. With plantPeriod 3 the
    /// counter goes 3, 2, 1, 0 over three ticks and pays on the fourth, then resets.
    /// </summary>
    void DeviceWorking()
    {
        if (GameData.Player.DeviceLevel[4] == (int)DeviceLevel.get)
        {
            if (plantTime <= 0)
            {
                GameData.SetExp(GameDefine.plantExp);
                PlayGetAni("zhiwu_exp");
                plantTime = GameDefine.plantPeriod;
            }
            else
                plantTime--;
        }
    }

    public static void GameWin()
    {
        GameObject canvas = GameObject.Find("Canvas");
        // Opens the Win window found under the Canvas.
        canvas.transform.FindChild("win").gameObject.GetComponent<Win>().OpenWindow();
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, including the tip, Owed and share counters, and sets
    /// DearPlayer to empty. It then calls GameData.Load and loads the menu without the loading
    /// overlay.
    /// </summary>
    public void GameOverrr()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("DearPlayer", String.Empty);
        GameData.Load();
        SceneManager.LoadSceneAsync("menu");
    }

    /// <summary>
    /// With start true, only picks the day or night animation for the saved DayTime. Otherwise it
    /// runs one tick: DayTime counts down, switches to night on reaching DayTime[1] and, at 0 or
    /// below, restarts from DayTime[0] as day. Example with DayTime = [20, 8]: values 20 to 9 are
    /// day and 8 to 1 night. The clouds animator receives DayTime on every call.
    /// </summary>
    void Timeing(bool start)
    {
        if (start)
        {
            if (GameData.World.DayTime > GameDefine.DayTime[1])
            {
                BackGround.FindChild("bg").gameObject.GetComponent<Animator>().SetTrigger("today");
                BackGround.FindChild("sky").gameObject.GetComponent<Animator>().SetTrigger("today");
            }
            else
            {
                BackGround.FindChild("bg").gameObject.GetComponent<Animator>().SetTrigger("tonight");
                BackGround.FindChild("sky").gameObject.GetComponent<Animator>().SetTrigger("tonight");
            }
        }
        else
        {
            GameData.World.DayTime--;
            if (GameData.World.DayTime == GameDefine.DayTime[1])
            {
                BackGround.FindChild("bg").gameObject.GetComponent<Animator>().SetTrigger("tonight");
                BackGround.FindChild("sky").gameObject.GetComponent<Animator>().SetTrigger("tonight");
            }
            else if (GameData.World.DayTime <= 0)
            {
                GameData.World.DayTime = GameDefine.DayTime[0];
                BackGround.FindChild("bg").gameObject.GetComponent<Animator>().SetTrigger("today");
                BackGround.FindChild("sky").gameObject.GetComponent<Animator>().SetTrigger("today");
            }

        }
        BackGround.FindChild("clouds").gameObject.GetComponent<Animator>().SetInteger("daytime", GameData.World.DayTime);
    }

    void Awarding()
    {
        // Adds perWorldTime to awardSecond and decrements AwardLeftTime once the sum reaches 1;
        // with perWorldTime 0.25 that is every fourth tick. The || short-circuits, so nothing
        // accumulates once the timer is at 0.
        if (GameData.Player.AwardLeftTime <= 0 || (awardSecond += GameDefine.perWorldTime) < 1f)
            return;
        awardSecond = 0f;
        // Reaching 0 enables the collect animation and redraws the award window.
        if (--GameData.Player.AwardLeftTime == 0)
        {
            Award.parent.gameObject.GetComponent<Animator>().SetBool("canget", true);
            RefreshAwardUI();
        }
    }

    //viewAd
    public void ViewAd()
    {
        // While the award timer is running, only shows a message with the remaining AwardLeftTime;
        // at 0 it does nothing.
        if (GameData.Player.AwardLeftTime != 0)
        {
            string tishi = string.Format(LanguageBase.GetString(467), GameData.Player.AwardLeftTime);
            SysMsg(tishi);
        }
    }

	//获得奖励
	public void GetAward(){
		// Grants awardExp and restarts the timer at awardTime. It clears the collect animation
		// flag so Awarding can set it again when the timer next reaches 0.
		GameData.SetExp(GameDefine.awardExp);
		UpdateTopInfo();
        string tishi = LanguageBase.GetString(468);
        SysMsg(tishi);
		viewAd = false;
		GameData.Player.AwardLeftTime = GameDefine.awardTime;
		Award.parent.gameObject.GetComponent<Animator> ().SetBool ("canget", false);
    }

    //reset
    public static void RefreshAwardUI()
    {
        // Closes the choice and the window, then reopens the award window so it shows the current
        // state.
        GameObject canvas = GameObject.Find("Canvas");
        canvas.transform.FindChild("award").gameObject.GetComponent<Award>().CloseChioce();
        canvas.transform.FindChild("award").gameObject.GetComponent<Award>().CloseWindow();
        canvas.transform.FindChild("award").gameObject.GetComponent<Award>().OpenWindow();
    }

    /// <summary>
    /// True only when the stored removedAD int equals the value compared here; an absent key reads
    /// as 0.
    /// </summary>
    public static bool IsADRemoved()
    {
        if (PlayerPrefs.GetInt("removedAD") == 998)
            return true;
        return false;
    }

    /// <summary>
    /// Stores the same removedAD check in AD, then activates the ad object under the Canvas.
    /// </summary>
    public static void InitAdState()
    {
        if (PlayerPrefs.GetInt("removedAD") == 998)
            AD = true;
        else
            AD = false;
        
        GameObject canvas = GameObject.Find("Canvas");
        canvas.transform.FindChild("ADmob").gameObject.SetActive(true);
    }

    public void ShowAD()
    {
        ADScript.ShowNormalAD();
    }

    //msg
    public void SysMsg1(string msg)
    {
        SysMsg(msg);
    }

    public static void SysMsg(string msg)
    {
        // Static route to the canvas SystemMsg for callers that have no systemMsg field.
        GameObject canvas = GameObject.Find("Canvas");
        canvas.transform.FindChild("sysmsg").gameObject.GetComponent<SystemMsg>().Msg(msg);
    }

    /// <summary>
    /// Opening again while the message is shown keeps the elapsed time, since only CloseDoingMsg
    /// resets it.
    /// </summary>
    public static void OpenDoingMsg(string msg)
    {
        doingMsg_show = true;
        GameObject canvas = GameObject.Find("Canvas");
        canvas.transform.FindChild("doingSomething").gameObject.SetActive(true);
        canvas.transform.FindChild("doingSomething").FindChild("msg").gameObject.GetComponent<Text>().text = msg;
    }

    //doing
    public static void CloseDoingMsg()
    {
        doingMsg_show = false;
        doingMsg_time = 0;
        GameObject canvas = GameObject.Find("Canvas");
        canvas.transform.FindChild("doingSomething").gameObject.SetActive(false);
    }

    void CheckDoingMsg()
    {
        // Checked only on world ticks, so a paused clock keeps the message up past 7 seconds even
        // though Update keeps counting.
        if (doingMsg_show && doingMsg_time >= 7)
        {
            CloseDoingMsg();
        }
    }



    //share.
    public static void FinishShare()
    {
        // After a share, counts it only while awards remain; with none left, it hides the share
        // panel instead. The award panel is redrawn only if it is already open.
        if (!ShareAwardLeft())
        {
            GameObject canvas = GameObject.Find("Canvas");
            canvas.transform.FindChild("share").gameObject.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetInt("shareTimes", GetShareTimes() + 1);
            GameObject canvas = GameObject.Find("Canvas");
            if (canvas.transform.FindChild("shareAward").gameObject.activeSelf)
            {
                RefreshShareAwardUI();
            }
        }
    }

    public static void CloseShareAwardUI()
    {
        GameObject canvas = GameObject.Find("Canvas");
        canvas.transform.FindChild("shareAward").gameObject.SetActive(false);
    }

    /// <summary>
    /// Swaps the share buttons for the collect button when a claim is available. When no awards
    /// remain, it closes the panel and hides the share button.
    /// </summary>
    public static void RefreshShareAwardUI()
    {
        //share page
        GameObject canvas = GameObject.Find("Canvas");
        if (CanGetShareAward())
        {
            canvas.transform.FindChild("shareAward").FindChild("window").FindChild("img_back").FindChild("btn_share_weixin").gameObject.SetActive(false);
            canvas.transform.FindChild("shareAward").FindChild("window").FindChild("img_back").FindChild("btn_share_facebook").gameObject.SetActive(false);
            canvas.transform.FindChild("shareAward").FindChild("window").FindChild("img_back").FindChild("btn_get").gameObject.SetActive(true);
        }
        else
        {
            canvas.transform.FindChild("shareAward").FindChild("window").FindChild("img_back").FindChild("btn_share_weixin").gameObject.SetActive(true);
            canvas.transform.FindChild("shareAward").FindChild("window").FindChild("img_back").FindChild("btn_share_facebook").gameObject.SetActive(true);
            canvas.transform.FindChild("shareAward").FindChild("window").FindChild("img_back").FindChild("btn_get").gameObject.SetActive(false);
        }

        if (!ShareAwardLeft())
        {
            CloseShareAwardUI();
            canvas.transform.FindChild("btn_share").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called from Start. The pay and gift buttons are always hidden here. The share button is
    /// swapped for its no-award version only when no share awards remain, and Working repeats that
    /// check every tick.
    /// </summary>
    void UpdateBtns()
    {
        UpdateBtn_Share();
        UpdateBtn_Pay();
        UpdateBtn_Gift();
        
    }

    void UpdateBtn_Pay()
    {
        GameObject canvas = GameObject.Find("Canvas");
        canvas.transform.FindChild("btn_pay").gameObject.SetActive(false);
    }

    void UpdateBtn_Share()
    {
        if (!ShareAwardLeft())
        {
            GameObject canvas = GameObject.Find("Canvas");
            canvas.transform.FindChild("btn_share").gameObject.SetActive(false);
            canvas.transform.FindChild("btn_share_noaward").gameObject.SetActive(true);
        }
    }

    void UpdateBtn_Gift()
    {
        GameObject canvas = GameObject.Find("Canvas");
        canvas.transform.FindChild("btn_gift").gameObject.SetActive(false);
    }

    /// <summary>
    /// Awards still claimable; an absent key reads as 0, which makes ShareAwardLeft false.
    /// </summary>
    public static int GetShareAwardLeft()
    {
        return PlayerPrefs.GetInt("shareAward");
    }

    /// <summary>
    /// Total shares counted by FinishShare; an absent key reads as 0.
    /// </summary>
    public static int GetShareTimes()
    {
        return PlayerPrefs.GetInt("shareTimes");
    }

    /// <summary>
    /// Claims taken so far are shareAwardTimes − awards left, and a claim is open when shares
    /// exceed that. Example: shareAwardTimes 3, 2 left (1 claimed) and 2 shares give 2 − 1 = 1 &gt;
    /// 0, so a claim is open.
    /// </summary>
    public static bool CanGetShareAward()
    {
        bool flag = false;
        if (ShareAwardLeft())
        {
            if ((GetShareTimes() - (GameDefine.shareAwardTimes - GetShareAwardLeft())) > 0)
                flag = true;
        }
        return flag;
    }

    public static bool ShareAwardLeft()
    {
        bool flag=false;
        if (GetShareAwardLeft()>0)
        {
            flag = true;
        }
        
        return flag;
    }

    //getShareAward
    public void GetShareAward()
    {
        // Each claim decrements shareAward, which CanGetShareAward counts as one more claim, so
        // each share allows at most one claim.
        if (CanGetShareAward())
        {
            GameData.SetExp(GameDefine.shareAward);
            SysMsg("领取成功");
            UpdateTopInfo();
            PlayerPrefs.SetInt("shareAward", GetShareAwardLeft() - 1);
        }
    }

    /// <summary>
    /// At most one world tick per frame, once timekeeping reaches perWorldTime; the overshoot is
    /// dropped. While paused, Update keeps adding frame time, so the first frame after resuming
    /// ticks at once. WorldTimeGo advances the clock before the steps that compare dates and ages
    /// against it.
    /// </summary>
    void Working()
    {
        if (!TimeGo)
        {
            BackGround.FindChild("clouds").gameObject.GetComponent<Animator>().SetInteger("daytime", 0);
            return;
        }

        if (timekeeping >= GameDefine.perWorldTime)
        {
            timekeeping = 0;
            GameData.WorldTimeGo();
            Timeing(false);
            WorldEvent();
            
            CheckMonthly();
            
            Deving();
            GameSelling();
            UpdateTime();
            Awarding();
            UpdateBtn_Share();
            DeviceWorking();

            CheckDoingMsg();

        }
    }

    public void ButtonClick_test3()
    {
    }

    public void ButtonClick_test2()
    {
    }

    /// <summary>
    /// Moves Time[3] forward by 2 directly, bypassing WorldTimeGo, then refreshes the top bar.
    /// </summary>
    public void TimeTest()
    {
        int timeid = 3;
        GameData.World.Time[timeid] = GameData.World.Time[timeid] + 2;
        UpdateTopInfo();
    }

    public void ButtonClick_test()
    {
        // Forces a 1000 progress step, as AccelerateDeving does, then refreshes the top bar.
        GameDeving(1000);
        UpdateTopInfo();
    }

    /// <summary>
    /// Caches the static transforms first, since UpdateTopInfo and the animation helpers use them.
    /// A game in progress (cur_GameId not -1) resumes with the worker flag set. Awarding runs once
    /// here, adding one perWorldTime to awardSecond. InitDevColor and FirstEnter are delayed 0.05 s
    /// through Invoke by method name, and plantTime starts at a full period.
    /// </summary>
    void Start()
    {
        ShowLoading();
        Invoke("HideLoading", 1f);
        UI_Ani= GameObject.Find("Canvas").transform.FindChild("Ani");
        Ani = GameObject.Find("sceneUI").transform.Find("Canvas").transform.FindChild("Ani");
        TopInfo = GameObject.Find("Canvas").transform.FindChild("information");
        TimeGo = true;
        
        ShowNewPlayerTip();
        if (GameData.Player.cur_GameId !=-1)
            GameData.Player.IsWorking = 1;
        LoadNameAndRole();
        LoadDevice();
        UpdateTopInfo();
        UpdateSellingInfo(-1,-1);
        Slider_progress.value = GetCurSliderProgress();
        UpdateProgress();
		viewAd = false;
		Awarding ();
        UpdateUIAchieve();

        Timeing(true);
        Invoke("InitDevColor", 0.05f);
        Invoke("FirstEnter", 0.05f);
        UpdateBtns();
        InitAdState();
        plantTime = GameDefine.plantPeriod;
        SetImgMake(false);
    }

    /// <summary>
    /// Working runs before this frame's time is added, so a tick fires on the frame after the
    /// threshold is crossed.
    /// </summary>
    void Update()
    {
        Working();
        timekeeping += Time.deltaTime;
        if(doingMsg_show)
            doingMsg_time+= Time.deltaTime;

    }
}
