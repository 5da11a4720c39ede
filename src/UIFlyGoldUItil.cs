using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Flies coin images from a point to the coin box and credits the gold to GameData as each lands.
/// </summary>
public static class UIFlyGoldUItil
{
    private const float FLY_TIME = 0.8f;

    // count coins share gold, the first carrying the remainder; each is worth double when
    // DoFlyGold. onEnd runs after the last coin has landed.
    public static void CreateFlyCoins(bool DoFlyGold, Transform parent, Vector3 from, int gold, AnimationCurve curve, Action onEnd, int count = 10)
    {
        if (gold < count)
        {
            count = gold;
        }
        if (count <= 0)
        {
            if (onEnd != null)
            {
                onEnd();
            }
            return;
        }
        int part = gold / count;
        int remainder = gold - part * count;
        int landed = 0;
        GameObject coinPre = ResourceManager.LoadObject("Prefab", "CoinImage") as GameObject;
        Vector3 coinBoxPos = CommonUIManager.Instance.coinBoxBtt.GetCoinBoxButtonPosition();

        for (int i = 0; i < count; i++)
        {
            float flyTime = UnityEngine.Random.Range(0.9f, 1.1f) * FLY_TIME;
            GameObject flyGold = UnityEngine.Object.Instantiate(coinPre);
            flyGold.transform.position = from;
            if (parent != null)
            {
                flyGold.transform.SetParent(parent);
            }
            flyGold.transform.localScale = Vector3.one;
            Transform psFire = PoolMaster.GetInstance().SpawnItem(PoolType.PSFire, from, Quaternion.identity);
            PoolMaster.GetInstance().SetFollowTarget(psFire, flyGold.transform);

            // Out in a random direction, halfway toward the box turned by up to 15 degrees, the box.
            Vector3[] path = new Vector3[4];
            path[0] = from;
            path[3] = coinBoxPos;
            Vector3 direction = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
            direction.Normalize();
            path[1] = path[0] + direction * UnityEngine.Random.Range(220f, 520f);
            path[2] = path[1] + ((path[3] - path[1]) * 0.5f).rotateZ(UnityEngine.Random.Range(-15f, 15f));

            Tweener tween = flyGold.transform.DOPath(path, flyTime, PathType.CatmullRom).SetEase(curve);
            flyGold.transform.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(-45f, 45f));
            Vector3 rotate = Vector3.zero;
            rotate.y = UnityEngine.Random.Range(0f, 90f) * (UnityEngine.Random.Range(0, 2) == 1 ? 1f : -1f);
            flyGold.transform.DORotate(rotate, flyTime, RotateMode.LocalAxisAdd);

            int value = (i == 0) ? part + remainder : part;
            if (DoFlyGold)
            {
                value = value * 2;
            }
            tween.OnComplete(() =>
            {
                UnityEngine.Object.Destroy(flyGold);
                MonoSingleton<GameData>.Instance.AddGold(value);
                landed++;
                if (landed == count && onEnd != null)
                {
                    onEnd();
                }
            });
        }
    }
}
