/*
 * The piggy bank: saves PerLevelReward gold for each level passed for the first time, up to
 * overFlowAmount. Its chapters come from SDKInfo's PiggyBankConfig or SDKBridge.UpdatePigChapters.
 */
using System;
using UnityEngine;

public class PiggyBankManager : MonoSingleton<PiggyBankManager>
{
    private const string BALANCE_KEY = "PiggyBankBalance";
    private const string ACTIVATED_KEY = "PiggyBankActivated";

    public enum Status
    {
        Partial,
        Full,
        Overflow
    }

    public event Action BalanceChange;

    /// <summary>
    /// Set from the config in Initialize or by ChapterConfigs; nothing in this class reads it.
    /// </summary>
    [HideInInspector]
    public int fullBankChapter;

    /// <summary>
    /// The first chapter index at which activation is offered. With a value of 2, chapter 2 passes
    /// PassThresholdChapter and chapter 1 does not.
    /// </summary>
    private int _thresholdChapter;
    /// <summary>
    /// A cache of the saved balance. Only SetBalance changes it, so the saved value and the cache
    /// stay in step.
    /// </summary>
    private int _balance;

    public int balance
    {
        get { return _balance; }
    }

    public PiggyBankConfig PiggyBankConfig
    {
        get { return SDKInfo.Inst.PiggyBankConfig; }
    }

    protected override void Initialize()
    {
        _thresholdChapter = PiggyBankConfig.ThresholdChapter;
        fullBankChapter = PiggyBankConfig.FullBankChapter;
        // The balance is loaded here, once. ChapterConfigs later replaces only the chapters and
        // does not save them.
        _balance = PlayerPrefs.GetInt(BALANCE_KEY, 0);
    }

    public void ChapterConfigs(int thresholdChapter, int fullChapter)
    {
        _thresholdChapter = thresholdChapter;
        fullBankChapter = fullChapter;
    }

    public bool Activated()
    {
        return PlayerPrefs.GetInt(ACTIVATED_KEY, 0) == 1;
    }

    public void Activate()
    {
        PlayerPrefs.SetInt(ACTIVATED_KEY, 1);
    }

    public void resetActivate()
    {
        // Deleting the key makes Activated read the default 0, so the activation panel can be
        // offered again.
        PlayerPrefs.DeleteKey(ACTIVATED_KEY);
    }

    public bool PassThresholdChapter(int chapterIndex)
    {
        return chapterIndex >= _thresholdChapter;
    }

    public bool ShouldShowActivate(int chapterIndex)
    {
        return !Activated() && PassThresholdChapter(chapterIndex);
    }

    public bool ShouldCollectGold(GameLevel level)
    {
        // A level earns gold only if its value is above FinishLvValue. Level 2,3,5 has value
        // 20305: it pays if FinishLvValue is 20304 and does not pay if it is 20305.
        int value = RuntimeSolvedLevelData.GetValue(level.chapterIndex, level.sectionIndex, level.levelIndex);
        return value > GameData.Instance.FinishLvValue;
    }

    // The game passes check false: it asked ShouldCollectGold when the level started.
    public void collectToPet(GameLevel level, bool check)
    {
        if (check && !ShouldCollectGold(level))
        {
            return;
        }
        // The reward is capped at overFlowAmount. With a balance of 95, a reward of 10 and a cap
        // of 100, the new balance is 100, not 105.
        SetBalance(Math.Min(_balance + PiggyBankConfig.PerLevelReward, PiggyBankConfig.overFlowAmount));
    }

    /// <summary>
    /// No cap is applied here; callers pass the value they want. Every change is saved and raises
    /// BalanceChange, which PiggyBankIcon listens to.
    /// </summary>
    public void SetBalance(int value)
    {
        _balance = value;
        PlayerPrefs.SetInt(BALANCE_KEY, _balance);
        if (BalanceChange != null)
        {
            BalanceChange();
        }
    }

    public Status status()
    {
        // Overflow is tested first. With fullAmount 60 and overFlowAmount 100: a balance of 59 is
        // Partial, 60 is Full, and 100 is Overflow.
        if (_balance >= PiggyBankConfig.overFlowAmount)
        {
            return Status.Overflow;
        }
        if (_balance >= PiggyBankConfig.fullAmount)
        {
            return Status.Full;
        }
        return Status.Partial;
    }
}
