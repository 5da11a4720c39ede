/*
 * Turns a grid cell into a hint: CreateHintWord marks the cell's status Hint, writes colour,
 * letter, alpha and isHint to its Square, and can reapply themes. With isPlayAni it also pops the
 * letter in and attaches a Spine hint effect at the cell's corner. CreateGameLevel must sit on the
 * same GameObject, since layout values and mapJump come from it.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LvHintController : MonoBehaviour {

    private CreateGameLevel _gameLv;
    private float hintAniWidth = 260;

    private CreateGameLevel gameLv
    {
        get
        {
            if(_gameLv == null)
            {
                _gameLv = GetComponent<CreateGameLevel>();
            }
            return _gameLv;
        }
    }

    //创建hint方块
    public void CreateHintWord(CreateGameLevel.CellInfo cellInfo, string bgColor, string letter, float alpha = 0.2f, bool isRefresh = false,bool isPlayAni = false)
    {
        GameObject hintSquare = cellInfo.square.gameObject;
        cellInfo.status = CreateGameLevel.CellStatus.Hint;
        //更改颜色
        hintSquare.GetComponent<Square>().SquareBgColor = bgColor;
        hintSquare.GetComponent<Square>().word = letter;
        hintSquare.GetComponent<Square>().alpha = alpha;
        hintSquare.GetComponent<Square>().isHint = true;
        if (isRefresh)
        {
            //更新主题
            hintSquare.GetComponent<Square>().ExcuteThemes();
        }

        if (isPlayAni)
        {
            var wordTrans = hintSquare.transform.Find("Word");
            GameObject word = wordTrans.gameObject;
            StartCoroutine(HintWordAni(word, gameLv.wordScaleAmplify, gameLv.scaleDuration));

            //添加hint动画
            var hintAni = Object.Instantiate((GameObject)ResourceManager.LoadObject("Prefab", "HintAnimation"));
            hintAni.transform.SetParent(hintSquare.transform);
            // Half a cell right and down puts the effect at the lower-right corner; the scale is
            // squareSize/260, so a 130 cell gives 0.5.
            hintAni.transform.localPosition = new Vector3(1, -1, 0) * gameLv.squareSize / 2;
            var hintScale = gameLv.squareSize / hintAniWidth;
            hintAni.transform.localScale = new Vector3(hintScale, hintScale, 1);
            hintAni.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "RC", false);
        }
    }

    //hint字母闪烁动画
    IEnumerator HintWordAni(GameObject go, float wordScale, float duration)
    {
        // The letter starts at 0; mapJump, given the parent square, finds this same Word child and
        // grows it to 1.3 over 0.15 s, then after 0.2 s it settles back to 1.
        go.transform.localScale = Vector3.zero;
        gameLv.CreateUtil.mapJump(go.transform.parent.gameObject);
        yield return new WaitForSeconds(0.2f);
        go.transform.DOScale(1, 0.18f).SetEase(Ease.InSine);
    }
}
