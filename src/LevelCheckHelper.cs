/*
 * Validates a GameLevel's data: it splits ValidWords on '|', logs every problem it finds and
 * reports whether there were any. The checks cover duplicate words, words from a banned list, and
 * words that cannot be spelled from the letters of Word. They also catch a level marked both
 * butterfly and star, and more than MAX_WORD_COUNT_PER_LEVEL answers. All checks run even after
 * one fails, so a single call logs every problem.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 关卡检查帮助类
/// </summary>
public class LevelCheckHelper
{
    //每关最多放置的单词个数
    static int MAX_WORD_COUNT_PER_LEVEL = 12;
    //敏感词列表
    static string[] SensitiveWords = new string[] { "bitch", "shit", "falun", "tianwang", "cdjp", "bignews", "boxun", "chinaliberal", "chinamz", "chinesenewsnet", "cnd", "creaders", "dafa", "dajiyuan", "dfdz", "dpp", "falu", "falundafa", "flg", "freechina", "freenet", "fuck", "GCD", "gcd", "hongzhi", "hrichina", "huanet", "hypermart", "incest", "jiangdongriji", "lihongzhi", "making", "minghui", "minghuinews", "nacb", "naive", "nmis", "paper", "peacehall", "playboy", "renminbao", "renmingbao", "rfa", "safeweb", "sex", "simple", "svdc", "taip", "tibetalk", "triangle", "triangleboy", "UltraSurf", "unixbox", "ustibet", "voa", "wangce", "wstaiji", "xinsheng", "yuming", "zhengjian", "zhengjianwang", "zhenshanren", "zhuanfalun", "xxx", "anime", "censor", "hentai" };

    /// <summary>
    /// 将目标字符转换为以目标字符为key，以组合单词为value的字典（反向字典，用于检查关卡内是否有重复出现的组合单词）
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static Dictionary<string, List<string>> getCompositedWord(GameLevel level)
    {
        // Keys are the exact word strings, and each list holds one entry per occurrence, so a list
        // longer than one means a duplicate. Example: "cat|act|cat" gives cat → [cat, cat] and act
        // → [act].
        Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();
        foreach (var one in level.ValidWords.Split('|'))
        {
            addToDic(one, dic);
        }
        return dic;
    }

    /// <summary>
    /// 将单词加入到字典
    /// </summary>
    /// <param name="key">关卡内option，输入时被玩家填词的单词</param>
    /// <param name="dic"></param>
    private static void addToDic(string key, Dictionary<string, List<string>> dic)
    {
        {
            if (dic.ContainsKey(key))
            {
                dic[key].Add(key);
            }
            else
            {
                List<string> vs = new List<string>();
                vs.Add(key);
                dic.Add(key, vs);
            }
        }
    }

    /// <summary>
    /// 检查关卡，并输出不合法理由
    /// </summary>
    /// <param name="level"></param>
    /// <returns>检测不合法理由</returns>
    public static bool checkLevel(GameLevel level)
    {
        // Ends up true when at least one check failed and false when all of them passed.
        bool invalid = false;

        // A null Word logs an error and returns true at once, without running the other checks.
        if (level.Word == null)
        {
            Debug.LogError("ingredient is null");
            return true;
        }

        // Word's characters form the multiset of available letters, one entry per character.
        List<char> ingredients = new List<char>();
        for (int i = 0, len = level.Word.Length; i < len; i++)
        {
            ingredients.Add(level.Word[i]);
        }

        string[] options = level.ValidWords.Split('|');

        Dictionary<string, List<string>> combinedOptions = getCompositedWord(level);
        foreach (var one in combinedOptions)
        {
            if (one.Value.Count > 1)
            {
                Debug.LogError(string.Format("Found dulplicate words in level {0} :{1}", level.NonProgramIndexStr(), string.Join(",", one.Value)));
                invalid = true;
            }
        }
        for (int i = 0, len = options.Length; i < len; i++)
        {
            string one = options[i];

            //检查是否有敏感词
            if (IsSensitiveWord(one))
            {
                Debug.Log(string.Format("{0}发现敏感词{1}", level.NonProgramIndexStr(), one));
                invalid = true;
            }

            //检查目标单词 是否由字符栏的字母组成
            if (needExtraIngredient(ingredients, one))
            {
                Debug.LogError(string.Format("关卡{0}的字符原料不能组成目标单词{1}", level.NonProgramIndexStr(), options[i]));
                invalid = true;
            }
        }

        if (level.IsButterfly && level.IsStar)
        {
            Debug.LogError(string.Format("关卡{0}不能同时为butterfly和star", level.NonProgramIndexStr()));
            invalid = true;
        }

        if (level.answers().Count > MAX_WORD_COUNT_PER_LEVEL)
        {
            Debug.LogError(string.Format("关卡{0}最多能有{1}个单词", level.NonProgramIndexStr(), MAX_WORD_COUNT_PER_LEVEL));
            invalid = true;
        }

        return invalid;
    }

    //检查单词是否需要原料字符之外的字符
    public static bool needExtraIngredient(List<char> ingredients, string word)
    {
        // Works on a copy, so the caller's letters can be reused for every word. Each letter of
        // word consumes one matching entry, so repeated letters need repeated ingredients.
        // Example: with ingredients c, a, t, "cat" uses all three and returns false, while "tat"
        // finds no second t and returns true. Matching is case-sensitive.
        bool needExtra = false;
        List<char> subCopy = new List<char>(ingredients);

        for (int i = 0, len = word.Length; i < len; i++)
        {
            if (subCopy.Contains(word[i]))
            {
                subCopy.Remove(word[i]);
            }
            else {
                needExtra = true;
            }
        }
        return needExtra;
    }

    public static bool IsSensitiveWord(string word)
    {
        // Matches the whole word exactly and case-sensitively; a banned word inside a longer word
        // is not found.
        return SensitiveWords.Contains(word);
    }
}
