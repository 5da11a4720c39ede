using UnityEngine;

/// <summary>
/// Coin asset, loaded by ResourceManager.LoadCoin.
/// </summary>
[System.Serializable]
public class Coin : ScriptableObject
{
}
