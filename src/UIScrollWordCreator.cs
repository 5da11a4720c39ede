/*
 * Builds the playable word list from a DictionaryAssets resource loaded on first use. It keeps
 * uppercased words whose length is within the panel's minimum and maximum settings. GetOneWord
 * draws random words without repeats, refilling from the full list and forgetting used words once
 * every word has been drawn. ContainsWord applies the same length bounds and then looks for an
 * exact match. Init and ContainsWord read panel.setting, so panel must be set before either is
 * called.
 */
using System.Collections.Generic;
using UnityEngine;


public class UIScrollWordCreator
{
    public UIScrollWordPanel panel;
    private List<string> _allWords = new List<string>();
    private List<string> _nowSelectWords = new List<string>();
    private DictionaryAssets _dicAssets;
    private HashSet<string> _usedWords = new HashSet<string>();

    private DictionaryAssets DicAssets
    {
        get 
        {
            if(_dicAssets == null)
            {
                _dicAssets = Resources.Load<DictionaryAssets>("Dictionary/DictionaryAsset");
            }
            return _dicAssets;
        }
    }

    public void Init()
    {
        _allWords.Clear();
        _nowSelectWords.Clear();
        foreach(var byLetterWords in DicAssets._DictionaryAssets)
        {
            foreach (var word in byLetterWords._Words)
            {
                if (_usedWords.Contains(word))
                {
                    continue;
                }
                var length = word.Length;
                // Both bounds are inclusive; with limits 3 and 6, "CAT" and "PLANET" are kept.
                if (length <= panel.setting.maxWordLength && length >= panel.setting.minWordLength)
                {
                    _allWords.Add(word.ToUpper());
                }
            }
        }
        _nowSelectWords.AddRange(_allWords);
    }

    public string GetOneWord()
    {
        // Once every word has been drawn, the pool refills and used words are forgotten.
        if(_nowSelectWords.Count == 0)
        {
            Debug.Log("所有单词已用完");
            _nowSelectWords.AddRange(_allWords);
            _usedWords.Clear();
        }
        if(_nowSelectWords.Count > 0)
        {
            // Picks at random and removes the word, so a word repeats only after a refill.
            int randIndex = UnityEngine.Random.Range(0, _nowSelectWords.Count);
            string nextWord = _nowSelectWords[randIndex];
            _nowSelectWords.RemoveAt(randIndex);
            _usedWords.Add(nextWord);
            return nextWord;
        }
        return string.Empty;
    }

    public bool ContainsWord(string word)
    {
        var length = word.Length;
        if (length <= panel.setting.maxWordLength && length >= panel.setting.minWordLength)
        {
            // A linear search with case-sensitive comparison over the uppercase list.
            return _allWords.Contains(word);
        }
        return false;
    }
}
