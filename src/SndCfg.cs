/*
 * Serializable table of RefAudioClip references for button clicks, level end, gameplay effects,
 * character voice lines and UI popup animation sounds. It is shown as one field group in the
 * inspector and held by Vals as _sndList.
 */
using UnityEngine;
using CommonCode;

[System.Serializable]
public class SndCfg
{
    public RefAudioClip _btnClick;//点击按钮
    public RefAudioClip _levelEnd;//游戏结束/胜利

    /// <summary>
    /// Clips played when boosters are used and when gold, stars and targets fly to their counters.
    /// </summary>
    public RefAudioClip _sndHammer;//锤子摧毁音效
    public RefAudioClip _sndMagicRod; //魔法棒使用音效
    public RefAudioClip _sndAlien; //飞碟出目标后飞碟音效
    public RefAudioClip _sndThrowGold; //武器物品音效
    public RefAudioClip _sndFlyGold; //金币飞到黄金箱子音效
    public RefAudioClip _sndStarGet;//星星飞到星星计数图标时的音效

    /// <summary>
    /// Voice lines for character reactions, kept separate from the effect clips above.
    /// </summary>
    public RefAudioClip _Voice_Haha;//游戏结束时，清人物音效
    public RefAudioClip _Voice_CollectJungle;//宝藏集齐时，清人物音效
    public RefAudioClip _Voice_OpenGift;//打开宝箱时，清人物音效
    public RefAudioClip _GetItemReward;//通过关卡道具奖励，清人物音效

    public RefAudioClip _candyShow;//飞碟出现时的音效
    public RefAudioClip _candySwitch;//选中棋子时的音效
   
    public RefAudioClip _uiLevelEnd;//Canvas动画音效
    public RefAudioClip _uiPopupEnd;
    public RefAudioClip _uiPopupShow;
}
