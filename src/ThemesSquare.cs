/*
 * Re-skins one grid square for its state: the background sprite and tint come from the Easter set
 * or the Cheese set, and the child named "Word" gets the sprite whose name matches letter,
 * ignoring case. Every state other than Easter uses the Cheese assets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThemesSquare : MonoBehaviour
{
    public ThemesState state;
    public string letter;

	//芝士素材集合
	public List<Sprite> CheeseSprites;
	public Sprite CheeseBg;

	//复活节素材集合
	public List<Sprite> EasterSprites;
	public Sprite EasterBg;

    public void ExcuteThemes()
    {
        ExcuteBackgournd();
		ExcuteWord();
	}

	//替换方块背景
	public void ExcuteBackgournd()
	{
		if(state == ThemesState.Easter)
		{
			Color32 color = new Color32(237, 217, 50,255);
            ExcuteBg(EasterBg,color);
		}
		else
		{
			Color32 color = new Color32(122, 187, 74, 255);
			ExcuteBg(CheeseBg, color);
		}
	}

	//替换方块内容
	public void ExcuteWord()
	{
		if(state == ThemesState.Easter)
		{
			ExcuteWord(EasterSprites);
		}
		else
		{
			ExcuteWord(CheeseSprites);
		}
	}

	private void ExcuteBg(Sprite sprite, Color32 color)
	{
		GetComponent<Image>().sprite = sprite;
		GetComponent<Image>().color = color;
	}

	private void ExcuteWord(List<Sprite> sprites)
	{
		// A square with no letter keeps its word image as it is.
		if (string.IsNullOrEmpty(letter))
		{
			return;
		}
		Transform word = transform.Find("Word");

		for (int i = 0; i < sprites.Count; i++)
		{
			Sprite sprite = sprites[i];
			if (sprite == null)
			{
				continue;
			}
			// Only the first matching sprite is applied, drawn at native size and then scaled to
			// half.
			if (sprite.name.ToUpper() == letter.ToUpper())
			{
                word.GetComponent<Image>().sprite = sprite;
				word.GetComponent<Image>().SetNativeSize();
				word.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				break;
			}
		}
	}
}
