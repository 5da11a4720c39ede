/*
 * Holds the drag state that WordDrawLine tiles share and turns it into visuals. Tiles add or
 * remove entries in SelectedWords and set IsChangeValue. ChangeValueSelectedWordsRawImage then
 * reads that flag, adds or removes one pooled copy of the letter in a strip, resizes the strip and
 * its background, and sets the flag back to None. When a drag ends, ResetWordsManager picks a
 * color and sound from CreateGameLevel.SelectedResult, updates the solve and fail combo counters,
 * fades out the line and strip, and returns the copies to the pool. A timer coroutine that shows a
 * hint repeats after each correct word until LevelPass stops it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WordsManager : MonoSingleton<WordsManager> {
    [HideInInspector] public bool IsSelected;

    /// <summary>
    /// Pending change for the strip; it is consumed and set back to None by
    /// ChangeValueSelectedWordsRawImage.
    /// </summary>
    [HideInInspector] public ChangeValueType IsChangeValue;

    [HideInInspector] public Vector3 WordPosition = Vector3.zero;

    [HideInInspector] public float RawImageWidth;

    /// <summary>
    /// The background is kept RawImageBgWidth minus RawImageWidth wider than the strip, 100 units
    /// after a reset, because both widths shift by the same amount.
    /// </summary>
    [HideInInspector] public float RawImageBgWidth = 100;

    [HideInInspector] public float WordRawImageHeight = 107;

    [HideInInspector] public float WordHeight = 70;

    [HideInInspector] public List<GameObject> SelectedWords;
    [HideInInspector] public GameObject SelectedWordsRawImageBg;
    public GameObject SelectedWordsRawImage;

    public float WordRawImageSpacing = 5;
    [HideInInspector] public int siblingIndex;

    public float duration = 0.5f;
    public bool isEnter;
    public bool isLock;
    public AnimationCurve curve;
    public AnimationCurve colorCurve;
    [SerializeField] private GameObject evaluateAnim;
    [SerializeField] private Sprite[] Letter_I;
    public int SolveCombo;
    public int FailCombo;

    /// <summary>
    /// Finds the strip objects by fixed child paths; Transform.Find returns null for a missing
    /// path, so a changed hierarchy fails here. Multi-touch is turned off so a single pointer
    /// drives the drag.
    /// </summary>
    protected override void Initialize() {
        SelectedWords = new List<GameObject>();
        SelectedWordsRawImageBg = transform.Find("Root/CrosswordAreaImage").Find("SelectedWordsRawImageBg").gameObject;
        SelectedWordsRawImage = SelectedWordsRawImageBg.transform.Find("SelectedWordsRawImage").gameObject;
        Input.multiTouchEnabled = false;
    }

    /// <summary>
    /// Sets every board tile back to selectable for the next drag.
    /// </summary>
    public void ResetWords() {
        foreach (var word in CreateGameLevel.Instance.words) {
            word.GetComponent<WordDrawLine>().isFirst = true;
        }
    }

    /// <summary>
    /// Appends the upper-cased sprite names of the selected tiles, in selection order, to whatever
    /// CreateGameLevel.SelectedWord already holds.
    /// </summary>
    public void PassSelectedWords() {
        foreach (var word in MonoSingleton<WordsManager>.Instance.SelectedWords) {
            CreateGameLevel.Instance.SelectedWord += word.GetComponent<Image>().sprite.name.ToUpper();
        }
    }

    /// <summary>
    /// Ends a drag: resets the strip widths and the selection list, then shows the result. A result
    /// outside the four cases keeps the default background and normal line color.
    /// </summary>
    public void ResetWordsManager() {
        MonoSingleton<WordsManager>.Instance.RawImageBgWidth = 100;
        MonoSingleton<WordsManager>.Instance.RawImageWidth = 0;

        MonoSingleton<WordsManager>.Instance.SelectedWords.Clear();
        var rawImageBgColor = new Color32(0x3b, 0x60, 0x62, 0xff);
        var drawColor = DrawLine.Instance.normalColor;
        switch (CreateGameLevel.Instance.SelectedResult) {
            case SelectedResult.Error:
                rawImageBgColor = new Color32(0xf0, 0x17, 0x17, 0xff);
                drawColor = DrawLine.Instance.errorColor;
                MonoSingleton<LevelSounds>.Instance.PlayAudio("word_wrong");
                SolveCombo = 0;
                FailCombo++;
                // Each wrong word raises FailCombo, and the spin is offered once it reaches the
                // configured count and the solved chapter has reached the start chapter.
                if (FailCombo >= SDKInfo.Inst.spinShowFailTimes
                    && MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex >= SDKInfo.Inst.spinStartChapter) {
                    CreateGameLevel.Instance.ShowSpin();
                }

                break;
            case SelectedResult.Correct:
                rawImageBgColor = new Color32(0x21, 0xe7, 0x0e, 0xff);
                drawColor = DrawLine.Instance.rightColor;
                MonoSingleton<LevelSounds>.Instance.PlayAudio("word_got");
                SolveCombo++;

                // For example, with Evaluate_A 3 and Evaluate_B 5, the third correct word in a row
                // spawns the lower animation and the fifth spawns the higher one and restarts the
                // count.
                if (SolveCombo == SDKInfo.Inst.Evaluate_A) {
                    Instantiate(evaluateAnim, Vector2.up * 150, Quaternion.identity);
                } else if (SolveCombo >= SDKInfo.Inst.Evaluate_B) {
                    SolveCombo = 0;
                    Instantiate(evaluateAnim, Vector2.up * 400, Quaternion.identity);
                }

                // Stop then start restarts the 20-second hint countdown, so the hint shows only
                // after 20 seconds without a correct word.
                StopCoroutine("WaitHintShine");
                StartCoroutine("WaitHintShine");
                FailCombo = 0;
                break;
            case SelectedResult.Extra:
                rawImageBgColor = new Color32(0x21, 0xf7, 0xff, 0xff);
                drawColor = DrawLine.Instance.extraColor;
                MonoSingleton<LevelSounds>.Instance.PlayAudio("word_got_extra");
                FailCombo = 0;
                break;
            // A repeated word breaks the solve streak but leaves FailCombo unchanged.
            case SelectedResult.Repeat:
                rawImageBgColor = new Color32(0xff, 0xE4, 0x00, 0xff);
                drawColor = DrawLine.Instance.repeatColor;
                MonoSingleton<LevelSounds>.Instance.PlayAudio("word_repeat");
                SolveCombo = 0;
                break;
        }

        DrawLine.Instance.SetColor(drawColor);

        DrawLine.Instance.FadeOut();

        // Color and alpha fade at the same time on separate curves over the same duration.
        MonoSingleton<WordsManager>.Instance.SelectedWordsRawImageBg.GetComponent<Image>()
            .DOColor(rawImageBgColor, duration).SetEase(colorCurve);
        MonoSingleton<WordsManager>.Instance.SelectedWordsRawImageBg.GetComponent<Image>()
            .DOFade(0f, duration).SetEase(curve);

        var wordDrawLines = MonoSingleton<WordsManager>.Instance.GetWordDrawLins();
        foreach (var item in wordDrawLines) {
            // Each strip copy returns to the pool only after its fade ends.
            item.GetComponent<Image>().DOFade(0f, duration).SetEase(curve).OnComplete(() => {
                MonoSingleton<GameObjectPool>.Instance.CollectObject(item.gameObject);
            });
        }
    }

    /// <summary>
    /// Ends the streak and the hint timer when the level is finished.
    /// </summary>
    public void LevelPass() {
        this.SolveCombo = 0;
        StopCoroutine("WaitHintShine");
    }

    /// <summary>
    /// Started and stopped by its string name so that StopCoroutine("WaitHintShine") can stop the
    /// chain, which restarts itself after each hint.
    /// </summary>
    IEnumerator WaitHintShine() {
        yield return new WaitForSeconds(20);
        PlayUIManager.Instance.Hint_Shine();
        StartCoroutine("WaitHintShine");
    }

    /// <summary>
    /// Applies the pending Add or Remove to the strip, then clears the flag, so each call reflects
    /// at most one change.
    /// </summary>
    public void ChangeValueSelectedWordsRawImage() {
        if (IsChangeValue == ChangeValueType.None)
            return;
        DrawLine.Instance.PlayAudio();//收集单词播放一次音效

        if (SelectedWords.Count == 0) {
            return;
        } else {
            float width = 0;

            if (IsChangeValue == ChangeValueType.Add) {
                var word = SelectedWords[SelectedWords.Count - 1];
                bool isReused = true;
                // Gets a copy of the newly selected tile from the pool under the SelectedWord key;
                // isReused reports whether an existing pooled object was returned.
                var item = MonoSingleton<GameObjectPool>.Instance.CreateObject(word, "SelectedWord", Vector3.zero,
                    Quaternion.identity, ref isReused);
                item.SetActive(true);
                if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Thanksgiving) {
                    item.GetComponent<Image>().color = new Color32(0xff, 0xb6, 0x5f, 0xff);
                } else if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Easter) {
                    item.GetComponent<Image>().color = new Color32(0xcd, 0x6d, 0xff, 0xff);
                } else {
                    item.GetComponent<Image>().color = new Color32(0xff, 0xb6, 0x5f, 0xff);
                }

                DrawLine.Instance.SetColor(DrawLine.Instance.normalColor);
                SelectedWordsRawImageBg.GetComponent<Image>().DOKill();
                SelectedWordsRawImageBg.GetComponent<Image>().color = new Color32(0x3b, 0x60, 0x62, 0xff);
                item.GetComponent<Picture>().enabled = false;
                item.transform.SetParent(SelectedWordsRawImage.transform);

                // Moves each new copy one step later in sibling order so the letters read left to
                // right in selection order.
                siblingIndex++;
                item.transform.SetSiblingIndex(siblingIndex);
                if (!isReused) {
                    item.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                    // A new copy is sized to WordHeight: a board tile 140 units tall gives scale
                    // 70 / 140 = 0.5.
                    float scale = WordHeight / word.transform.GetComponent<RectTransform>().sizeDelta.y;

                    // 检查 I 替换，是否LF的I替换纹理
                    if (item.GetComponent<Image>().sprite.name.ToUpper() == "I") {
                        Debug.Log("替换字母I：" + (int)MonoSingleton<GameData>.Instance.Themes.ThemesState);
                        item.GetComponent<Image>().sprite = Letter_I[(int)MonoSingleton<GameData>.Instance.Themes.ThemesState];
                        item.GetComponent<Image>().SetNativeSize(); // 强制设置图片大小
                    }

                    //大小与大图标大小一致
                    float w = item.GetComponent<RectTransform>().sizeDelta.x;
                    float h = item.GetComponent<RectTransform>().sizeDelta.y;
                    item.GetComponent<RectTransform>().sizeDelta = new Vector3(w * scale, h * scale);
                }

                // The strip grows by the copy's width plus spacing: a 60-wide letter with spacing
                // 5 turns a fresh strip 0 wide into 65 and its background into 165.
                width = item.GetComponent<RectTransform>().sizeDelta.x;

                width += WordRawImageSpacing;
            } else if (IsChangeValue == ChangeValueType.Remove) {
                // Removes the strip's last copy, found through the WordDrawLine component cloned
                // with it, and shrinks both widths by the same amount.
                var items = GetWordDrawLins();
                var item = items[items.Length - 1].gameObject;
                MonoSingleton<GameObjectPool>.Instance.CollectObject(item);
                width = -item.GetComponent<RectTransform>().sizeDelta.x;
                width -= WordRawImageSpacing;
            }

            RawImageBgWidth += width;
            RawImageWidth += width;

            SelectedWordsRawImage.GetComponent<RectTransform>().sizeDelta =
                new Vector3(RawImageWidth, WordRawImageHeight);
            SelectedWordsRawImageBg.GetComponent<RectTransform>().sizeDelta =
                new Vector3(RawImageBgWidth, WordRawImageHeight);
        }

        IsChangeValue = ChangeValueType.None;
    }

    /// <summary>
    /// Returns the copies in the strip, in hierarchy order, because each one carries the
    /// WordDrawLine copied from its board tile.
    /// </summary>
    public WordDrawLine[] GetWordDrawLins() {
        return SelectedWordsRawImageBg.GetComponentsInChildren<WordDrawLine>();
    }

    /// <summary>
    /// True only when word is the second-to-last selected tile; for selection A,B,C, passing B
    /// returns true.
    /// </summary>
    public bool CheckLastWord(GameObject word) {
        if (SelectedWords.Count > 1) {
            return word == SelectedWords[SelectedWords.Count - 2];
        }
        return false;
    }

    /// <summary>
    /// Removes the last selected tile, re-arms it for selection, clears its highlight and tweens it
    /// back to the base scale from WordAni. The list must not be empty.
    /// </summary>
    public void RemoveCurrentWord() {
        var word = SelectedWords[SelectedWords.Count - 1];
        word.GetComponent<WordDrawLine>().isFirst = true;
        SelectedWords.Remove(word);
        word.GetComponent<Image>().color = Color.white;
        word.transform.DOKill();
        float scale = 1f - (CreateGameLevel.Instance.dataInfo.Word.Length - 3) * 0.05f;
        word.transform.DOScale(scale, scale);
    }
}
