/*
 * A serializable pair of a gold amount and an adsMul integer, with no logic.
 */
using UnityEngine;

[System.Serializable]
public class DailyRewardDomain {
    public int gold;
    public int adsMul;
}
