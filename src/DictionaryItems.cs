using System;
using System.Collections.Generic;

/// <summary>
/// The words of one first letter: _Head upper-case, _Words lower-case.
/// </summary>
[Serializable]
public class DictionaryItems
{
    public string _Head;
    public List<string> _Words = new List<string>();
}
