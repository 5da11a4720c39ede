using System.Linq;
using UnityEngine;
using Xunit;

public class LevelCheckTests : GameTest
{
    [Fact]
    public void EveryShippedLevelPassesTheChecker()
    {
        GameLevel[] levels = Resources.LoadAll<GameLevel>("Map");
        Assert.Equal(8, levels.Length);
        foreach (GameLevel level in levels)
        {
            Assert.False(LevelCheckHelper.checkLevel(level), level.NonProgramIndexStr());
        }
        Assert.Empty(Debug.logs);
    }

    [Fact]
    public void OneCallLogsEveryProblem()
    {
        GameLevel level = ScriptableObject.CreateInstance<GameLevel>();
        level.Word = "CATS";
        level.ValidWords = "CAT|ACT|CAT|DOG|A|B|C|D|E|F|G|H|I";
        level.IsButterfly = true;
        level.IsStar = true;

        Assert.True(LevelCheckHelper.checkLevel(level));
        string[] errors = Debug.logs.Where(l => l.StartsWith("Error: ")).ToArray();
        Assert.Contains(errors, e => e.Contains("CAT,CAT"));
        Assert.Contains(errors, e => e.Contains("DOG"));
        Assert.Contains(errors, e => e.Contains("butterfly"));
        Assert.Contains(errors, e => e.Contains("12"));
    }
}
