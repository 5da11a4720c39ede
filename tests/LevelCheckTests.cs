/*
 * Checks LevelCheckHelper.checkLevel against the shipped levels and against hand-built ones; the
 * method returns true when a level has a problem and logs each problem as an error line. It also
 * checks that LevelConfig.GetAllExistWords splits a grid's rows and columns into words. Levels are
 * created in memory with only the fields under test set.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelCheckTests : GameTest
{
    [Fact]
    public void EveryShippedLevelPassesTheChecker()
    {
        GameLevel[] levels = Resources.LoadAll<GameLevel>("Map");
        // Resources/Map is expected to ship exactly eight levels.
        Assert.Equal(8, levels.Length);
        foreach (GameLevel level in levels)
        {
            // A false result means the level passed; the message names the failing level.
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

        // One call reports every problem rather than stopping at the first.
        Assert.True(LevelCheckHelper.checkLevel(level));
        string[] errors = Debug.logs.Where(l => l.StartsWith("Error: ")).ToArray();
        Assert.Contains(errors, e => e.Contains("CAT,CAT"));
        Assert.Contains(errors, e => e.Contains("DOG"));
        Assert.Contains(errors, e => e.Contains("butterfly"));
        Assert.Contains(errors, e => e.Contains("12"));
    }

    private static bool Check(string word, string validWords)
    {
        GameLevel level = ScriptableObject.CreateInstance<GameLevel>();
        level.Word = word;
        level.ValidWords = validWords;
        return LevelCheckHelper.checkLevel(level);
    }

    [Fact]
    public void RepeatedLettersBannedWordsAnswerLimitAndMissingWord()
    {
        // TAT needs two Ts but CAT has one, so the check fails; TOOT supplies both Os and Ts.
        Assert.True(Check("CAT", "CAT|TAT"));
        Assert.False(Check("TOOT", "TOO|TOT|TOOT"));
        Assert.True(Check("GCD", "GCD"));
        // GCD still passes but leaves a log ending in GCD that is not an error.
        Assert.Contains(Debug.logs, l => l.EndsWith("GCD") && !l.StartsWith("Error"));
        Assert.False(Check("ABCDEFGHIJKL", "A|B|C|D|E|F|G|H|I|J|K|L"));
        Debug.logs.Clear();
        // A null word logs one error and nothing else.
        Check(null, "CAT");
        Assert.Equal(new[] { "Error: ingredient is null" }, Debug.logs);
    }

    private static LevelConfig Grid(int row, int column, string[] cells)
    {
        LevelConfig grid = ScriptableObject.CreateInstance<LevelConfig>();
        grid.row = row;
        grid.column = column;
        grid.abcData = cells;
        return grid;
    }

    [Fact]
    public void AGridRowAndColumnEachGiveTheirWordsOnEitherSideOfAnEmptyCell()
    {
        string[] cells = { "C", "A", "T", "", "D", "O", "G" };
        // The empty cell splits the seven cells into CAT and DOG, both along a row and down a
        // column.
        Assert.Equal(new[] { "CAT", "DOG" }, Grid(1, 7, cells).GetAllExistWords());
        Assert.Equal(new[] { "CAT", "DOG" }, Grid(7, 1, cells).GetAllExistWords());
    }
}
