/*
 * Runs the tutorial overlay canvas that guides the player through four moments in a word-puzzle
 * level: the first word swipe (NG), an extra word, a butterfly bonus and a star pair. Each Show
 * method checks a CreateGameLevel state, activates the overlay and dims the board with TopImage
 * and CircularImage or with BigImage. It copies the target word's grid squares onto the overlay
 * and hands letter-tile positions to DrawDotLine so a finger animation traces the swipe. The
 * matching Hide or OK method fades these pieces, and the NG, extra-word and star paths store
 * completion in PlayerPrefs and NoviceGuidance. Child objects are found by name on first use and
 * cached in fields that all flows share.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.Events;
using Spine;

//负责游戏指引蒙版导出
public class ShadeUIManager : MonoBehaviour
{
    /// <summary>
    /// Cached single instance, filled by the Instance getter or by the AsyPreLoad callback,
    /// whichever runs first.
    /// </summary>
    static ShadeUIManager _instance;
    #region 各自拦截内容
    /// <summary>
    /// Ng提示后确认性单词
    /// </summary>
    [HideInInspector]
    public string ExtraWordAnswer = string.Empty;

    /// <summary>
    /// 当前待答案邦答案
    /// </summary>
    [HideInInspector]
    public string answer = string.Empty;

    /// <summary>
    /// 五角星提示拦截
    /// </summary>
    [HideInInspector]
    public string StarAnswer = string.Empty;

    /// <summary>
    /// 蝴蝶提示正确拦截
    /// </summary>
    [HideInInspector]
    public string butterflyAnswer = string.Empty;

    /// <summary>
    /// Set to "OK" by OkBfButtonClick once the butterfly hint is dismissed; it stays empty until
    /// then.
    /// </summary>
    [HideInInspector]
    public string OKBf = string.Empty;
    #endregion

    #region 不同状态UI
    /// <summary>
    /// Overlay children are found with transform.Find the first time a flow needs them and then
    /// cached, so each flow repeats the null check before use. HintImage holds the LegText,
    /// GelText, EwText, BfText and StarText children, and each flow switches which of them is
    /// active.
    /// </summary>
    private GameObject HintImage;
    private GameObject BigImage;
    private GameObject ExtraWordButton;
    private GameObject EwText;
    /// <summary>
    /// Strip instance created by ShowExtraWordSecond and destroyed by OkEwButton. It is a different
    /// object from the same-named child of CrosswordAreaImage that SetSwr and DestoryComponent
    /// edit.
    /// </summary>
    private GameObject SelectedWordsRawImageBg;
    private GameObject SelectedWordsRawImage;
    private GameObject TopImage;
    private GameObject CircularImage;
    private GameObject OkBfButton;
    #endregion

    /// <summary>
    /// Duration of nearly every fade and slide here. The butterfly flight uses four times this
    /// value, 2 seconds.
    /// </summary>
    private float shadeDuration = 0.5f;//遮罩渐变时间
    /// <summary>
    /// Pause RandomDisplay waits after starting each square's reveal, before it scales the letter
    /// back.
    /// </summary>
    private float mapWaitTimer = 0.01f;
    public AnimationCurve ShowHintCurve;
    public AnimationCurve HideHintCurve;
    private GameObject fingerAni;
    /// <summary>
    /// Counts NG guide hides. ShowNg shows LegText while this is 0 and GelText otherwise, and
    /// HideNg acts only while it is below 2 and ends the guide when it reaches 2.
    /// </summary>
    public int isHideFlag = 0;//ng提示选择隐藏计数
    /// <summary>
    /// Letter copies shown in the extra-word strip, faded out and destroyed by OkEwButton.
    /// </summary>
    private List<GameObject> selWordsTemp = new List<GameObject>();
    public GameObject butterflyAni;
    private List<int> mapIndexs = new List<int>();
    /// <summary>
    /// Overlay copies of the target word's grid squares for the flow that ran last. The Show
    /// methods clear and refill it, and the Hide and OK paths fade these copies.
    /// </summary>
    private List<GameObject> shadeSquare = new List<GameObject>();
    public AnimationCurve PingPongCurve;
    public AnimationCurve AreaHideCurve;
    /// <summary>
    /// Timing base for the letter hop: mapJump rises over time * 2 = 0.6 s and grows over time *
    /// 0.5 = 0.15 s, and RandomDisplay shrinks back over time * 0.6 = 0.18 s.
    /// </summary>
    private float time = 0.3f;
    /// <summary>
    /// Multiplies the hop height in mapJump: 80 * 1 * 0.5 gives a 40-unit rise.
    /// </summary>
    private float m_Scale = 1;
    /// <summary>
    /// Fade time for square reveals and hides; onDisableAniMap splits it into two 0.15 s halves for
    /// its pop-then-shrink.
    /// </summary>
    private float squareDuration = 0.3f;

    /// <summary>
    /// Resolves the instance in three steps: the cached field, then a search of the loaded scene,
    /// then a synchronous load of the ShadeCanvas prefab. A newly made instance starts inactive, so
    /// nothing shows until a Show method activates it.
    /// </summary>
    public static ShadeUIManager Instance { get
        {
            if (_instance==null)
            {
                _instance = FindObjectOfType<ShadeUIManager>();
                if (_instance==null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<ShadeUIManager>("Prefab/Canvas","ShadeCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        } }

    /// <summary>
    /// Coroutine that loads the prefab through AsynResourceLoader and yields one frame at a time
    /// until the load callback clears the wait flag. It does nothing if an instance already exists.
    /// </summary>
    public static IEnumerator AsyPreLoad()
    {
        if (_instance == null)
        {
            bool wait = true;
            string path = "Prefab/Canvas/ShadeCanvas";
            AsynResourceLoader.Instance.Load<ShadeUIManager>(path, obj =>
            {
                // Checked again inside the callback because the Instance getter may have created
                // an instance while the load was running; a second copy is not made.
                if (_instance == null)
                {
                    _instance = Instantiate(obj);
                    _instance.gameObject.SetActive(false);
                }
                wait = false;
            });
            while (wait)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Initialize needs a Canvas component on the same object.
    /// </summary>
    private void Awake()
    {
        Initialize();
    }

    #region 属性
    private GameObject _hint2Image;
    /// <summary>
    /// Second hint panel, found on first access. EwButtonClick slides it in and OkEwButton slides
    /// it out.
    /// </summary>
    public GameObject Hint2Image
    {
        get
        {
            if (_hint2Image == null)
            {
                _hint2Image = transform.Find("Hint2Image").gameObject;
            }
            return _hint2Image;
        }
    }

    private GameObject _okBtt;
    public GameObject OkBtt
    {
        get
        {
            if (_okBtt == null)
            {
                _okBtt = transform.Find("OkButton").gameObject;
            }
            return _okBtt;
        }
    }
    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    protected void Initialize()
    {
        // Camera.main is read once, at Awake, so the canvas keeps whatever main camera existed at
        // that moment.
        this.GetComponent<Canvas>().worldCamera = Camera.main;
    }

    #region 获取各类拦截答案
    /// <summary>
    /// 获取Ng
    /// </summary>
    private string GetNgAnswer()
    {
        // Returns empty unless the level is in the NG guide state, and otherwise the string form
        // of solvedWords.
        string answer = string.Empty;
        if (!CreateGameLevel.Instance.IsNG())
        {
            return answer;
        }
        return CreateGameLevel.Instance.solvedWords.ToString();
    }

    /// <summary>
    /// 获取星星提示拦截
    /// </summary>
    private string GetStarAnswer()
    {
        // Star word from the level data, or empty when the star guide is not active.
        string answer = string.Empty;
        if (!CreateGameLevel.Instance.IsStar())
        {
            return answer;
        }
        return CreateGameLevel.Instance.dataInfo.starWord;
    }

    /// <summary>
    /// 获取蝴蝶提示正确
    /// </summary>
    private string GetButterflyAnswer()
    {
        // The butterfly target word is the level answer at NoviceGuidance's butterflyWordIndex.
        string answer = string.Empty;
        if (!CreateGameLevel.Instance.IsButterflyGuide())
        {
            return answer;
        }
        return CreateGameLevel.Instance.answers[NoviceGuidance.Instance.butterflyWordIndex];
    }

    /// <summary>
    /// 确认性答案
    /// </summary>
    /// <returns></returns>
    private string GetEwAnswer()
    {
        // Splits the level's letter set into one-letter strings and the level's '|'-separated
        // valid words into an upper-case list, then runs the pair search. For example, Word "TEA"
        // becomes ["A","E","T"].
        string answer = string.Empty;
        List<string> collection = new List<string>();
        foreach (char c in CreateGameLevel.Instance.dataInfo.Word)
        {
            collection.Add(c.ToString());
        }
        // Sorting makes the search try letters in alphabetical order, so the same letter set
        // always yields the same extra word.
        collection.Sort();

        List<string> Valiwords = new List<string>();
        foreach (var t in CreateGameLevel.Instance.dataInfo.ValidWords.Split('|'))
        {
            Valiwords.Add(t.ToUpper());
        }


        answer = GetEwAnswer(collection, Valiwords);
        return answer;
    }

    /// <summary>
    /// 递归算法切的2个词
    /// </summary>
    /// <param name="collection"></param>
    /// <param name="Valiwords"></param>
    /// <returns></returns>
    private string GetEwAnswer(List<string> collection, List<string> Valiwords)
    {
        // Tries every ordered pair of distinct letter positions as a two-letter head. When a head
        // is a WordBanks key, the recursive overload tries to extend it to a full word, and the
        // first success is returned. If every pair fails, the result is empty. For example, with
        // ["A","E","T"], pair (0,2) gives "AT", and adding index 1 gives "ATE".
        string answer = string.Empty;
        for (int i=0;i<collection.Count;i++)
        {
            answer = collection[i];
            List<int> record = new List<int>();
            record.Add(i);
            for (int j=0;j<collection.Count;j++)
            {
                if (i==j)
                {
                    continue;
                }
                else
                {
                    // The head is rebuilt from letter i on every inner step because the next line
                    // appends to it.
                    answer = collection[i];
                }

                answer += collection[j];

                if (GameData.Instance.WordBanks.ContainsKey(answer.ToUpper()))
                {
                    record.Add(j);
                    // answer is passed both as the bank key and as the ref value, so on success it
                    // comes back holding the full word.
                    if (GetEwAnswer(collection,Valiwords,record,answer, ref answer))
                    {
                        return answer;
                    }
                    else
                    {
                        // Backtracking: drop the failed second index so record again holds only
                        // the first letter.
                        record.Clear();
                        record.Add(i);
                    }
                    
                }
            }

        }
        answer = string.Empty;
        return answer;
         
    }

    /// <summary>
    /// 递归算法切的3个词
    /// </summary>
    /// <param name="collection"></param>
    /// <param name="Valiwords"></param>
    /// <param name="record"></param>
    /// <param name="head"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    private bool GetEwAnswer(List<string> collection, List<string> Valiwords, List<int> record,string head, ref string value)
    {
        bool found = false;
        // Every letter already used: value's character count equals the letter count because each
        // entry is one character, so there is nothing left to add.
        if (value.Length==collection.Count)
        {
            return found;
        }

        // Working copy; restoring it from value after each failed branch keeps sibling branches
        // independent.
        var candidate = value;

        for (int i=0;i<collection.Count;i++)
        {
            if (record.Contains(i))
            {
                continue;
            }

            candidate+= collection[i];

            if (GameData.Instance.WordBanks[head].ValidWords.Contains(candidate.ToLower())&&!Valiwords.Contains(candidate.ToUpper()))
            {
                value = candidate;
                found = true;
                return found;
            }
            // The index is marked used before recursing so deeper levels skip it, and it is
            // removed again when that branch fails.
            record.Add(i);
            if (GetEwAnswer(collection,Valiwords,record,head,ref candidate))
            {
                value = candidate;
                found = true;
                return found;
            }
            else
            {
                record.Remove(i);
                candidate = value;
            }
        }

        return found;
    }
    #endregion

    #region Ng提示

    /// <summary>
    /// Ng提示
    /// </summary>
    public void EwButtonClick()
    {
        // Hides the other hint texts, brings in the second panel by sliding it from y 788 to 251,
        // and blocks input until the extra-word button's exit animation ends. Only then does the
        // OK button appear, so the player cannot tap through the animation.
        HintImage.transform.Find("LegText").gameObject.SetActive(false);
        HintImage.transform.Find("GelText").gameObject.SetActive(false);
        HintImage.transform.Find("BfText").gameObject.SetActive(false);
        HintImage.transform.Find("StarText").gameObject.SetActive(false);
        Hint2Image.SetActive(true);
        Hint2Image.GetComponent<RectTransform>().anchoredPosition = new Vector2(30, 788);
        Hint2Image.GetComponent<RectTransform>().DOAnchorPosY(251, shadeDuration).SetEase(ShowHintCurve);

        UIEventSystem.EnableInput = false;
        ExtraWordButton.GetComponent<Aux_BtnAni>().ui_out(() => {
            UIEventSystem.EnableInput = true;
            OkBtt.SetActive(true);
        });
    }

    /// <summary>
    /// OK
    /// </summary>
    public void OkEwButton()
    {
        // Closes the extra-word guide. It re-enables the level buttons, fades the full-screen dim,
        // slides both hint panels to y 809 and returns the bottle to render order 2, undoing the 4
        // set in ShowExtraWord.
        CreateGameLevel.Instance.SetButtonEnable(true);
        if (BigImage == null)
        {
            BigImage = transform.Find("BigImage").gameObject;
        }
        if (HintImage == null)
        {
            HintImage = transform.Find("HintImage").gameObject;
        }
        BigImage.GetComponent<Image>().DOFade(0, shadeDuration).OnComplete(() =>
        {
            BigImage.SetActive(false);
        }
        );
        HintImage.GetComponent<RectTransform>().DOAnchorPosY(809, shadeDuration).SetEase(HideHintCurve);
        Hint2Image.GetComponent<RectTransform>().DOAnchorPosY(809, shadeDuration).SetEase(HideHintCurve);
        PlayUIManager.Instance.bottle.ChangeRendererOrderTo(2);
        OkBtt.GetComponent<Aux_BtnAni>().ui_out(null);//动画
        // Input stays off until the strip background finishes fading. After that the overlay is
        // deactivated and the strip destroyed.
        UIEventSystem.EnableInput = false;
        SelectedWordsRawImageBg.GetComponent<Image>().DOFade(0, shadeDuration).OnComplete(() =>
        {
            UIEventSystem.EnableInput = true;
            gameObject.SetActive(false);
            Destroy(SelectedWordsRawImageBg);
        });
        // Each callback destroys its own letter copy, because a foreach variable is a fresh
        // variable on every iteration in current C#.
        foreach (var item in selWordsTemp)
        {
            item.GetComponent<Image>().DOFade(0, shadeDuration).OnComplete(() =>
            {
                Destroy(item);
            });
        }

        // Stores the finished extra-word guide both across sessions and in the running
        // NoviceGuidance state.
        PlayerPrefs.SetInt("isExtraWord", 1);
        NoviceGuidance.Instance.isExtraWord = true;
    }


    /// <summary>
    /// 测试=>Ng指引
    /// </summary>
    void Update()
    {
        // Test hook: while the Test singleton reports IsTest, pressing A replays the NG guide and
        // restarts the finger motion.
        if (MonoSingleton<Test>.Instance.IsTest && Input.GetKeyDown(KeyCode.A))
        {
            Debug.Log("测试...");
            ShowNg();
            DrawDotLine.Instance.FingerMove();
            return;
        }
    }

    /// <summary>
    /// Ng指引
    /// </summary>
    public void ShowNg()
    {
        // Picks the first unsolved word, whose key indexes cell_maxtrix. It builds the swipe path
        // from the letter tiles, shows copies of that word's squares over a half-dim layer, draws
        // the dotted line with the finger, and slides in the hint text naming the word.
        if (CreateGameLevel.Instance.IsNG())
        {
            var list = CreateGameLevel.Instance.unsolvedWords();
            // Default used when nothing is unsolved: key 0 and an empty word. The path then has no
            // points, and word 0's cells are copied.
            KeyValuePair<int, string> keyValue = new KeyValuePair<int, string>(0, string.Empty);
            if (list.Count > 0)
            {
                foreach (var item in list)
                {
                    keyValue = item;
                    break;
                }
            }
            answer = keyValue.Value;
            // Words solved before a new start count as guide steps done, so the last word ends the guide.
            isHideFlag = System.Math.Max(isHideFlag, CreateGameLevel.Instance.solvedWords.Count);

            // An empty target on a fresh guide bumps the counter so the follow-up text is used and
            // one hide fewer is needed to end the guide.
            if (string.IsNullOrEmpty(keyValue.Value) &&isHideFlag==0)
            {
                isHideFlag++;
            }
            // Lifts the selected-word display above the dim layers while the guide is shown.
            SetSwr(4);
            List<Vector3> vector3Group = new List<Vector3>();
            // For each letter of the word, adds every tile whose image name matches, in word
            // order. With one T, E and A tile, "TEA" gives three points. A letter used twice in
            // the word adds its tile twice.
            for (int i = 0; i < keyValue.Value.Length; i++)
            {
                foreach (var item in CreateGameLevel.Instance.words)
                {
                    if (keyValue.Value[i].ToString().ToUpper() == item.GetComponent<Picture>().ImageName.ToUpper())
                    {
                        vector3Group.Add(item.transform.position);
                    }
                }
            }
            List<CreateGameLevel.CellInfo> cellInfo = CreateGameLevel.Instance.cell_maxtrix[keyValue.Key];
            Image _image = null;
            this.gameObject.SetActive(true);
            CreateGameLevel.Instance.SetButtonEnable(false);

            // Removes Square copies left from an earlier run so repeated calls don't stack them.
            foreach (var item in this.GetComponentsInChildren<Square>())
            {
                Destroy(item.gameObject);
            }
            shadeSquare.Clear();

            foreach (CreateGameLevel.CellInfo item in cellInfo)
            {
                // The copy is themed "Empty", has its word cleared, starts transparent and fades
                // in at the original cell's world position. The result is the word's empty cells
                // shown above the dim layer.
                GameObject go = GameObject.Instantiate(item.square.gameObject);
                go.transform.SetParent(this.transform);
                go.transform.localScale = Vector3.one;

                _image = go.GetComponent<Image>();
                go.GetComponent<Square>().word = string.Empty;
                go.GetComponent<Square>().SquareBgColor = "Empty";
                go.GetComponent<Square>().ExcuteThemes();
                go.GetComponent<Image>().color = new Color(_image.color.r, _image.color.g, _image.color.b, 0);
                go.GetComponent<RectTransform>().sizeDelta = new Vector2(CreateGameLevel.Instance.squareSize, CreateGameLevel.Instance.squareSize);
                go.transform.position = item.square.transform.position;
                go.GetComponent<Image>().DOFade(1, shadeDuration);

                shadeSquare.Add(go);
            }

            if (TopImage == null)
            {
                TopImage = transform.Find("TopImage").gameObject;
            }

            if (CircularImage == null)
            {
                CircularImage = transform.Find("CircularImage").gameObject;
            }

            if (BigImage == null)
            {
                BigImage = transform.Find("BigImage").gameObject;
            }

            // Alpha is reset to 0 so each run fades up to 0.5 from transparent, not from a
            // previous run's value.
            _image = TopImage.GetComponent<Image>();
            _image.color = new Color(_image.color.r, _image.color.g, _image.color.b, 0);

            _image = CircularImage.GetComponent<Image>();
            _image.color = new Color(_image.color.r, _image.color.g, _image.color.b, 0);


            BigImage.SetActive(false);
            CircularImage.SetActive(true);
            TopImage.SetActive(true);

            TopImage.GetComponent<Image>().DOFade(0.5f, shadeDuration);
            CircularImage.GetComponent<Image>().DOFade(0.5f, shadeDuration);
            // The dotted line fades from clear to opaque white while it is rebuilt through the new
            // points.
            DrawDotLine.Instance.GetComponent<LineRenderer>().DOColor(new Color2(new Color(1, 1, 1, 0), new Color(1, 1, 1, 0)),
                     new Color2(new Color(1, 1, 1, 1), new Color(1, 1, 1, 1)), shadeDuration);
            DrawDotLine.Instance.ClearLine();
            DrawDotLine.Instance.InitM_Points(vector3Group);
            DrawDotLine.Instance.DrawLine();

            // The finger animation is created once, handed to DrawDotLine and reused by the
            // extra-word and star flows.
            if (fingerAni == null)
            {
                fingerAni = Instantiate((GameObject)ResourceManager.LoadObject("Prefab", "FingerAnimation"));
                fingerAni.transform.SetParent(this.transform);
                fingerAni.transform.localScale = Vector3.one;
                DrawDotLine.Instance.FingerAni = fingerAni;
            }
            DrawDotLine.Instance.FingerMove();

            if (HintImage == null)
            {
                HintImage = transform.Find("HintImage").gameObject;
            }

            HintImage.transform.Find("LegText").GetComponent<Text>().text = "Swipe'" + answer + "' <color=#d46a0c>to fill the menu!</color>";
            HintImage.transform.Find("GelText").GetComponent<Text>().text = "Nice! <color=#000000>Swipe '" + answer + "'</color>\r\nto complete the menu!";

            // First-time text while no hide has happened yet, and the follow-up text after that.
            if (isHideFlag == 0)
            {
                HintImage.transform.Find("LegText").gameObject.SetActive(true);
                HintImage.transform.Find("GelText").gameObject.SetActive(false);
                HintImage.transform.Find("EwText").gameObject.SetActive(false);
                HintImage.transform.Find("BfText").gameObject.SetActive(false);
                HintImage.transform.Find("StarText").gameObject.SetActive(false);
            }
            else
            {
                HintImage.transform.Find("LegText").gameObject.SetActive(false);
                HintImage.transform.Find("GelText").gameObject.SetActive(true);
                HintImage.transform.Find("EwText").gameObject.SetActive(false);
                HintImage.transform.Find("BfText").gameObject.SetActive(false);
                HintImage.transform.Find("StarText").gameObject.SetActive(false);
            }

            HintImage.gameObject.SetActive(true);
            // Moved last among its siblings so the panel draws above the square copies created in
            // this call.
            HintImage.transform.SetAsLastSibling();
            HintImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-30, 809);
            HintImage.GetComponent<RectTransform>().DOAnchorPosY(66, shadeDuration).SetEase(ShowHintCurve);
        }
    }

    /// <summary>
    /// 遮罩之上
    /// </summary>
    /// <param name="value"></param>
    private void SetSwr(int value)
    {
        // Adds a Canvas with overrideSorting to the crossword area's selected-word display,
        // lifting it to the given sorting order above the overlay layers. DestoryComponent removes
        // it again.
        GameObject go = PlayUIManager.Instance.CrosswordAreaImage.transform.Find("SelectedWordsRawImageBg").gameObject;
        go.AddComponent(typeof(Canvas));
        go.GetComponent<Canvas>().overrideSorting = true;
        go.GetComponent<Canvas>().sortingOrder = value;
    }

    /// <summary>
    /// 还原
    /// </summary>
    private void DestoryComponent()
    {
        // Removes the Canvas that SetSwr added, so the display goes back to its parent canvas's
        // sorting. Each Hide method calls this first.
        GameObject go = PlayUIManager.Instance.CrosswordAreaImage.transform.Find("SelectedWordsRawImageBg").gameObject;
        Destroy(go.GetComponent<Canvas>());
    }

    /// <summary>
    /// 隐藏Ew
    /// </summary>
    public Tween HideExtraWord()
    {
        // Starts the first exit step of the extra-word guide and returns the TopImage fade tween,
        // or null when not in the extra-word state. The finger's one-shot "tc" animation is
        // subscribed to CreateGameLevel_Complete4, so the second stage begins only when that
        // animation finishes.
        Tween tween = null;
        if (CreateGameLevel.Instance.IsExtraWord())
        {
            DestoryComponent();
            tween=TopImage.GetComponent<Image>().DOFade(0, shadeDuration);
            CircularImage.GetComponent<Image>().DOFade(0, shadeDuration);
            fingerAni.transform.DOKill();
            fingerAni.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "tc", false).Complete += CreateGameLevel_Complete4;
            // The line fades from opaque to clear, and its points are cleared only once the fade
            // completes.
            DrawDotLine.Instance.GetComponent<LineRenderer>().DOColor(new Color2(new Color(1, 1, 1, 1), new Color(1, 1, 1, 1)),
                new Color2(new Color(1, 1, 1, 0), new Color(1, 1, 1, 0)), shadeDuration).OnComplete(() =>
             {
                 DrawDotLine.Instance.ClearLine();
             });
        }
        return tween;
    }

    /// <summary>
    /// 显示Ew
    /// </summary>
    public void ShowExtraWord()
    {
        // Computes the extra word on every call, before the state check. It shows the same
        // half-dim, dotted line and finger as ShowNg, but over that word's letters and without
        // square copies or hint text.
        ExtraWordAnswer = GetEwAnswer();
        if (CreateGameLevel.Instance.IsExtraWord())
        {
            SetSwr(4);

            List<Vector3> vector3Group = new List<Vector3>();
            int v3Count = 0;
            // Each pass over the tiles takes, in tile order, the next tile that matches the next
            // needed letter, and the outer loop repeats passes until every letter has a point. For
            // "ATE" with tiles ordered E, A, T, the first pass takes A and T, and the second pass
            // takes E. A letter that appears twice reuses the same tile on a later pass.
            while (true)
            {
                foreach (var item in CreateGameLevel.Instance.words)
                {
                    if (ExtraWordAnswer[v3Count].ToString().ToUpper() == item.GetComponent<Picture>().ImageName.ToUpper())
                    {
                        v3Count++;
                        vector3Group.Add(item.transform.position);
                        if (v3Count == ExtraWordAnswer.Length)
                        {
                            break;
                        }
                    }
                }
                if (v3Count == ExtraWordAnswer.Length)
                {
                    break;
                }
            }

            Image _image = null;
            CreateGameLevel.Instance.SetButtonEnable(false);
            if (TopImage == null)
            {
                TopImage = transform.Find("TopImage").gameObject;
            }

            if (CircularImage == null)
            {
                CircularImage = transform.Find("CircularImage").gameObject;
            }

            if (BigImage == null)
            {
                BigImage = transform.Find("BigImage").gameObject;
            }

            _image = TopImage.GetComponent<Image>();
            _image.color = new Color(_image.color.r, _image.color.g, _image.color.b, 0);

            _image = CircularImage.GetComponent<Image>();
            _image.color = new Color(_image.color.r, _image.color.g, _image.color.b, 0);

            this.gameObject.SetActive(true);
            CircularImage.SetActive(true);
            TopImage.SetActive(true);
            BigImage.SetActive(false);

            TopImage.GetComponent<Image>().DOFade(0.5f, shadeDuration);
            CircularImage.GetComponent<Image>().DOFade(0.5f, shadeDuration);
            // Bottle raised to order 4, above the dim layers; OkEwButton sets it back to 2.
            PlayUIManager.Instance.bottle.ChangeRendererOrderTo(4);
            DrawDotLine.Instance.GetComponent<LineRenderer>().DOColor(new Color2(new Color(1, 1, 1, 0), new Color(1, 1, 1, 0)),
                new Color2(new Color(1, 1, 1, 1), new Color(1, 1, 1, 1)), shadeDuration);
            DrawDotLine.Instance.ClearLine();
            DrawDotLine.Instance.InitM_Points(vector3Group);
            DrawDotLine.Instance.DrawLine();

            if (fingerAni == null)
            {
                fingerAni = Instantiate((GameObject)ResourceManager.LoadObject("Prefab", "FingerAnimation"));
                fingerAni.transform.SetParent(this.transform);
                fingerAni.transform.localScale = Vector3.one;
                DrawDotLine.Instance.FingerAni = fingerAni;
            }
            DrawDotLine.Instance.FingerMove();

        }
    }

    /// <summary>
    /// Spine completion handler for the finger's exit animation; it starts the second stage of the
    /// extra-word guide.
    /// </summary>
    private void CreateGameLevel_Complete4(TrackEntry trackEntry)
    {
        ShowExtraWordSecond();
    }

    /// <summary>
    /// Second stage of the extra-word guide: a full-screen half dim, the EwText hint, the
    /// extra-word button, and a strip of letter copies spelling the extra word over the crossword's
    /// selected-word display.
    /// </summary>
    private void ShowExtraWordSecond()
    {
        if (CreateGameLevel.Instance.IsExtraWord())
        {

            if (BigImage == null)
            {
                   BigImage = transform.Find("BigImage").gameObject;
            }

            if (HintImage == null)
            {
                   HintImage = transform.Find("HintImage").gameObject;
            }

            if (EwText == null)
            {
                 EwText = HintImage.transform.Find("EwText").gameObject;
            }

            if (ExtraWordButton == null)
            {
                 ExtraWordButton = transform.Find("ExtraWordButton").gameObject;
            }

            // TopImage is cleared at once because BigImage takes over as the dim layer in this
            // stage.
            Image _image = TopImage.GetComponent<Image>();
            _image.color = new Color(_image.color.r, _image.color.g, _image.color.b, 0);
            BigImage.SetActive(true);
            BigImage.GetComponent<Image>().DOFade(0.5f, shadeDuration);
            this.gameObject.SetActive(true);
            HintImage.SetActive(true);
            EwText.SetActive(true);
            HintImage.transform.Find("LegText").gameObject.SetActive(false);
            HintImage.transform.Find("GelText").gameObject.SetActive(false);
            HintImage.transform.Find("BfText").gameObject.SetActive(false);
            HintImage.transform.Find("StarText").gameObject.SetActive(false);
            ExtraWordButton.SetActive(true);
            HintImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-30, 809);
            HintImage.GetComponent<RectTransform>().DOAnchorPosY(472, shadeDuration).SetEase(ShowHintCurve);

            // A new strip is created on each call; OkEwButton destroys it along with the letter
            // copies.
            SelectedWordsRawImageBg = Instantiate((GameObject)ResourceManager.LoadObject("Prefab", "SelectedWordsRawImageBg"));
            SelectedWordsRawImage = SelectedWordsRawImageBg.transform.Find("SelectedWordsRawImage").gameObject;
            SelectedWordsRawImageBg.transform.SetParent(this.transform);
            SelectedWordsRawImageBg.transform.localScale = Vector3.one;

            GameObject go = PlayUIManager.Instance.CrosswordAreaImage.transform.Find("SelectedWordsRawImageBg").gameObject;
            SelectedWordsRawImageBg.transform.position = go.transform.position;

            //选词区域
            float selWidth = 0;
            float selSpace = 5;
            float SelWidthBg = 100;
            float SelWidth = 0;
            float SelSquareY = 107;//正方形的高度
            float selMax = 70;

            for (int i = 0; i < ExtraWordAnswer.Length; i++)
            {
                GameObject item = null;
                foreach (var go2 in CreateGameLevel.Instance.words)
                {
                    // Copies the first letter tile that matches this letter of the word.
                    if (ExtraWordAnswer[i].ToString().ToUpper() == go2.GetComponent<Picture>().ImageName)
                    {
                        item = GameObject.Instantiate(go2);
                        break;
                    }
                }

                item.transform.SetParent(SelectedWordsRawImage.transform);
                item.GetComponent<Picture>().ImageName = ExtraWordAnswer[i].ToString().ToUpper();
                // The copy starts in an orange tint at alpha 0 with its Picture component
                // disabled, then fades to full alpha.
                item.GetComponent<Image>().color = new Color32(255, 182, 95, 0);
                item.GetComponent<Picture>().alpha = 0;
                item.transform.localEulerAngles = Vector3.zero;
                item.GetComponent<Picture>().enabled = false;
                item.GetComponent<RectTransform>().localScale = Vector3.one;

                float scale = selMax / item.transform.GetComponent<RectTransform>().sizeDelta.y;
                float x = item.GetComponent<RectTransform>().sizeDelta.x;
                float y = item.GetComponent<RectTransform>().sizeDelta.y;
                item.GetComponent<RectTransform>().sizeDelta = new Vector3(x * scale, y * scale);

                selWidth += item.GetComponent<RectTransform>().sizeDelta.x;
                selWidth += selSpace;
                item.GetComponent<Image>().DOFade(1f, shadeDuration);

                selWordsTemp.Add(item);
            }

            SelWidthBg += selWidth;
            SelWidth += selWidth;
            SelectedWordsRawImage.GetComponent<RectTransform>().sizeDelta = new Vector3(SelWidth, SelSquareY);
            SelectedWordsRawImageBg.GetComponent<RectTransform>().sizeDelta = new Vector3(SelWidthBg, SelSquareY);
        }
    }

    /// <summary>
    /// 隐藏Ng
    /// </summary>
    public Tween HideNg()
    {
        // Hides the NG guide only while the level is in NG state and fewer than two hides have
        // happened. It fades the square copies, dim layers, line and finger, then increments the
        // counter and returns the CircularImage fade, or null. For example, from 0 the first hide
        // gives 1 and the guide waits for the next word, and the second gives 2 and ends it.
        Tween tween = null;
        if (CreateGameLevel.Instance.IsNG()&&isHideFlag<2)
        {
            DestoryComponent();
            foreach (var item in shadeSquare)
            {
                // Copies may already be destroyed by a later ShowNg; Unity's == treats destroyed
                // objects as null. The check inside the callback also covers destruction during
                // the fade.
                if (item != null)
                {
                    item.GetComponent<Image>().DOFade(0, shadeDuration).OnComplete(() =>
                    {
                        if (item != null)
                        {
                            Destroy(item.gameObject);
                        }
                    });
                }
            }

            TopImage.GetComponent<Image>().DOFade(0, shadeDuration);
            tween = CircularImage.GetComponent<Image>().DOFade(0, shadeDuration);

            fingerAni.transform.DOKill();
            fingerAni.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "tc", false);
            DrawDotLine.Instance.GetComponent<LineRenderer>().DOColor(new Color2(new Color(1, 1, 1, 1), new Color(1, 1, 1, 1)),
             new Color2(new Color(1, 1, 1, 0), new Color(1, 1, 1, 0)), shadeDuration);

            isHideFlag++;
            if (HintImage == null)
            {
                HintImage = transform.Find("HintImage").gameObject;
            }

            if (isHideFlag == 0)
            {
                HintImage.transform.Find("LegText").gameObject.SetActive(true);
                HintImage.transform.Find("GelText").gameObject.SetActive(false);
                HintImage.transform.Find("EwText").gameObject.SetActive(false);
            }

            HintImage.GetComponent<RectTransform>().DOAnchorPosY(809, shadeDuration).SetEase(HideHintCurve).OnComplete(() =>
            {
                // Runs when the slide ends, using the counter's value at that moment. Only the
                // finishing hide turns off the layers, re-enables the buttons and stores the NG
                // guide as done.
                if (isHideFlag == 2)
                {
                    TopImage.SetActive(false);
                    CircularImage.SetActive(false);
                    DrawDotLine.Instance.ClearLine();
                    HintImage.gameObject.SetActive(false);
                    CreateGameLevel.Instance.SetButtonEnable(true);
                    NoviceGuidance.Instance.isNG = true;
                    PlayerPrefs.SetInt("isNG", 1);
                }

            });
        }
        return tween;
    }

    /// <summary>
    /// 隐藏看到提示的动画
    /// </summary>
    public void HideTopAndCircular()
    {
        // Turns off both half-dim layers at once, without a fade.
        TopImage.SetActive(false);
        CircularImage.SetActive(false);
    }

    /// <summary>
    /// 隐藏遮罩
    /// </summary>
    public void HideShade()
    {
        gameObject.SetActive(false);
    }
    #endregion

    #region 蝴蝶提示
    /// <summary>
    /// 蝴蝶提示
    /// </summary>
    public void ShowButterfly()
    {
        // Shows the butterfly guide. It dims the screen with BigImage, shows BfText naming the
        // butterfly word and the OK button, and copies that word's squares above the dim. It then
        // flies a new butterfly animation from a fixed world position to the target letter's cell.
        // Each call creates another butterfly object.
        if (CreateGameLevel.Instance.IsButterflyGuide())
        {
            butterflyAnswer = GetButterflyAnswer();
            if (BigImage == null)
            {
                 BigImage = transform.Find("BigImage").gameObject;
            }

            if (HintImage == null)
            {
                 HintImage = transform.Find("HintImage").gameObject;
            }

            if (OkBfButton == null)
            {
                 OkBfButton = transform.Find("OkBfButton").gameObject;
            }

            HintImage.transform.Find("BfText").GetComponent<Text>().text = "<color=#000000>Catch butterfly</color> before it flies away.More butterflies you catch,more coins you get!"
                + "\r\nTry '" + butterflyAnswer + "' now!";
            this.gameObject.SetActive(true);
            BigImage.SetActive(true);
            HintImage.SetActive(true);
            OkBfButton.SetActive(true);

            HintImage.transform.Find("StarText").gameObject.SetActive(false);
            HintImage.transform.Find("EwText").gameObject.SetActive(false);
            HintImage.transform.Find("LegText").gameObject.SetActive(false);
            HintImage.transform.Find("GelText").gameObject.SetActive(false);
            HintImage.transform.Find("BfText").gameObject.SetActive(true);

            Image _image = BigImage.GetComponent<Image>();
            _image.color = new Color(_image.color.r, _image.color.g, _image.color.b, 0);
            BigImage.GetComponent<Image>().DOFade(0.5f, shadeDuration);
            HintImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 809);
            HintImage.GetComponent<RectTransform>().DOAnchorPosY(-80, shadeDuration);

            // mapIndexs and shadeSquare are emptied before the butterfly word's squares are copied
            // in.
            mapIndexs.Clear();
            List<CreateGameLevel.CellInfo> cell_maxtrix = new List<CreateGameLevel.CellInfo>();
            shadeSquare.Clear();
            cell_maxtrix.AddRange(CreateGameLevel.Instance.cell_maxtrix[NoviceGuidance.Instance.butterflyWordIndex]);
            foreach (CreateGameLevel.CellInfo item in cell_maxtrix)
            {
                GameObject go = GameObject.Instantiate(item.square.gameObject);
                go.transform.SetParent(this.transform);
                go.transform.localScale = Vector3.one;
                _image = go.GetComponent<Image>();
                go.GetComponent<Square>().word = string.Empty;
                go.GetComponent<Square>().SquareBgColor = "Empty";
                go.GetComponent<Square>().ExcuteThemes();
                go.GetComponent<Image>().color = new Color(_image.color.r, _image.color.g, _image.color.b, 0);
                go.GetComponent<RectTransform>().sizeDelta = new Vector2(CreateGameLevel.Instance.squareSize, CreateGameLevel.Instance.squareSize);
                go.transform.position = item.square.gameObject.transform.position;
                go.GetComponent<Image>().DOFade(1, shadeDuration);
                shadeSquare.Add(go);
            }


            // Sorting order 5 keeps the butterfly renderer above the canvas layers that SetSwr
            // raises to 4.
            butterflyAni = Instantiate((GameObject)ResourceManager.LoadObject("Prefab", "ButterflyAnimation"));
            butterflyAni.transform.SetParent(this.transform);
            butterflyAni.GetComponent<Renderer>().sortingOrder = 5;
            float butterflyScale = CreateGameLevel.Instance.GetButterflyScale();
            butterflyAni.transform.localScale = new Vector3(butterflyScale, butterflyScale, butterflyScale);
            butterflyAni.transform.position = new Vector3(-619, 141);
            butterflyAni.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "fei", true);
            CreateGameLevel.CellInfo info = CreateGameLevel.Instance.cell_maxtrix[NoviceGuidance.Instance.butterflyWordIndex][NoviceGuidance.Instance.butterflyLetterIndex];
            // The target is the square's position offset by half a cell, as given by
            // PlaygroundUtil.
            Vector3 pos = info.square.transform.position + PlaygroundUtil.CellHalfSizeInWorld(info);
            // Flight takes 4 * shadeDuration = 2 s, looping "fei" the whole way. The "xh" loop is
            // queued on arrival.
            butterflyAni.transform.DOMove(pos, shadeDuration * 4).OnComplete(()=>
                {
                butterflyAni.GetComponent<SkeletonAnimation>().AnimationState.AddAnimation(0, "xh", true,0);
                }
            );
        }
    }

    /// <summary>
    /// 蝴蝶提示OK点击
    /// </summary>
    public void OkBfButtonClick()
    {
        // Dismisses the butterfly hint. The overlay is deactivated only after the hint panel's
        // slide ends, and input is blocked until the OK button's exit animation finishes.
        if (BigImage == null)
        {
            BigImage = transform.Find("BigImage").gameObject;
        }

        if (HintImage == null)
        {
            HintImage = transform.Find("HintImage").gameObject;
        }

        if (OkBfButton == null)
        {
            OkBfButton = transform.Find("OkBfButton").gameObject;
        }

        BigImage.GetComponent<Image>().DOFade(0, shadeDuration);
        HintImage.GetComponent<RectTransform>().DOAnchorPosY(809, shadeDuration).OnComplete(() =>
         {
             gameObject.SetActive(false);
         }
        );
        UIEventSystem.EnableInput = false;
        OkBfButton.GetComponent<Aux_BtnAni>().ui_out(() =>
        {
            UIEventSystem.EnableInput = true;
        });//动画
        // Each square copy is destroyed after its own fade, and the callback captures its own loop
        // variable.
        foreach (var item in shadeSquare)
        {
            item.GetComponent<Image>().DOFade(0, shadeDuration).OnComplete(() =>
            {
                Destroy(item);
            });
        }

        // Re-parenting to PlayUIManager keeps the butterfly visible, because deactivating the
        // overlay would also deactivate its children.
        if (butterflyAni != null)
        {
            butterflyAni.transform.SetParent(PlayUIManager.Instance.transform);
        }
        OKBf = "OK";
    }

    /// <summary>
    /// Spine completion handler with the same signature as CreateGameLevel_Complete4; it
    /// deactivates the overlay.
    /// </summary>
    private void ShadeUIManager_Complete(TrackEntry trackEntry)
    {
        this.gameObject.SetActive(false);
    }

    #endregion

    #region 五角星提示

    /// <summary>
    /// 五角星提示
    /// </summary>
    public void ShowStar()
    {
        // Shows the star guide. It half-dims with TopImage and CircularImage, shows StarText
        // naming the star word, and runs the dotted line and finger through the word's letter
        // tiles. Copies of the star word's squares, themed as stars, appear one by one in random
        // order through RandomDisplay.
        if (CreateGameLevel.Instance.IsStar())
        {
            StarAnswer = GetStarAnswer();
            SetSwr(4);
            Image _image = null;
            CreateGameLevel.Instance.SetButtonEnable(false);
            if (TopImage == null)
            {
                 TopImage = transform.Find("TopImage").gameObject;
            }

            if (CircularImage == null)
            {
                 CircularImage = transform.Find("CircularImage").gameObject;
            }

            if (BigImage == null)
            {
                 BigImage = transform.Find("BigImage").gameObject;
            }

            if (HintImage == null)
            {
                 HintImage = transform.Find("HintImage").gameObject;
            }

            HintImage.transform.Find("StarText").GetComponent<Text>().text = "<color=#000000>Stars make a pair.\r\nSwipe '" + StarAnswer + "'</color> to check out.";
            HintImage.transform.Find("LegText").gameObject.SetActive(false);
            HintImage.transform.Find("GelText").gameObject.SetActive(false);
            HintImage.transform.Find("BfText").gameObject.SetActive(false);
            HintImage.transform.Find("EwText").gameObject.SetActive(false);
            HintImage.transform.Find("StarText").gameObject.SetActive(true);
            HintImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 809);
            HintImage.GetComponent<RectTransform>().DOAnchorPosY(360, shadeDuration);

            _image = TopImage.GetComponent<Image>();
            _image.color = new Color(_image.color.r, _image.color.g, _image.color.b, 0);

            _image = CircularImage.GetComponent<Image>();
            _image.color = new Color(_image.color.r, _image.color.g, _image.color.b, 0);

            HintImage.SetActive(true);
            this.gameObject.SetActive(true);
            BigImage.SetActive(false);
            CircularImage.SetActive(true);
            TopImage.SetActive(true);

            TopImage.GetComponent<Image>().DOFade(0.5f, shadeDuration);
            CircularImage.GetComponent<Image>().DOFade(0.5f, shadeDuration);

            List<Vector3> vector3Group = new List<Vector3>();
            int v3Count = 0;
            // Same repeated-pass tile matching as ShowExtraWord, but it stops after three points,
            // so the path covers the first three letters.
            while (true)
            {
                foreach (var item in CreateGameLevel.Instance.words)
                {
                    if (StarAnswer[v3Count].ToString().ToUpper() == item.GetComponent<Picture>().ImageName.ToUpper())
                    {
                        v3Count++;
                        vector3Group.Add(item.transform.position);
                        if (v3Count == 3)
                        {
                            break;
                        }
                    }
                }
                if (v3Count == 3)
                {
                    break;
                }
            }

            DrawDotLine.Instance.GetComponent<LineRenderer>().DOColor(new Color2(new Color(1, 1, 1, 0), new Color(1, 1, 1, 0)),
                    new Color2(new Color(1, 1, 1, 1), new Color(1, 1, 1, 1)), shadeDuration);
            DrawDotLine.Instance.ClearLine();
            DrawDotLine.Instance.InitM_Points(vector3Group);
            DrawDotLine.Instance.DrawLine();

            if (fingerAni == null)
            {
                fingerAni = Instantiate((GameObject)ResourceManager.LoadObject("Prefab", "FingerAnimation"));
                fingerAni.transform.SetParent(this.transform);
                fingerAni.transform.localScale = Vector3.one;
                DrawDotLine.Instance.FingerAni = fingerAni;
            }
            DrawDotLine.Instance.FingerMove();

            shadeSquare.Clear();
            List<CreateGameLevel.CellInfo> cell_maxtrix = new List<CreateGameLevel.CellInfo>();
            // starWordIndex picks which word's cells to copy.
            cell_maxtrix.AddRange(CreateGameLevel.Instance.cell_maxtrix[CreateGameLevel.Instance.dataInfo.starWordIndex()]);
            foreach (CreateGameLevel.CellInfo item in cell_maxtrix)
            {
                GameObject go = GameObject.Instantiate(item.square.gameObject);
                go.transform.SetParent(ShadeUIManager.Instance.transform);
                go.transform.localScale = Vector3.one;
                _image = go.GetComponent<Image>();
                // The copies stay transparent here; RandomDisplay fades them in and sets their
                // alpha values as it reveals each one.
                go.GetComponent<Square>().isHint = false;
                go.GetComponent<Square>().alpha = 0;
                go.GetComponent<Square>().bgAlpha = 0;
                go.GetComponent<Square>().SquareBg = "WordBg";
                go.GetComponent<Square>().word = "Star";
                go.GetComponent<Square>().SquareBgColor = "Star";
                go.GetComponent<Square>().ExcuteThemes();
                go.GetComponent<Image>().color = new Color(_image.color.r, _image.color.g, _image.color.b, 0);
                go.GetComponent<RectTransform>().sizeDelta = new Vector2(CreateGameLevel.Instance.squareSize, CreateGameLevel.Instance.squareSize);
                go.transform.position = item.square.transform.position;
                shadeSquare.Add(go);
            }
            // shadeSquare itself is passed in. The coroutine removes squares from it as they
            // appear and puts the full list back at the end.
            StartCoroutine(RandomDisplay(shadeSquare));
        }
    }

    /// <summary>
    /// 隐藏五角星提示
    /// </summary>
    public Tween HideStar()
    {
        // Ends the star guide. It fades the dim layers, hint, finger and line, and hides each
        // square copy after its own random delay. The star guide is stored as done and the level
        // buttons are re-enabled at once, before the fades finish. It returns the TopImage fade,
        // or null when the star guide is not active.
        Tween tween = null;
        if (CreateGameLevel.Instance.IsStar())
        {
            DestoryComponent();
            tween = TopImage.GetComponent<Image>().DOFade(0, shadeDuration);
            CircularImage.GetComponent<Image>().DOFade(0, shadeDuration);
            HintImage.GetComponent<RectTransform>().DOAnchorPosY(809, shadeDuration);

            fingerAni.transform.DOKill();
            fingerAni.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "tc", false);
            DrawDotLine.Instance.GetComponent<LineRenderer>().DOColor(new Color2(new Color(1, 1, 1, 1), new Color(1, 1, 1, 1)),
                        new Color2(new Color(1, 1, 1, 0), new Color(1, 1, 1, 0)), shadeDuration).OnComplete(()=>
                        {
                            DrawDotLine.Instance.ClearLine();
                        });

            foreach (var item in shadeSquare)
            {
                // A throwaway float tween on a local counter acts as a 0.1–0.3 s timer, so the
                // squares vanish at scattered moments.
                float timer = 0;
                float delay = UnityEngine.Random.Range(0.1f, 0.3f);
                DOTween.To(() => timer, x => timer = x, 1, delay).OnComplete(() =>
                {
                    onDisableAniMap(item);
                });
            }

            NoviceGuidance.Instance.isStar = true;
            PlayerPrefs.SetInt("isStar", 1);
            CreateGameLevel.Instance.SetButtonEnable(true);

        }
        return tween;
    }

    IEnumerator RandomDisplay(List<GameObject> Collection)
    {
        // Reveals the squares one at a time in random order. For each, it fades in the background,
        // fades in the letter unless it is a star, plays the hop via mapJump, waits mapWaitTimer
        // and scales the letter back to 1. Until the coroutine ends, shadeSquare holds only the
        // squares not yet revealed. The copy taken first is what gets put back at the end.
        List<GameObject> allSquares = new List<GameObject>(Collection);
        // i never changes, so the loop ends when every square has been removed from Collection.
        for (int i = 0; i < Collection.Count;)
        {
            int index = UnityEngine.Random.Range(0, Collection.Count);
            if (Collection[index].GetComponent<Square>().isHint)
            {
                CreateGameLevel.Instance.HintWordAnimation(Collection[index].GetComponent<Square>().gameObject);
            }
            // Hint squares show their letter at 0.2 alpha and all others at full.
            float alpha = Collection[index].GetComponent<Square>().isHint ? 0.2f : 1;
            float bgAlpha = 1;
            Collection[index].GetComponent<Square>().GetComponent<Image>().DOFade(bgAlpha, squareDuration);

            if (Collection[index].GetComponent<Square>().SquareBgColor != "Star")
            {
                Collection[index].GetComponent<Square>().transform.Find("Word").GetComponent<Image>().DOFade(alpha, squareDuration);
            }

            // Squares with no word or with the StarMap theme skip the hop.
            if (Collection[index].GetComponent<Square>().word != "WordEmpty" && Collection[index].GetComponent<Square>().SquareBgColor != "StarMap")
            {
                mapJump(Collection[index]);
            }

            Collection[index].GetComponent<Square>().alpha = 1;
            Collection[index].GetComponent<Square>().bgAlpha = 1;

            yield return new WaitForSeconds(mapWaitTimer);
            Collection[index].transform.Find("Word").DOScale(1, time * 0.6f).SetEase(Ease.InSine);
            Collection.RemoveAt(index);
        }
        shadeSquare = allSquares;
    }

    public void mapJump(GameObject go)
    {
        
        // Sets the letter's alpha (0.2 for hint squares, 1 otherwise) and applies it. It then
        // raises the letter by 80 * m_Scale * 0.5 = 40 units over 0.6 s along PingPongCurve while
        // growing it to 1.3 over 0.15 s. RandomDisplay later scales it back to 1.
        Square square = go.GetComponent<Square>();
        Transform word = go.GetComponent<Square>().transform.Find("Word");
        square.alpha = go.GetComponent<Square>().isHint == true ? 0.2f : 1;
        square.ExcuteWordAlpha();
        Vector3 pos = word.GetComponent<RectTransform>().anchoredPosition;
        word.GetComponent<RectTransform>().DOAnchorPosY(pos.y + 80 * m_Scale * 0.5f, time * 2).SetEase(PingPongCurve);
        word.transform.DOScale(1.3f, time * 0.5f).SetEase(Ease.OutSine);
    }

    public void onDisableAniMap(GameObject go)
    {
        // The background fades out along AreaHideCurve. StarMap squares also fade their letter,
        // while other squares with a word pop the letter to 1.3 and shrink it to 0, each half
        // taking squareDuration / 2 = 0.15 s.
        go.GetComponent<Square>().GetComponent<Image>().DOFade(0, squareDuration).SetEase(AreaHideCurve);
        if (go.GetComponent<Square>().SquareBgColor == "StarMap")
        {
            go.transform.Find("Word").GetComponent<Image>().DOFade(0, squareDuration).SetEase(AreaHideCurve);
        }
        if (go.GetComponent<Square>().word != "WordEmpty" && go.GetComponent<Square>().SquareBgColor != "StarMap")
        {
            GameObject word = go.transform.Find("Word").gameObject;
            word.transform.DOScale(1.3f, squareDuration / 2).OnComplete(() =>
            {
                word.transform.DOScale(0f, squareDuration / 2);
            });

        }
    }
    #endregion
}
