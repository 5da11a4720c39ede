/*
 * Holds the scene objects registered for theme switching. SwitchingThemes calls ExcuteThemes on
 * the Picture, Square or TextThemes component of each entry and skips null entries, so objects
 * destroyed since they were registered are passed over. SwitchingAniThemes picks a Spine skin for
 * the logo, bottle and ExtraWord from the same GameData ThemesState. Both methods read the state,
 * so it must be set before they run. Clear empties Pictures and Squares only.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThemesUIGamePlay : MonoSingleton<ThemesUIGamePlay>
{
	//图片集合
	public List<GameObject> Pictures;

	//方块集合
	public List<GameObject> Squares;

	//前景图片集合
	public List<GameObject> Images;

	//图片夹子①集合
	public List<GameObject> ClipImages;

	//文字集合
	public List<GameObject> TextImages;

    //消除集合
    public List<GameObject> ClearImages;

	//左上角标识
	public GameObject logo;

	//酒瓶
	public GameObject bottle;

	//额外加分填充词
	public GameObject ExtraWord;

	//转换当前关卡主题
	public void SwitchingThemes()
	{
		foreach (GameObject picture in Pictures)
		{
			if (picture == null)
			{
				continue;
			}
			picture.GetComponent<Picture>().ExcuteThemes();
		}

		foreach (GameObject square in Squares)
		{
			if (square == null)
			{
				continue;
			}

			// Under Easter every square not marked "Transparent" gets full background alpha; under
			// other themes only "Word" squares are raised, and the rest keep their current alpha.
			if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Easter)
			{
				if (square.GetComponent<Square>().SquareBgColor == "Word")
				{
					square.GetComponent<Square>().bgAlpha = 1.0f;
				}
                else if (square.GetComponent<Square>().SquareBgColor != "Transparent")
                {
                    square.GetComponent<Square>().bgAlpha = 1.0f;
                }
			}
			else 
			{
				if(square.GetComponent<Square>().SquareBgColor == "Word")
				{
					square.GetComponent<Square>().bgAlpha = 1.0f;
				}
			}
			square.GetComponent<Square>().ExcuteThemes();
		}
		foreach (GameObject image in Images)
		{
			if (image == null)
			{
				continue;
			}
			image.GetComponent<Picture>().ExcuteThemes();
		}
		foreach (GameObject clip in ClipImages)
		{
			if (clip == null)
			{
				continue;
			}
			clip.GetComponent<Picture>().ExcuteThemes();
			// Clips are moved as well as re-skinned.
			clip.GetComponent<Picture>().ExcutePosition();
		}

		foreach (GameObject text in TextImages)
		{
			if (text == null)
			{
				continue;
			}
			text.GetComponent<TextThemes>().ExcuteThemes();
		}
	}

    //转换动画
	public void SwitchingAniThemes()
	{
		ThemesState state = MonoSingleton<GameData>.Instance.Themes.ThemesState;
		if (state == ThemesState.Easter)
		{
            if(logo != null)
			{
                // Each skin name is passed as written and must match a skin in that object's Spine
                // data; resetting to the setup pose afterwards makes the slots take the new skin's
                // attachments.
                logo.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSkin("Easter");
				logo.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSlotsToSetupPose();
			}
			if(bottle != null)
			{
                bottle.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSkin("easter");
				bottle.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSlotsToSetupPose();
			}
			if (ExtraWord != null)
			{
                ExtraWord.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSkin("easter");
				ExtraWord.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSlotsToSetupPose();
			}
		}
		else
		{
			if (logo != null)
			{
                logo.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSkin("original");
				logo.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSlotsToSetupPose();
			}
			if (bottle != null)
			{
                bottle.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSkin("original");
				bottle.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSlotsToSetupPose();
			}
			if (ExtraWord != null)
			{
                ExtraWord.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSkin("original");
				ExtraWord.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSlotsToSetupPose();
			}
		}
	}

	public void Clear()
	{
		Pictures.Clear();
		Squares.Clear();
	}

    /// <summary>
    /// The lists filled in the inspector are replaced with new empty ones; ClipImages is left as it
    /// is.
    /// </summary>
    protected override void Initialize()
    {
		Pictures = new List<GameObject>();
		Squares = new List<GameObject>();
		Images = new List<GameObject>();
		TextImages = new List<GameObject>();
        ClearImages = new List<GameObject>();
    }
}
