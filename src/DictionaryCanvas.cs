/*
 * Runs a dictionary panel that pages through the word groups in GameData.Dic_GameDictionary, six
 * tags at a time. Opening fades in a curtain, slides the panel in, lays out the progress bar and
 * gift markers, and fills the tag strip and word grid for GameData.Dic_CurrentTagIndex. Tag clicks
 * change that index and rebuild the grid from pooled Dic_Word cells, and page buttons shift the
 * first visible tag. Closing slides the panel out, returns the cells to the pool and destroys the
 * canvas.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DictionaryCanvas : MonoBehaviour
{
    [SerializeField] private GameObject _curtainMask;
    [SerializeField] private GameObject Prefab_giftOpen;
    [SerializeField] private GameObject Prefab_giftLock;
    [SerializeField] private GameObject Prefab_word_D;
    [SerializeField] private Image _processBar;
    [SerializeField] private Image _curtain;
    [SerializeField] private RectTransform _wordsContainer;
    [SerializeField] private RectTransform _dictionaryUI;
    [SerializeField] private RectTransform[] _changeButtons;
    [SerializeField] private RectTransform[] _tagButtons;
    [SerializeField] private Text[] _text_TagHeads;
    [SerializeField] private Dic_Tags[] _tagManagers;
    [SerializeField] private Text _text_Count;

    //Bar控制 note: 紫色bar起始位置-338 終止位置89.5 白部分式0.994/0.006 = 163.333   
    private float _minBarPosX = -338f;
    private float _maxBarPosX = 89.5f;

    int _activeTag;
    /// <summary>
    /// Dictionary index shown in the first tag slot, kept a multiple of _tagCount.
    /// </summary>
    int _firstTagHead;
    int _tagTotalCount;

    private float _moveInTime = 0.8f;
    private float _moveOutTime = 0.5f;
    private float _curtainAlpha = 0.5f;
    private int _tagCount = 6;


    List<Dic_Word> _wordsList = new List<Dic_Word>();

    // Use this for initialization
    void Start()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
        InitDictionary();
        Debug.Log(Application.version + "/" + MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex + "/" + MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex + "/" + MonoSingleton<GameData>.Instance.solvedLevel.LevelIndex);
    }

    public void InitDictionary()
    {
        _tagTotalCount = GameData.Dic_GameDictionary._DictionaryAssets.Count;
        // Integer division snaps to the page holding the current tag, e.g. tag 14 gives 12.
        _firstTagHead = GameData.Dic_CurrentTagIndex / _tagCount * _tagCount;


        _curtain.color = Color.clear;
        _curtain.DOFade(_curtainAlpha, _moveInTime);
        _curtainMask.SetActive(true);
        // From() makes x -770 the start, so the panel slides from there to its placed position.
        _dictionaryUI.DOAnchorPosX(-770, _moveInTime).From().SetEase(Ease.InOutBack);
        refreshTags(true);
        refreshWords();
    }

    public void refreshTags(bool isInit = false)
    {
        //check boder buttons
        if (isInit)
        {
            _changeButtons[0].anchoredPosition = new Vector2(-180f, _changeButtons[0].anchoredPosition.y);
            _changeButtons[1].anchoredPosition = new Vector2(-180f, _changeButtons[1].anchoredPosition.y);
            // Page buttons start parked at x -180 and slide in after a random 0.56 to 0.8 second
            // delay. The left one comes in only if an earlier page exists, the right one only if
            // groups remain past this page.
            Common_Expand.delayCall(this, () =>
            {
                if (_firstTagHead != 0)
                {
                    changeButtonMoveIn(_changeButtons[0]);
                }
                if (_firstTagHead + _tagCount < _tagTotalCount)
                {
                    changeButtonMoveIn(_changeButtons[1]);
                }
            }, UnityEngine.Random.Range(0.7f * _moveInTime, _moveInTime));

            //init bar and gift
            _processBar.fillAmount = 0.006f + 0.994f * GameData.Dic_TotalSolvedWords / GameData.Dic_TotalWords;
            // The fill above is 0.006 plus 0.994 times the solved share, so 0 solved still shows a
            // sliver and 100 of 200 gives 0.503. A locked marker appears only while the next gift
            // threshold exceeds the solved count. Its x maps the threshold onto the span -338 to
            // 89.5, e.g. 50 of 200 words gives -338 + 427.5 * 0.25 = -231.125.
            if (GameData.Dic_NextGiftCount > GameData.Dic_TotalSolvedWords)
            {
                RectTransform tmpPoint = Instantiate(Prefab_giftLock, _dictionaryUI).transform.GetComponent<RectTransform>();
                tmpPoint.anchoredPosition = new Vector2(_minBarPosX + (_maxBarPosX - _minBarPosX) * GameData.Dic_NextGiftCount / GameData.Dic_TotalWords, 289);
                tmpPoint.GetComponentInChildren<Text>().text = GameData.Dic_NextGiftCount + "";
            }
            // Each ready gift gets an open marker at its threshold's position; entries are removed
            // from the end as they are placed, so the loop stops when the list is empty.
            List<int> giftReadyList = GameData.Dic_GiftReadyList;
            Debug.Log(giftReadyList.Count);
            while (giftReadyList.Count > 0)
            {
                GameObject tmpPoint = Instantiate(Prefab_giftOpen, _dictionaryUI);
                tmpPoint.GetComponent<RectTransform>().anchoredPosition = new Vector2(_minBarPosX + (_maxBarPosX - _minBarPosX) * giftReadyList[giftReadyList.Count - 1] / GameData.Dic_TotalWords, 289);
                giftReadyList.RemoveAt(giftReadyList.Count - 1);
            } 
        }
        else
        {
            // When paging, the first page hides the left button, a page reaching the end hides the
            // right one, and a middle page shows both.
            if (_firstTagHead == 0)
            {
                changeButtonMoveOut(_changeButtons[0]);
                changeButtonMoveIn(_changeButtons[1]);
            }
            else if (_firstTagHead + _tagCount >= _tagTotalCount)
            {
                changeButtonMoveOut(_changeButtons[1]);
                changeButtonMoveIn(_changeButtons[0]);
            }
            else
            {
                changeButtonMoveIn(_changeButtons[0]);
                changeButtonMoveIn(_changeButtons[1]);
            }
        }

        //tags
        for (int i = 0; i < _tagCount; i++)
        {
            Debug.Log(i + "/" + _firstTagHead + "/" + _tagTotalCount);
            // Slots past the last group show GameData.Dic_HeadNull, e.g. 14 groups on the page
            // starting at 12 fill slots 0 and 1 and blank 2 to 5.
            if (i + _firstTagHead< _tagTotalCount)
            {
                _tagManagers[i].RefreshTag(GameData.Dic_GameDictionary._DictionaryAssets[i + _firstTagHead]._Head.ToUpper(),_moveInTime);
            }
            else
            {
                _tagManagers[i].RefreshTag(GameData.Dic_HeadNull, _moveInTime);
            }
        }
    }

    void changeButtonMoveIn(RectTransform button)
    {
        DOTween.Kill(button.gameObject);
        button.gameObject.SetActive(true);
        button.DOAnchorPosX(-40f, 0.3f).SetEase(Ease.OutSine);
    }

    void changeButtonMoveOut(RectTransform button)
    {
        // The button is deactivated only after it has slid back to x -180.
        button.DOAnchorPosX(-180f, 0.3f).SetEase(Ease.OutSine).OnComplete(() =>
        {
            button.gameObject.SetActive(false);
        });
    }

    void TagsMoveIn(RectTransform[] tags)
    {
        for (int i = 0, _imax = tags.Length; i < _imax; i++)
        {
            RectTransform tag = tags[i];
            tag.anchoredPosition = new Vector2(-180, tag.anchoredPosition.y);
            Common_Expand.delayCall(this, () =>
            {
                tag.DOAnchorPosX(-40, 0.3f).SetEase(Ease.OutSine);
            }, UnityEngine.Random.Range(0.6f * _moveInTime, _moveInTime));
        }
    }

    void refreshWords()
    {
        // An index of -1 means no solved or newly solved list exists for this tag, and the
        // matching list stays empty.
        int solvedIndex = GameData.Dic_CurrentSolvedIndex;
        int newSolvedIndex = GameData.Dic_CurrentNewSolvedIndex;
        List<string> newSolvedWords = new List<string>();
        List<string> solvedWords = new List<string>();
        List<string> allWords = GameData.Dic_GameDictionary._DictionaryAssets[GameData.Dic_CurrentTagIndex]._Words;

        if (solvedIndex != -1)
        {
            solvedWords = GameData.Dic_GameDictionary._SolvedWordsAssets[solvedIndex]._Words;
        }
        if (newSolvedIndex != -1)
        {
            newSolvedWords = GameData.Dic_GameDictionary._NewSolvedWordsAssets[newSolvedIndex]._Words;
        }

        _text_Count.text = solvedWords.Count + "/" + allWords.Count;
        //Words show
        for (int i = 0, _imax = allWords.Count; i < _imax; i++)
        {
            Dic_WordType _type = Dic_WordType.Lock;
            // New wins over Solved, and a word in neither list stays Lock.
            if (newSolvedWords.Contains(allWords[i]))
            {
                _type = Dic_WordType.New;
            }
            else if (solvedWords.Contains(allWords[i]))
            {
                _type = Dic_WordType.Solved;
            }

            // Existing cells are reused in order; only positions past the current cell count are
            // spawned from the pool.
            if (_wordsList.Count > i)
            {
                _wordsList[i].SetWord(_type, allWords[i]);
            }
            else
            {          
                //create from Pool
                RectTransform _cell = PoolMaster.GetInstance().SpawnItem(PoolType.Dic_Word, Vector3.zero, Quaternion.identity).GetComponent<RectTransform>();
                _cell.SetParent(_wordsContainer);
                // Three-column grid: index 4 sits in column 1, row 1, at (5, -180).
                _cell.anchoredPosition = new Vector3(-190 + 195 * (i % 3), -100 * (i / 3) - 80, 0);
                _cell.localScale = Vector3.one;
                

                _wordsList.Add(_cell.GetComponent<Dic_Word>());
                _wordsList[i].SetWord(_type, allWords[i]);
            }
        }
        //destroy
        int _counter = _wordsList.Count;
        while (_counter > allWords.Count)
        {
            _counter--;
            _wordsList[_counter].transform.SetParent(null);
            PoolMaster.GetInstance().DespawnItem(_wordsList[_counter].transform);
            _wordsList.RemoveAt(_counter);
        }

        // Height is the row count plus 0.6 row, e.g. 7 words give 3 rows and (2 + 1.6) * 100 =
        // 360.
        _wordsContainer.sizeDelta = new Vector2(590, ((allWords.Count - 1) / 3 + 1.6f) * 100);
    }

    public void OnCloseBttClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        MoveOut();
    }

    public void MoveOut()
    {
        if (Common_Expand.isTimeLock("DictionaryMoveOut", 0.4f))
        {
            return;
        }
        GameData.CleanNewSolvedWord();
        _curtain.DOFade(0, _moveOutTime);
        Common_Expand.delayCall(this, () => {
            _curtainMask.SetActive(false);
        }, 0.35f);
        // The cells go back to the pool and the canvas is destroyed only after the slide-out
        // completes. The curtain mask goes off earlier, at 0.35 seconds.
        _dictionaryUI.DOAnchorPosX(-770, 0.5f).SetEase(Ease.InOutBack).OnComplete(() =>
        {
            for (int i = 0, _imax = _wordsList.Count; i < _imax; i++)
            {
                _wordsList[i].transform.SetParent(null);
                PoolMaster.GetInstance().DespawnItem(_wordsList[i].transform);
            }
            if(SDKBridge.GetInstance().FloatingWindowBanner())
            {
                AdProviderCaptain.getInstance().HideAds_Banner();
            }
            Destroy(gameObject);
        });
    }

    public void OnTagClick(int index)
    {
        //lock time
        if (Common_Expand.isTimeLock("Dic_OnTagClick", 0.2f))
        {
            return;
        }
        // Calls changeState(false) on the previous tag's slot only if that tag is on the page now
        // shown; the slot is its index modulo six.
        if (GameData.Dic_CurrentTagIndex / _tagCount * _tagCount == _firstTagHead)
        {
            _tagManagers[GameData.Dic_CurrentTagIndex % _tagCount].changeState(false);
        }
        GameData.CleanNewSolvedWordOfCurrent();
        _tagManagers[index].changeState(true);
        // index is a slot number, so the page start is added, e.g. slot 2 on the page at 6 gives
        // tag 8.
        GameData.Dic_CurrentTagIndex = index + _firstTagHead;

        refreshWords();

    }

    public void OnChangeButtonClick(int index)
    {
        //lock time
        if (Common_Expand.isTimeLock("Dic_OnChangeButtonClick", 0.5f))
        {
            return;
        }
        // Shifts by whole pages, e.g. 1 moves from 6 to 12; refreshTags then updates the buttons
        // and labels.
        _firstTagHead += index * _tagCount;
        refreshTags();
    }
}
