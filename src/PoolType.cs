/// <summary>
/// Pooled effects; each name is its prefab under Resources/Effects.
/// </summary>
public enum PoolType
{
    None,
    PSBlast,
    PSFire,
    PSGift,
    PSStarEnable,
    PSStarFinish,
    Dic_Word
}
