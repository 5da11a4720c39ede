/*
 * Handles pointer input on one letter tile of the board, building the selected word that the
 * WordsManager singleton holds. A press starts a drag by setting WordsManager.isEnter, and only
 * after that does entering another tile extend the selection. Entering the tile just before the
 * last one steps the selection back instead. In the NG, extra-word and star level modes, a tile is
 * accepted only if its letter matches the next character of that mode's answer, with
 * CreateGameLevel.selecteIndex as the shared cursor. Each change is recorded in
 * WordsManager.IsChangeValue before ChangeValueSelectedWordsRawImage is called to redraw the strip
 * of selected letters.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WordDrawLine : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler {
    /// <summary>
    /// True while this tile is not yet in the current selection; RemoveCurrentWord and ResetWords
    /// set it back to true.
    /// </summary>
    public bool isFirst = true;
    public bool isClear = true;

    /// <summary>
    /// Extends or backtracks the selection as the pointer moves over tiles, but only while a drag
    /// started by OnPointerDown is active.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData) {
        Debug.Log("pointer enter");
        if (!MonoSingleton<WordsManager>.Instance.isEnter)
            return;
        if (isFirst) {

            if (CreateGameLevel.Instance.IsNG()) {
                //检查子关卡answer，和当前拖动的单词相匹配
                string answer = ShadeUIManager.Instance.answer;
                // With an empty answer, each pass bumps isHideFlag and retries only while it is
                // below 2, which bounds the recursion.
                if (answer.Length < 1) {
                    ShadeUIManager.Instance.isHideFlag++;
                    if (ShadeUIManager.Instance.isHideFlag < 2) OnPointerEnter(eventData);
                    return;
                }
                if (answer.Length <= CreateGameLevel.Instance.selecteIndex) return;

                // Compares case-insensitively against the answer character at the cursor; on a
                // match the cursor advances so the next tile must match the next character.
                if (!GetComponent<Picture>().ImageName.ToUpper().Equals(answer[CreateGameLevel.Instance.selecteIndex].ToString().ToUpper()))
                    return;//检查失败，该拖动过程，不会把这个单词拖到字典
                CreateGameLevel.Instance.selecteIndex++;

            }
            if (CreateGameLevel.Instance.IsExtraWord()) {
                //检查子关卡answer，和当前拖动的单词相匹配
                string answer = ShadeUIManager.Instance.ExtraWordAnswer;
                if (answer.Length <= CreateGameLevel.Instance.selecteIndex) return;
                if (!GetComponent<Picture>().ImageName.ToUpper().Equals(answer[CreateGameLevel.Instance.selecteIndex].ToString().ToUpper()))
                    return;//检查失败，该拖动过程，不会把这个单词拖到字典
                CreateGameLevel.Instance.selecteIndex++;
            }

            if (CreateGameLevel.Instance.IsStar()) {
                //检查子关卡answer，和当前拖动的单词相匹配
                string answer = ShadeUIManager.Instance.StarAnswer;
                if (answer.Length <= CreateGameLevel.Instance.selecteIndex) return;
                if (!GetComponent<Picture>().ImageName.ToUpper().Equals(answer[CreateGameLevel.Instance.selecteIndex].ToString().ToUpper()))
                    return;//检查失败，该拖动过程，不会把这个单词拖到字典
                CreateGameLevel.Instance.selecteIndex++;
            }

            isFirst = false;
            MonoSingleton<WordsManager>.Instance.WordPosition = transform.position;
            MonoSingleton<WordsManager>.Instance.SelectedWords.Add(gameObject);
            MonoSingleton<WordsManager>.Instance.IsSelected = true;
            MonoSingleton<WordsManager>.Instance.IsChangeValue = ChangeValueType.Add;

            WordAni();
        } else if (MonoSingleton<WordsManager>.Instance.CheckLastWord(gameObject) && MonoSingleton<WordsManager>.Instance.SelectedWords.Count > 1) {
            CreateGameLevel.Instance.selecteIndex--;

            MonoSingleton<WordsManager>.Instance.IsChangeValue = ChangeValueType.Remove;
            MonoSingleton<WordsManager>.Instance.RemoveCurrentWord();

            isClear = true;

            DrawLine.Instance.RemoveLastVertex();
        }

        MonoSingleton<WordsManager>.Instance.ChangeValueSelectedWordsRawImage();
    }

    /// <summary>
    /// Starts a drag on this tile unless input is locked: it checks the first letter in the answer
    /// modes, enables OnPointerEnter, and clears what remains of the previous selection.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData) {
        if (MonoSingleton<WordsManager>.Instance.isLock)
            return;
        if (CreateGameLevel.Instance.IsNG()) {
            //检查子关卡answer，和当前拖动的单词相匹配
            string answer = ShadeUIManager.Instance.answer;
            if (answer.Length < 1) {
                ShadeUIManager.Instance.isHideFlag++;
                if (ShadeUIManager.Instance.isHideFlag < 2) OnPointerDown(eventData);
                return;
            }

            if (!GetComponent<Picture>().ImageName.ToUpper().Equals(answer[CreateGameLevel.Instance.selecteIndex].ToString().ToUpper()))
                return;//检查失败，该拖动过程，不会把这个单词拖到字典
            CreateGameLevel.Instance.selecteIndex++;
        }
        if (CreateGameLevel.Instance.IsExtraWord()) {
            //检查子关卡answer，和当前拖动的单词相匹配
            string answer = ShadeUIManager.Instance.ExtraWordAnswer;
            if (!GetComponent<Picture>().ImageName.ToUpper().Equals(answer[CreateGameLevel.Instance.selecteIndex].ToString().ToUpper()))
                return;//检查失败，该拖动过程，不会把这个单词拖到字典
            CreateGameLevel.Instance.selecteIndex++;
        }

        if (CreateGameLevel.Instance.IsStar()) {
            //检查子关卡answer，和当前拖动的单词相匹配
            string answer = ShadeUIManager.Instance.StarAnswer;
            if (!GetComponent<Picture>().ImageName.ToUpper().Equals(answer[CreateGameLevel.Instance.selecteIndex].ToString().ToUpper()))
                return;//检查失败，该拖动过程，不会把这个单词拖到字典
            CreateGameLevel.Instance.selecteIndex++;
        }

        // Set only after the letter checks pass, so a rejected first tile does not start a drag.
        MonoSingleton<WordsManager>.Instance.isEnter = true;
        DrawLine.Instance.PlayAudio();

        var wordDrawLines = MonoSingleton<WordsManager>.Instance.GetWordDrawLins();
        // Kills any running fade on each leftover strip clone before pooling it, so a tween's
        // OnComplete from ResetWordsManager does not act on an object that was already collected.
        foreach (var item in wordDrawLines) {
            item.GetComponent<Image>().DOKill(false);
            MonoSingleton<GameObjectPool>.Instance.CollectObject(item.gameObject);
        }

        DrawLine.Instance.ClearLine();
        if (isFirst) {
            isFirst = false;
            MonoSingleton<WordsManager>.Instance.WordPosition = transform.position;
            MonoSingleton<WordsManager>.Instance.SelectedWords.Add(gameObject);
            MonoSingleton<WordsManager>.Instance.IsSelected = true;
            MonoSingleton<WordsManager>.Instance.IsChangeValue = ChangeValueType.Add;

            WordAni();
        }


        MonoSingleton<WordsManager>.Instance.ChangeValueSelectedWordsRawImage();
    }

    /// <summary>
    /// Puts the tile back to white and eases its scale to 1 over one second, then clears its
    /// tweens.
    /// </summary>
    private void WordRest() {
        GetComponent<Image>().color = Color.white;
        transform.DOScale(1f, 1f).OnComplete(() => {
            transform.DOKill();
        });
    }

    /// <summary>
    /// Highlights the tile in a theme-dependent color and runs its pulse animation.
    /// </summary>
    void WordAni() {
        if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Thanksgiving) {
            GetComponent<Image>().color = new Color32(0xff, 0xb6, 0x5f, 0xff);
        } else if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Easter) {
            GetComponent<Image>().color = new Color32(0xcd, 0x6d, 0xff, 0xff);
        } else {
            GetComponent<Image>().color = new Color32(0xff, 0xb6, 0x5f, 0xff);
        }
        // Tiles shrink as the word gets longer: a 3-letter word gives 1.0 and a 5-letter word
        // gives 1 - 2 * 0.05 = 0.9.
        float scale = 1f - (CreateGameLevel.Instance.dataInfo.Word.Length - 3) * 0.05f;
        var curve = GetComponent<Picture>().loop;
        // Stops earlier tweens so the snap to the base scale and the 1.2 pulse on the tile's own
        // curve do not fight an older animation.
        transform.DOKill();
        transform.DOScale(scale, 0.1f).OnComplete(() => {
            transform.DOScale(1.2f, 0.75f).SetEase(curve);
        });
    }

    /// <summary>
    /// Makes a copy of this tile under parent with WordDrawLine disabled, so the copy does not
    /// handle pointer events, and with its rotation reset.
    /// </summary>
    public GameObject Clone(Transform parent) {
        GameObject result = Instantiate(this.gameObject);
        result.GetComponent<WordDrawLine>().enabled = false;
        result.transform.rotation = Quaternion.identity;
        result.gameObject.transform.SetParent(parent);
        return result;
    }
}
