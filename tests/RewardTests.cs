/*
 * Drives the reward features of a booted game: the daily reward cycle, the lucky spin wheel, the
 * five-level challenge, the piggy bank and the start-up reminder. Each test first seeds
 * PlayerPrefs, and for the bank the chapter string passed through SDKBridge, then calls Boot. It
 * then calls UI handlers directly and advances EngineLoop so animations and coroutines finish
 * before gold, hints and prefs are read. The helpers chain in a fixed order: BootToday clears
 * start-screen popups, Play enters a level, and PassLevel and Next move between levels. OpenSpin,
 * RewardShown and Take follow one spin from its trigger to its payout. The asserts expect a
 * starting balance of 100 gold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class RewardTests : GameTest
{
    /// <summary>
    /// Read fresh on every access, so a value saved before an action can be compared with the one
    /// after it.
    /// </summary>
    private static int Gold => GameData.Instance.GetGoldValue();

    /// <summary>
    /// The date is stored as three separate ints; a date earlier than today makes Boot offer the
    /// daily reward, and today suppresses it.
    /// </summary>
    private static void DailyTaken(DateTime day)
    {
        PlayerPrefs.SetInt("year", day.Year);
        PlayerPrefs.SetInt("month", day.Month);
        PlayerPrefs.SetInt("day", day.Day);
    }

    // Boots with the first-time guides done and today's daily reward taken; unless announce, today's
    // five-level announcement too, so the start screen pops up nothing in the way.
    private static void BootToday(bool announce = false)
    {
        // Setting each flag to 1 keeps that first-time guide from opening over the start screen.
        foreach (string guide in new[] { "isNG", "isExtraWord", "isButterfly", "isStar" }) PlayerPrefs.SetInt(guide, 1);
        DailyTaken(DateTime.Today);
        // Storing today's stamp marks the announcement as seen; the announce test leaves it unset
        // so the popup opens.
        if (!announce) PlayerPrefs.SetInt("fiveLevelTimeStamp", GameData.GetTodaysDate());
        Boot();
    }

    private static CreateGameLevel Play()
    {
        StartUIManager.Instance.GetComponent<PlayButtonUIManager>().OnPlayButtonClick();
        // Two seconds lets the level build before the caller reads CreateGameLevel.Instance.
        EngineLoop.Run(2f);
        return CreateGameLevel.Instance;
    }

    // Spells every answer of the level on screen and waits out the win; Next goes on from the win.
    private static void PassLevel()
    {
        // The loop runs over a copy of answers, so changes made to the live list while spelling
        // don't disturb it; eight seconds covers the win sequence.
        foreach (string answer in CreateGameLevel.Instance.answers.ToList()) Spell(answer);
        Assert.True(CreateGameLevel.Instance.isPassGame);
        EngineLoop.Run(8f);
    }

    private static void Next()
    {
        CreateGameLevel.Instance.OnButtonNextAnimation(false);
        // Four seconds lets the next level lay out before anything is spelled into it.
        EngineLoop.Run(4f);
    }

    [Fact]
    public void DailyRewardPaysItsCycleDayOnTheFirstStartOfADay()
    {
        // With a counter of 3 and yesterday taken, the popup offers +50 and a x3 video button;
        // closing without a video pays the plain 50 (100 to 150), moves the counter to 4 and
        // stores today's day.
        PlayerPrefs.SetInt("runningDays", 3);
        DailyTaken(DateTime.Today.AddDays(-1));
        Boot();
        DailyReward daily = DailyReward.Instance;
        Assert.True(daily.gameObject.activeInHierarchy);
        Assert.Equal("+50", daily.CoinText.text);
        Assert.Equal("x3", daily.adsBttMulTxt.text);

        daily.CloseButtonClick();
        EngineLoop.Run(3f);
        Assert.Equal(100 + 50, Gold);
        Assert.Equal(4, PlayerPrefs.GetInt("runningDays"));
        Assert.Equal(DateTime.Today.Day, PlayerPrefs.GetInt("day"));
        // Neither an exception nor an error may be logged during the claim.
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception") || l.StartsWith("Error"));

        // A second start on the same day must show no popup and pay nothing more.
        NewStart();
        Boot();
        Assert.False(DailyReward.Instance.gameObject.activeInHierarchy);
        Assert.Equal(100 + 50, Gold);
    }

    [Fact]
    public void DailyCycleMovesOnOneDayAClaimAndStartsAgainAfterSeven()
    {
        // Days missed don't move the cycle: only claims do.
        PlayerPrefs.SetInt("runningDays", 6);
        // Counter 6 offers +100, and a watched video pays it five times: 100 + 500 = 600, counter
        // 7.
        DailyTaken(DateTime.Today.AddDays(-3));
        Boot();
        Assert.Equal("+100", DailyReward.Instance.CoinText.text);
        DailyReward.Instance.CloseButtonClick(isAds: true);
        Watch(toTheEnd: true);
        EngineLoop.Run(3f);
        Assert.Equal(100 + 5 * 100, Gold);
        Assert.Equal(7, PlayerPrefs.GetInt("runningDays"));

        DailyTaken(DateTime.Today.AddDays(-1));
        NewStart();
        Boot();
        // Counter 7 wraps back to the first day's +20; the counter keeps growing past 7 rather
        // than resetting.
        Assert.Equal("+20", DailyReward.Instance.CoinText.text);
        DailyReward.Instance.CloseButtonClick(isAds: true);
        // An abandoned video still pays the base 20, giving 620, and the counter still moves to 8.
        Watch(toTheEnd: false);
        EngineLoop.Run(3f);
        Assert.Equal(600 + 20, Gold);
        Assert.Equal(8, PlayerPrefs.GetInt("runningDays"));
    }

    // Leaves weight only on the given segment of the wheel.
    private static void OnlySegment(Action<SpinRate> set)
    {
        // These are the eight weights on the shared SDKInfo rate object; the change stays in
        // effect for every later draw in the same test.
        SpinRate rate = SDKInfo.Inst._spinRate;
        rate.GoldX20 = rate.GoldX40 = rate.GoldX80 = rate.GoldX160 = rate.HintX1 = rate.HintX2 = rate.Empty = rate.Sale = 0;
        set(rate);
    }

    // Wrong words in a row bring the spin button; its click opens the wheel.
    private static SpinManager OpenSpin(CreateGameLevel level)
    {
        // "TA" is spelled spinShowFailTimes times; the following assert requires that count to
        // bring the button.
        for (int i = 0; i < SDKInfo.Inst.spinShowFailTimes; i++) Spell("TA");
        Assert.True(level.isSpinButtonShow);
        level.onSpinButtonClick();
        EngineLoop.Run(1f);
        // The wheel is found by type because the button click creates it.
        return UnityEngine.Object.FindObjectOfType<SpinManager>();
    }

    private static SpineRewardManager RewardShown(SpinManager spin)
    {
        // Nine seconds covers the spin; the wheel must be gone, which Unity's overloaded ==
        // reports as null, and the reward popup is found instead.
        EngineLoop.Run(9f);
        Assert.True(spin == null);
        return UnityEngine.Object.FindObjectOfType<SpineRewardManager>();
    }

    // Takes what the wheel drew, as its text says: gold or hints (doubled by a watched video),
    // nothing for an empty draw, and the offer's coins once paid.
    private static void Take(SpineRewardManager reward, bool video)
    {
        string text = reward.transform.Find("Text_Reward").GetComponent<Text>().text;
        int gold = Gold, hints = GameData.FreeHintTimes;
        // For "Gold x40", Split('x')[1] is "40", so paid is 40, or 80 when doubled by a video; a
        // text without " x" pays 0.
        int paid = text.Contains(" x") ? int.Parse(text.Split('x')[1]) * (video ? 2 : 1) : 0;
        if (text == "Special Offer")
        {
            // Button 2 only logs a purchase request; gold stays put until Pay completes it, and
            // then 480 is added.
            reward.OnButtonClick(2);
            EngineLoop.Run(1f);
            Assert.Contains("buy product spin_sale_480", Debug.logs);
            Assert.Equal(gold, Gold);
            Pay("spin_sale_480");
            gold += 480;
        }
        else if (paid == 0) reward.OnButtonClick(3);
        else
        {
            reward.OnButtonClick(video ? 1 : 0);
            if (video) Watch(toTheEnd: true);
        }
        EngineLoop.Run(3f);
        // Gold may rise only for a "Gold" text and hints only for a "Hint" text; anything else
        // must leave both unchanged.
        Assert.Equal(gold + (text.StartsWith("Gold") ? paid : 0), Gold);
        Assert.Equal(hints + (text.StartsWith("Hint") ? paid : 0), GameData.FreeHintTimes);
    }

    [Fact]
    public void LuckySpinIsFreeOnceThenCostsAVideoAndPaysItsSegment()
    {
        BootToday();
        CreateGameLevel level = Play();

        SpinManager spin = OpenSpin(level);
        // The first spin is free: isReadyToSpin is true until the start click spends it.
        Assert.True(GameData.isReadyToSpin);
        spin.OnStartButtonClick();
        Assert.False(GameData.isReadyToSpin);
        Take(RewardShown(spin), video: true);
        // Taking the reward hides the spin button again, so OpenSpin has to earn it anew.
        Assert.False(level.isSpinButtonShow);

        // Within the delay the wheel shows the time left and turns only for a watched video.
        spin = OpenSpin(level);
        // The countdown is shown as mm:ss, and the pattern accepts a value just under or at five
        // minutes.
        Assert.Matches(@"^0[45]:\d\d$", spin._TextTimeLeft.text);
        spin.OnStartButtonClick();
        Watch(toTheEnd: false);
        // With the video abandoned, ten seconds pass without any reward popup.
        EngineLoop.Run(10f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<SpineRewardManager>());
        spin.OnStartButtonClick();
        Watch(toTheEnd: true);
        Take(RewardShown(spin), video: false);
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void SpinSegmentsAreDrawnByTheirRatesAndTheFreeSpinWaitsItsDelay()
    {
        BootToday();
        SpinManager spin = OpenSpin(Play());
        foreach (SpinReward segment in new[] { SpinReward.GoldX20, SpinReward.GoldX160, SpinReward.HintX2, SpinReward.Empty, SpinReward.Sale })
        {
            // Reflection sets the SpinRate field named like the enum member; a field renamed apart
            // from its SpinReward member makes GetField return null.
            OnlySegment(r => typeof(SpinRate).GetField(segment.ToString()).SetValue(r, 1));
            Assert.Equal((int)segment, spin.GetReward());
        }
        // Weights 3 to 1 give GoldX80 an expected 3000 of 4000 draws; the band of ±200 is about
        // seven standard deviations (√(4000·0.75·0.25) ≈ 27).
        OnlySegment(r => { r.GoldX80 = 3; r.HintX1 = 1; });
        int gold = Enumerable.Range(0, 4000).Count(_ => spin.GetReward() == (int)SpinReward.GoldX80);
        Assert.InRange(gold, 2800, 3200);

        // Spending the spin starts the cooldown, so the time left must be within two seconds of
        // the full delay.
        GameData.isReadyToSpin = false;
        int delay = SDKInfo.Inst.spinDelayTimeInMinute * 60;
        Assert.InRange(GameData.SpinCDTimeLeft, delay - 2, delay);
        // lastSpinTime is a timestamp string; backdating it by delay − 5 leaves 5 seconds to go,
        // and by delay + 1 leaves it expired with the time left held at 0.
        PlayerPrefs.SetString("lastSpinTime", (GameData.GetTimeStampToInt64() - delay + 5).ToString());
        Assert.False(GameData.isReadyToSpin);
        PlayerPrefs.SetString("lastSpinTime", (GameData.GetTimeStampToInt64() - delay - 1).ToString());
        Assert.True(GameData.isReadyToSpin);
        Assert.Equal(0, GameData.SpinCDTimeLeft);
    }

    [Fact]
    public void FiveLevelChallengeCountsNewLevelsAndDoublesGoldOnTheFifth()
    {
        // Without today's stamp the announcement opens, and closing it starts the challenge
        // window.
        BootToday(announce: true);
        AnnouncemeUIManager announce = AnnouncemeUIManager.Instance;
        Assert.True(announce.gameObject.activeInHierarchy);
        announce.CloseButtonClick();
        EngineLoop.Run(1f);
        Assert.True(GameData.Instance.FiveLevelsTime());

        Play();
        // Each pass of a new level raises runningFiveLevels by one: 1, 2, 3.
        for (int passed = 1; passed <= 3; passed++)
        {
            PassLevel();
            Assert.Equal(passed, PlayerPrefs.GetInt("runningFiveLevels"));
            Next();
        }
        // The section ends on the third: a new start the same day announces nothing and goes on.
        NewStart();
        Boot();
        Assert.False(AnnouncemeUIManager.Instance.gameObject.activeInHierarchy);
        Play();
        PassLevel();
        Assert.Equal(4, PlayerPrefs.GetInt("runningFiveLevels"));
        Next();
        // The fifth pass brings the gold popup, and isGoldDouble stays false until a video is
        // chosen.
        PassLevel();
        Assert.True(EngineLoop.RunUntil(() => GoldCoinUIManager.Instance.gameObject.activeInHierarchy));
        Assert.False(GameData.isGoldDouble);
        GoldCoinUIManager.Instance.CloseButtonClick(isAds: false);
        EngineLoop.Run(1f);
        // Closing without a video starts the FiveLevelCoinRewordCD cooldown, counted in seconds,
        // and clears both the count and the window.
        Assert.InRange(GameData.CoinRewardTimeLeftSeconds, SDKInfo.Inst.FiveLevelCoinRewordCD * 60 - 2, SDKInfo.Inst.FiveLevelCoinRewordCD * 60);
        Assert.Equal(0, PlayerPrefs.GetInt("runningFiveLevels"));
        Assert.False(GameData.Instance.FiveLevelsTime());
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void FiveLevelChallengeCountsOnlyWithinItsTime()
    {
        BootToday(announce: true);

        // Started more than FiveLevelCD minutes ago: the window is shut and a pass counts nothing.
        Assert.True(GameData.Instance.isFiveLevelsReady);
        GameData.Instance.isFiveLevelStart = true;
        PlayerPrefs.SetInt("runningFiveLevels", 2);
        // The start time is stored as a DateTime.ToBinary string set FiveLevelCD + 1 minutes back.
        PlayerPrefs.SetString("fiveLevelStartTime", DateTime.Now.AddMinutes(-SDKInfo.Inst.FiveLevelCD - 1).ToBinary().ToString());
        Play();
        PassLevel();
        // The pass wipes the stored count of 2 and leaves the gift hidden.
        Assert.Equal(0, PlayerPrefs.GetInt("runningFiveLevels"));
        Assert.False(CreateGameLevel.Instance.transform.Find("Root/Gift").gameObject.activeSelf);
    }

    [Fact]
    public void PiggyBankFullFromItsChapterBreaksOnlyWhenPaidAndFillsWithPassedLevels()
    {
        // The native side says the bank opens from the first chapter and starts full there.
        SDKBridge.GetInstance().UpdatePigChapters("0,0");
        BootToday();
        PiggyBankManager bank = PiggyBankManager.Instance;
        Assert.True(PiggyActivateUI.Instance.gameObject.activeInHierarchy);
        Assert.True(bank.Activated());
        // A bank that starts full holds overFlowAmount, shown here as 1500/1500, with the smiling
        // eye and a coin on its icon.
        Assert.Equal(bank.PiggyBankConfig.overFlowAmount, bank.balance);
        Assert.Equal(PiggyBankManager.Status.Overflow, bank.status());
        PiggyActivateUI.Instance.OnCloseClick();
        EngineLoop.Run(1f);
        PiggyBankIcon icon = CommonUIManager.Instance.PiggyBankIcon;
        Assert.True(icon.gameObject.activeInHierarchy);
        Assert.Same(icon.pig.smiledEyeSp, icon.pig.eye.sprite);
        Assert.True(icon.pig.coin1.activeSelf);

        icon.OnButtonClick();
        EngineLoop.Run(1f);
        PiggyPurchaseUI purchase = PiggyPurchaseUI.Instance;
        Assert.True(purchase.gameObject.activeInHierarchy);
        Assert.Equal("1500/1500", purchase.balanceText.text);
        Assert.Equal("$2.99", purchase.priceText.text);
        purchase.OnBuyClick();
        EngineLoop.Run(1f);
        // Buying only logs the request; the 1500 is paid only when Pay completes, giving 1600,
        // emptying the bank and closing its eye.
        Assert.Contains("buy product piggy_bank", Debug.logs);
        Assert.Equal(100, Gold);
        Pay("piggy_bank");
        EngineLoop.Run(1f);
        Assert.Equal(100 + 1500, Gold);
        Assert.Equal(0, bank.balance);
        Assert.False(purchase.gameObject.activeInHierarchy);
        Assert.Same(icon.pig.closedEyeSp, icon.pig.eye.sprite);

        Play();
        PassLevel();
        // One passed level adds PerLevelReward, which is persisted under PiggyBankBalance.
        Assert.Equal(bank.PiggyBankConfig.PerLevelReward, bank.balance);
        Assert.Equal(bank.balance, PlayerPrefs.GetInt("PiggyBankBalance"));
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void PiggyBankOpensAtItsChapterTakesOnlyNewLevelsAndShowsItsStatus()
    {
        SDKBridge.GetInstance().UpdatePigChapters("1,2");
        BootToday();
        PiggyBankManager bank = PiggyBankManager.Instance;
        Assert.False(PiggyActivateUI.Instance.gameObject.activeInHierarchy);
        // With chapters "1,2" the bank is off and has no icon; ShouldShowActivate is false for 0
        // and true for 1.
        Assert.False(bank.Activated() || CommonUIManager.Instance.PiggyBankIcon.gameObject.activeSelf);
        Assert.False(bank.ShouldShowActivate(0));
        Assert.True(bank.ShouldShowActivate(1));
        Play();
        PassLevel();
        // A pass in the first chapter adds nothing.
        Assert.Equal(0, bank.balance);

        // 10 a level; Full from 1000, Overflow at 1500, where it stops.
        PiggyBankConfig config = bank.PiggyBankConfig;
        List<GameLevel> levels = GameData.Instance.runtimeChapters[0].sections[0].lvs;
        // levels[0] yields nothing, while levels[1] does.
        Assert.False(bank.ShouldCollectGold(levels[0]));
        bank.collectToPet(levels[0], true);
        Assert.Equal(0, bank.balance);
        Assert.True(bank.ShouldCollectGold(levels[1]));
        // With the comment's numbers, 1000 − 10 − 1 = 989; one collect gives 999 (Partial) and the
        // next gives 1009 (Full).
        bank.SetBalance(config.fullAmount - config.PerLevelReward - 1);
        bank.collectToPet(levels[1], true);
        Assert.Equal(PiggyBankManager.Status.Partial, bank.status());
        bank.collectToPet(levels[1], true);
        Assert.Equal(PiggyBankManager.Status.Full, bank.status());
        // 1499 is still Full; the next collect is capped at 1500 (Overflow), and a further one
        // leaves 1500.
        bank.SetBalance(config.overFlowAmount - 1);
        Assert.Equal(PiggyBankManager.Status.Full, bank.status());
        bank.collectToPet(levels[1], false);
        Assert.Equal(config.overFlowAmount, bank.balance);
        Assert.Equal(PiggyBankManager.Status.Overflow, bank.status());
        bank.collectToPet(levels[1], false);
        Assert.Equal(config.overFlowAmount, bank.balance);

        // A bank that is not yet full can't be broken.
        bank.SetBalance(config.fullAmount - 1);
        PiggyPurchaseUI.Instance.Show(null);
        EngineLoop.Run(1f);
        // The buy button is disabled, and calling its handler anyway sends no request.
        Assert.False(PiggyPurchaseUI.Instance.buyButton.enabled);
        PiggyPurchaseUI.Instance.OnBuyClick();
        Assert.DoesNotContain("buy product piggy_bank", Debug.logs);
    }

    [Fact]
    public void StartSchedulesTheFreeSpinReminderUnlessSwitchedOff()
    {
        // scheduled records what LocalNotification was asked for, keyed by id; it is cleared so
        // only this Boot counts.
        LocalNotification.scheduled.Clear();
        Boot();
        DateTime at = DateTime.Today.AddHours(SDKInfo.Inst.Notify_TimeIn24Hour);
        // The reminder targets the next Notify_TimeIn24Hour o'clock: at 21:00 with an hour of 20
        // that is tomorrow, 23 hours away.
        if (at <= DateTime.Now) at = at.AddDays(1);
        double wait = (at - DateTime.Now).TotalSeconds;
        Assert.Equal(new[] { 2 }, LocalNotification.scheduled.Keys);
        // The window allows for the time between Boot's clock reading and the one taken here.
        Assert.InRange(LocalNotification.scheduled[2].delaySec, wait - 10, wait + 1);

        // Switched off, a fresh start schedules nothing at all.
        PlayerPrefs.SetInt("isNotification", 0);
        NewStart();
        Boot();
        Assert.Empty(LocalNotification.scheduled);
    }
}
