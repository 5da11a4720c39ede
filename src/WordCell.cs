/*
 * Shows one letter of the level-editor grid and the type that letter is marked with. Each click
 * cycles the type, and Refresh recolours the letter to match it. The editor creates cells, sizes
 * them and reads their type back when validating star and hint letters.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//关卡编辑器中的一个Cell
public class WordCell : MonoBehaviour
{
    Color32 Color_Button = new Color32(77, 163, 127, 255);
    string m_Word = string.Empty;
    SquareType m_type;
    float max_refresh_icon_size = 80f;
    [SerializeField]
    protected Text Text_Word;
    [SerializeField]
    protected Image Image_BG;
    [SerializeField]
    protected Image Image_ChangeButton;

    void Start()
    {
        Refresh();
    }

    public void Button_ChangeType()
    {
        // Steps through every SquareType value and wraps to the first, e.g. the last value goes
        // back to 0.
        m_type = (SquareType)(((int)m_type + 1) % Enum.GetNames(typeof(SquareType)).Length);
        Refresh();
    }

    void Refresh()
    {
        switch (m_type)
        {
            case SquareType.Word:
                Image_BG.color = Color.white;
                Image_ChangeButton.color = Color_Button;
                Text_Word.text = m_Word;
                Text_Word.color = Color.black;
                break;
            case SquareType.Word_Star:
                Image_BG.color = Color.white;
                Image_ChangeButton.color = Color_Button;
                Text_Word.text = m_Word;
                Text_Word.color = Color.red;
                break;
            case SquareType.Word_Star_Hint:
                Image_BG.color = Color.white;
                Image_ChangeButton.color = Color_Button;
                Text_Word.text = m_Word;
                Text_Word.color = new Color32(255, 160, 58, 255);
                break;
            // Types without a case leave the cell showing its previous colours and text.
            default:
                break;
        }
    }

    /// <summary>
    /// The change button is half the cell, capped at 80: a 120 cell gets a 60 button, a 200 cell
    /// gets 80.
    /// </summary>
    public void SetSize(float size)
    {
        ((RectTransform)this.transform).sizeDelta = Vector2.one * size;
        ((RectTransform)(Image_ChangeButton.transform)).sizeDelta = Vector2.one * Math.Min(max_refresh_icon_size, size*0.5f);
    }

    /// <summary>
    /// Sets letter and type together and redraws at once, so a cell made before Start already shows
    /// its letter.
    /// </summary>
    public void Letter(string Letter, SquareType type)
    {
        m_Word = Letter;
        m_type = type;
        Refresh();
    }

    public string GetLetter()
    {
        return m_Word;
    }

    public SquareType GetSquareType()
    {
        return m_type;
    }


}
