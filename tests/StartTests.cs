/*
 * Boots once and checks what loading leaves: two chapters with two and one sections, Level001 as
 * the first level and a CA word bank. It also checks the starting gold from SDKInfo, equal to 100,
 * the start screen up, no play screen or loader, and no logged exception.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void BootLoadsTheDataAndShowsTheStartScreen()
    {
        Boot();

        GameData data = GameData.Instance;
        Assert.Equal(2, data.runtimeChapters.Count);
        Assert.Equal(new[] { 2, 1 }, data.runtimeChapters.Select(c => c.sections.Count));
        Assert.Equal("Level001", data.runtimeChapters[0].sections[0].lvs[0].name);
        Assert.True(data.WordBanks.ContainsKey("CA"));
        Assert.Equal(SDKInfo.Inst.StartGold, data.GetGoldValue());
        Assert.Equal(100, data.GetGoldValue());
        Assert.True(StartUIManager.Instance.gameObject.activeInHierarchy);
        Assert.False(PlayUIManager.Instance.gameObject.activeSelf);
        Assert.Null(Object.FindObjectOfType<LoadUIManager>());
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }
}
