/*
 * Styles one dictionary word by its state. A locked word shows the GameData.Dic_WordLock
 * placeholder in the lock colour instead of its text. New and solved words keep their text in
 * their own colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dic_Word : MonoBehaviour
{
    [SerializeField]
    protected Text _textWord;
    [SerializeField]
    protected GameObject[] _go_newTags;
    [SerializeField]
    protected Color _colorLock;
    [SerializeField]
    protected Color _colorNew;
    [SerializeField]
    protected Color _colorSolved;

    public void SetWord(Dic_WordType wordType, string word)
    {
        switch(wordType)
        {
            case Dic_WordType.Lock:
                {
                    _textWord.color = _colorLock;
                    word = GameData.Dic_WordLock;
                    break;
                }
            case Dic_WordType.New:
                {
                    _textWord.color = _colorNew;
                    break;
                }
            case Dic_WordType.Solved:
                {
                    _textWord.color = _colorSolved;
                    break;
                }
        }
        _textWord.text = word;

        // Every marker is set on each call, so the markers show for New and a later call with
        // another state hides them again.
        for(int i = 0,j= _go_newTags.Length;i<j;i++)
        {
            _go_newTags[i].SetActive(wordType == Dic_WordType.New);
        }
    }
}
