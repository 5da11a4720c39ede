using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dictionary: all its words grouped by first letter, and at run time the groups of the words
/// the player solved and of those not yet looked at.
/// </summary>
public class DictionaryAssets : ScriptableObject
{
    public List<DictionaryItems> _DictionaryAssets = new List<DictionaryItems>();
    public List<DictionaryItems> _SolvedWordsAssets = new List<DictionaryItems>();
    public List<DictionaryItems> _NewSolvedWordsAssets = new List<DictionaryItems>();
}
