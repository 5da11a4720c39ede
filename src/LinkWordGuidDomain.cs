/*
 * Pairs a picture combination with txtOrder, the key that guide rounds are sorted by.
 */
using System;

/// <summary>
/// 引导关联的数据
/// </summary>
[Serializable]
public class LinkWordGuidDomain
{
    public LinkPictureCombinationDomain combination;
    public int txtOrder;
}
