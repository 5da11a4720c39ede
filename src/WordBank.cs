/*
 * Asset holding a serialized list of accepted word strings.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WordBank :ScriptableObject
{
    public List<string> ValidWords;
}
