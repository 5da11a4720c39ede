/*
 * Asset, created from the editor's create menu, that keeps lists of solved and selected words,
 * hint seats and solved star hints as inspectable debug state.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "WordCookie/GamePlayCacheDebug", fileName = "GamePlayCacheDebug")]
public class GamePlayCacheDebug : ScriptableObject
{
    public List<string> solvedWords = new List<string>();
    public List<string> SelectedWords = new List<string>();
    public List<int> hintWordSeat = new List<int>();

    public List<int> solvedStarHints = new List<int>();

    [System.Serializable] public class DicIntString : Dictionary<int, string> { }

}
