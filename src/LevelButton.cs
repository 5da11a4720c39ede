/*
 * Level tile that reads its level's letters from GameData and places one letter image per
 * character on a circle around levelImage. Clicking it starts that level. Start's steps must run
 * in order: the letter count sizes the arrays, the arrays receive the images, and the positions
 * must exist before the images are moved. The click hands LevelsIndex and LevelName to GameData
 * and switches the shared UI into play mode. After delayTime it swaps the level list for the play
 * screen.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
    public GameObject levelImage;
    private Vector3[] selectedWordsPosition;
    private GameObject[] words;
    public int LevelsIndex;
    public string LevelName;

    /// <summary>
    /// words圆半径
    /// </summary>
    public float Radius = 50f;
    private float localScale = 0.25f;

    /// <summary>
    /// words的数量
    /// </summary>
    private int wordsCount;

    /// <summary>
    /// 每个按钮上和word图片显示的字符
    /// </summary>
    private string levelword;
    public string mode = string.Empty;
    static System.Action qs;
    private float delayTime = 0.5f;

    private void Start()
    {
        levelImage = transform.Find("LevelImage").gameObject;

        InitWordsCount();//获取单词长度,用于住创建abc图片
        InitData();//初始化 Vector3 和 obejct 数组
        InitWords();//初始化 对象转化为obejct放入数组
        InitSelectedWordsPosition(Radius, wordsCount);//初始化坐标
        WordsMoveToPosition();//设置坐标

        MonoSingleton<ThemesUIGamePlay>.Instance.Images.Add(levelImage);

    }

    /// <summary>
    /// 初始化wordsCount,用于住创建abc图片
    /// </summary>
    private void InitWordsCount()
    {
        // The indexes go chapter, then section, then level, and LevelsIndex must be valid for the
        // current section.
        var level = MonoSingleton<GameData>.Instance.runtimeChapters
    [MonoSingleton<GameData>.Instance.ChapterIndex].sections[MonoSingleton<GameData>.Instance.SectionIndex].lvs[LevelsIndex];
        levelword = level.Word;//把levelword获取到，让显示的单词和对应的文件夹一致
        // One image is made per character, so repeated letters each get their own image.
        wordsCount = level.Word.Length;
    }

    /// <summary>
    /// 初始化 Vector3 和 GameObject 数组
    /// </summary>
    private void InitData()
    {
        selectedWordsPosition = new Vector3[wordsCount];
        words = new GameObject[wordsCount];
    }

    /// <summary>
    /// 初始化 对象转化为abcscript放入数组
    /// </summary>
    public void InitWords()
    {
        // Each copy loses its Picture component and gets an ABCImageThemeHandler showing its
        // letter in upper case. The image is sized natively and then scaled to 0.25.
        GameObject prefab = ResourceManager.LoadObject("Prefab", "Picture") as GameObject;
        for (int i = 0; i < wordsCount; i++)
        {
            GameObject word = Instantiate(prefab);
            words[i] = word;

            Picture p = word.GetComponent<Picture>();
            if (p != null)
            {
                Destroy(p);
            }
            ABCImageThemeHandler ab = word.AddComponent<ABCImageThemeHandler>();

            ab.SetAbc(levelword[i].ToString().ToUpper());
            word.transform.SetParent(transform);
            ab.Img.SetNativeSize();
            word.transform.localScale = new Vector3(localScale, localScale, localScale);

            // A locked level shows its letters as translucent black, alpha 51 of 255.
            if (mode == "Lock")
            {
                ab.Img.color = new Color32(0, 0, 0, 51);
            }
        }
    }

    /// <summary>
    /// 初始化坐标
    /// </summary>
    /// <param name="radius"></param>
    /// <param name="wordsCount"></param>
    private void InitSelectedWordsPosition(float radius, int wordsCount)
    {
        // Starts at the top of the circle and steps counter-clockwise by 360/wordsCount degrees,
        // offset from levelImage's world position. Example: 4 letters with radius 50 land at (0,
        // 50), (-50, 0), (0, -50) and (50, 0).
        float angle = 360;   // 圆两端角度
        float totalArc = Mathf.PI / 180 * angle;// 圆两端角度所占弧度
        float startArc = totalArc;   // 起始弧度
        float arcOffset = totalArc / wordsCount;   // 弧度偏移量
        for (int i = 0; i < wordsCount; i++)
        {
            //得到待显示目标单词的正余弦值
            float y = Mathf.Cos(startArc);
            float x = Mathf.Sin(startArc);
            selectedWordsPosition[i] = new Vector3(radius * x, radius * y, 0) + levelImage.transform.position;
            startArc -= arcOffset;
        }
    }

    //设置坐标
    private void WordsMoveToPosition(float delayTimer = 0)
    {
        for (int i = 0; i < wordsCount; i++)
        {
            words[i].transform.position = selectedWordsPosition[i];
        }
    }

    public void OnButtonClick()
    {
        // Returns while LevelGrid is locked, or when Common_Expand.isTimeLock for key
        // returnButtonClick with 0.65 reports true. Otherwise it locks the grid, so one click
        // starts only one level.
        if (MonoSingleton<LevelGrid>.Instance.isLock)
        {
            return;
        }
        if (Common_Expand.isTimeLock("returnButtonClick", 0.65f))
        {
            return;
        }
        MonoSingleton<LevelGrid>.Instance.isLock = true;
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        Glb<SndMgr>.Inst.changeBgm("game", true, true, false);
        MonoSingleton<GameData>.Instance.LevelIndex = LevelsIndex;
        MonoSingleton<GameData>.Instance.LevelName = LevelName;
        CommonUIManager.Instance.titleText.SetMode(TitleMode.Level);
        CommonUIManager.Instance.setBtt.SettingMode = SettingMode.playScene;
        CommonUIManager.Instance.EnterStatus(CommonUIStatus.Setting);

        AnimationCurve curve = LevelUIManager.Instance.HideMoveCurve;
        // Passes -834 and the hide curve to LevelUIManager.LsrMoveAni.
        LevelUIManager.Instance.LsrMoveAni(-834,curve);
        LevelUIManager.Instance.mode = "";
        // The level list is hidden and the play screen shown only after delayTime, which defaults
        // to 0.5 seconds.
        Function.delayCall(() =>
        {
            LevelUIManager.Instance.gameObject.SetActive(false);
            PlayUIManager.Instance.gameObject.SetActive(true);
        }, delayTime);
    }

   
}
