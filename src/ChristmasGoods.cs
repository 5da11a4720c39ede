/*
 * Asset that holds the list of discounted gold goods offered as the Christmas pack.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 圣诞礼包
/// </summary>
[CreateAssetMenu(menuName = "WordCookie/ChristmasGoods", fileName = "ChristmasGoods")]
public class ChristmasGoods : ScriptableObject
{
    public List<DiscountAdGoldGood> goods;
}
