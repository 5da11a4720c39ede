using System;
using UnityEngine;

[Serializable]
public class AdGoldGood : Good
{
    public int coin;
    public bool removeAd;
    public Color bg;
}

[Serializable]
public class DiscountAdGoldGood : AdGoldGood
{
    /// <summary>
    /// 打折后的价格，单位和 price 相同
    /// </summary>
    public double discounted_price;
    /// <summary>
    /// 折扣比例，0~100，与 price 和 discounted_price 一致
    /// </summary>
    public int discount_percent;
    /// <summary>
    ///  标签背景色
    /// </summary>
    public Color label_bg;
    /// <summary>
    /// 折扣文案
    /// </summary>
    public string label_text;
}
[Serializable]
public class VipGood : Good
{
}
