/*
 * Hands out word combinations in random order without repeats until the pool runs out, then
 * refills it. Init copies the configured words into a master list and a working pool. GetOneWord
 * removes a random entry from the pool, GetList gathers several distinct entries through it, and
 * AddSelectWord takes a named entry out of the pool so it cannot be drawn. If Init has not run,
 * both lists are empty and GetOneWord returns null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 滚动单词随机单词创建器
/// 随机不重复
/// </summary>
public class LinkWordCreator
{
    private List<LinkPictureCombinationDomain> _allWords = new List<LinkPictureCombinationDomain>();//所有的单词
    private List<LinkPictureCombinationDomain> _nowSelectWords = new List<LinkPictureCombinationDomain>();//现在筛选到的单词
    /// <summary>
    /// Records each word drawn since the last refill; it is cleared whenever the pool is refilled.
    /// </summary>
    private HashSet<LinkPictureCombinationDomain> _usedWords = new HashSet<LinkPictureCombinationDomain>();//已使用单词

    public LinkWordCreator()
    {
    }
    /// <summary>
    /// 使用前调用该方法
    /// </summary>
    public void Init()
    {
        // Clearing first lets Init be called again without the lists holding entries twice.
        _allWords.Clear();
        _nowSelectWords.Clear();
        _allWords.AddRange(LinkPictureWordConfig.Instance.allWords);
        _nowSelectWords.AddRange(_allWords);
    }
    
    public LinkPictureCombinationDomain GetOneWord()
    {
        // Refilling only when empty means every word is drawn once before any word can repeat.
        if (_nowSelectWords.Count == 0)//所有单词已用完
        {
            Debug.Log("所有单词已用完");
            _nowSelectWords.AddRange(_allWords);
            _usedWords.Clear();
        }
        // The pool can still be empty here only when the configuration supplied no words.
        if(_nowSelectWords.Count>0)
        {
            // The integer Range excludes its maximum, so index runs from 0 to Count-1; removing
            // that entry keeps it from being drawn again before the next refill.
            int index = UnityEngine.Random.Range(0, _nowSelectWords.Count);
            var word = _nowSelectWords[index];
            _nowSelectWords.RemoveAt(index);
            _usedWords.Add(word);
            return word;
        }
        else
        {
            return null;
        }
        
    }

    public List<LinkPictureCombinationDomain> GetList(int count)
    {
        List<LinkPictureCombinationDomain> list = new List<LinkPictureCombinationDomain>();
        
        // A duplicate can only come from a refill during this call. Each slot allows 10 duplicate
        // draws and is then skipped, so the list can be shorter than count. Example: with 3
        // configured words and count 5, the first 3 draws are distinct, and every later draw
        // repeats one of them, giving 3 items.
        for (int i = 0; i < count; i++)
        {
            int tries = 0;
            while (true)
            {
                LinkPictureCombinationDomain w = GetOneWord();
                if (!list.Contains(w))
                {
                    list.Add(w);
                    break;
                }
                else
                {
                    tries++;
                    if (tries >= 10)
                    {
                        Debug.LogError("未找到不重复的连词");
                        break;
                    }
                }
            }
        }
        return list;
    }

    public void AddSelectWord(LinkPictureCombinationDomain combination)
    {
        // Matches by name, not by reference, and removes only the first match; a name that is not
        // in the pool leaves the pool unchanged.
        for (int i = 0; i < _nowSelectWords.Count; i++)
        {
            if (combination.name == _nowSelectWords[i].name)
            {
                _nowSelectWords.RemoveAt(i);
                break;
            }
        }
    }

}
