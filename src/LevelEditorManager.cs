/*
 * Loads a word-puzzle level from resources by chapter, section and level number and lays out its
 * answer words as a grid of WordCell buttons inside a container, one row of cells per word, in one
 * or two columns. Designers change cell types on the grid, import word lists or reshuffle the key
 * letters, and SaveLevel validates the marked star and hint cells. SaveLevel then builds a fresh
 * GameLevel from them, runs LevelCheckHelper and writes it. The chosen position is packed into one
 * PlayerPrefs integer so the editor reopens at the last loaded level. LoadLevel must run before
 * the key-word and save buttons, since they all read dataInfo. cell_maxtrix is rebuilt by
 * refreshCells and read back by SaveLevel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Timers;
using System.Linq;
using System.Text;
using UnityEngine.SceneManagement;

/// <summary>
/// MonoBehaviour that drives the level-editor screen: input fields pick the level, buttons load,
/// check, play or edit key words, and the cell grid reflects the current GameLevel.
/// </summary>
public class LevelEditorManager:MonoBehaviour
{
    //文本
    [SerializeField]
    protected Text Text_Word;
    [SerializeField]
    protected Text Text_ValidWords;
    //容器
    [SerializeField]
    protected RectTransform container;
    //预设
    [SerializeField]
    protected GameObject Prefab_Cell;
    //章节
    [SerializeField]
    protected InputField Text_Chapter;
    [SerializeField]
    protected InputField Text_Sction;
    [SerializeField]
    protected InputField Text_Level;
    //蝴蝶状态
    [SerializeField]
    protected Toggle Toggle_ButterFly;
    
    /// <summary>
    /// Level currently shown; LoadLevel unloads the previous one before replacing it, and OnDestroy
    /// unloads the last one.
    /// </summary>
    private GameLevel dataInfo;
    public InputField validIF;

    /// <summary>
    /// PlayerPrefs key holding chapter*100000 + section*1000 + level, written by LoadLevel and
    /// decoded by ParseCustomPass.
    /// </summary>
    private string EDIT_LEVEL_PASS_KEY = "EDIT_LEVEL_PASS_KEY";
    /// <summary>
    /// One-based numbers typed by the designer; the chapter, section and level strings below are
    /// built from them with three-digit padding.
    /// </summary>
    private int Count_Chapter = 1;
    private int Count_Section = 1;
    private int Count_Level = 2;

    private int MaxX = 620;
    private int MaxY = 420;
    private int Size_Cell = 120;

    private string word = string.Empty;
    private string validWords = string.Empty;
    /// <summary>
    /// One inner list per answer word, each holding that word's letter cells in order; indexed as
    /// [wordIndex][charIndex].
    /// </summary>
    private List<List<CellInfo>> cell_maxtrix = new List<List<CellInfo>>();

    private string chapter = "Chapter001";
    private string section = "Section001";
    private string level = "Level002";
    /// <summary>
    /// Number of subfolders of Resources/Map whose path ends in "Chapter" plus exactly three
    /// digits, counted once in Start.
    /// </summary>
    private int _existChapterCount;

    //关卡与关卡之间的间距
    private float wordHorGapNormalized = 0.4f;
    //关卡中单词与单词之间的间距
    private float wordVerGapNormalized = 0.2f;
    //单词中cell间距
    private float cellGapNormalized = 0.08f;
    /// <summary>
    /// Minimum margin, in container units, kept on each side of the grid when the cell size is
    /// chosen.
    /// </summary>
    private float paddingMin = 20f;
    /// <summary>
    /// Index into the answer list of the star word, refreshed on every refreshCells.
    /// </summary>
    private int _starWordIndex;

    void Start()
    {
        ParseCustomPass();
        LoadLevel();
        // ParseCustomPass must run before LoadLevel so the level restored from PlayerPrefs is the
        // one loaded.
        Regex pattern = new Regex(@"Chapter[0-9]{3}$");
        string path = Application.dataPath+"/Resources/Map";
        // The $ anchor means only directory paths ending in Chapter followed by three digits are
        // counted, e.g. ".../Map/Chapter012" but not ".../Map/Chapter012_old".
        var allGameLevel = Directory.GetDirectories(path, "*.*").Where(f => pattern.IsMatch(f));
        _existChapterCount = allGameLevel.Count();
    }

    void OnDestroy()
    {
        if (dataInfo != null)
            Resources.UnloadAsset(dataInfo);
    }

    /// <summary>
    /// On a missing level it logs and returns early, keeping the previous dataInfo loaded and
    /// leaving the grid and PlayerPrefs untouched.
    /// </summary>
    private void LoadLevel()
    {
        if (dataInfo != null && levelExist())
            Resources.UnloadAsset(dataInfo);

        GameLevel gl = ResourceManager.LoadGameLevel(chapter, section, level);
        if (gl == null)
        {
            Debug.LogError("不存在该等级");
            return;
        }
        dataInfo = gl;

        // Only reached when the level loaded, so the saved position below always points at an
        // existing level.
        Toggle_ButterFly.isOn = dataInfo.IsButterfly;
        RefreshValidWords();
        refreshCells();
        // Packs the position into one int, e.g. chapter 2, section 3, level 15 gives 200000 + 3000
        // + 15 = 203015; this decodes correctly while level < 1000 and section < 100.
        PlayerPrefs.SetInt(EDIT_LEVEL_PASS_KEY, (Count_Chapter * 100000) + (Count_Section * 1000) + Count_Level);
        PlayerPrefs.SetString("customsPass", chapter + "-" + section + "-" + level);
    }

    /// <summary>
    /// Copies the key word into its label and shows ValidWords with its '|' separators replaced by
    /// spaces, e.g. "CAT|ACT" becomes "CAT ACT".
    /// </summary>
    private void RefreshValidWords()
    {
        word = dataInfo.Word;
        Text_Word.text = word;
        string[] split = dataInfo.ValidWords.Split('|');
        validWords = string.Empty;
        for (int i = 0, max = split.Length; i < max; i++)
        {
            if (i > 0)
                validWords += " ";
            validWords += split[i];
        }
        Text_ValidWords.text = validWords;
    }

    /// <summary>
    /// Width of one word in cell units: n cells plus n-1 gaps, e.g. a 5-letter word is 5 + 4*0.08 =
    /// 5.32 cells wide.
    /// </summary>
    private  float aWordHorSizeNormalized(string word)
    {
        return word.Length + (word.Length-1)*cellGapNormalized;
    }

    #region refreshCells
    
    /// <summary>
    /// Rebuilds the whole grid from dataInfo.answers(): it sizes cells to fit the container,
    /// destroys the old cells, creates one WordCell per letter and then recolours star and
    /// star-hint cells from the level data.
    /// </summary>
    private void refreshCells()
    {
        List<string> answers = dataInfo.answers();
        _starWordIndex = dataInfo.starWordIndex();

        // Upper bound on the cell size in container units, so small levels do not get huge cells.
        int maximumPerCol = 150;
        int COL_LIMITATION = 4;
        // More than four answers switch to two columns, filled top to bottom then left to right;
        // e.g. 7 answers give 2 columns of ceil(7/2) = 4 rows.
        int wordCols = (answers.Count > COL_LIMITATION) ? 2 : 1;
        int wordRows = (int)Math.Ceiling((float)answers.Count / wordCols);
        #region 单词的最大字母数 wordMaxLetters,wordCols*wordRows个单词列的宽，对潜在的多余位置 不管了
        int[] wordMaxLetters = new int[wordCols];
        int totalSquaresCol = 0;
        for (int index = 0; index < wordCols; index++)
        {
            int maxLetterCount = 0;
            for (int i = 0; i < wordRows; i++)
            {
                // Clamping repeats the last word when the last column is short (7 answers ask for
                // index 7), which does not change a maximum.
                int wordIndex = Math.Min(answers.Count - 1, index * wordRows + i);
                if (maxLetterCount < answers[wordIndex].Length)
                {
                    maxLetterCount = answers[wordIndex].Length;
                }
            }
            totalSquaresCol += maxLetterCount;
            wordMaxLetters[index] = maxLetterCount;
        }
        #endregion
        float RefSizeY = container.sizeDelta.y;
        float RefSizeX = container.rect.xMax - container.rect.xMin;
        // Total width in cell units: letters across the widest word of each column, column gaps
        // and in-column cell gaps; e.g. column widths 4 and 5 give 9 + 0.4 + 7*0.08 = 9.96.
        float totalHorSizeNormalized = totalSquaresCol + (wordCols - 1) * wordHorGapNormalized + (totalSquaresCol - wordCols) * cellGapNormalized;
        float totalVerSizeNormalized = wordRows + (wordRows - 1) * wordVerGapNormalized;
        // The cell size is the smallest of the cap, the size that fits the width and the size that
        // fits the height after padding; e.g. 3 rows need 3 + 2*0.2 = 3.4 cell heights.
        float cellSize = Math.Min(maximumPerCol, Math.Min((RefSizeX - 2 * paddingMin) / totalHorSizeNormalized, (RefSizeY - 2 * paddingMin) / totalVerSizeNormalized));
        float cellGapVal = cellSize * cellGapNormalized;
        float wordHorSizeVal = cellSize * wordHorGapNormalized;
        float wordVerSizeVal = cellSize * wordVerGapNormalized;
        // Centres the grid inside the container; the same left padding is used for every word when
        // there are two columns.
        float padlingTop = (RefSizeY - cellSize * totalVerSizeNormalized) / 2f;
        float padlingLeft = (RefSizeX - cellSize * totalHorSizeNormalized) / 2f;
        {
            // Old cells must be destroyed before the new ones are added, otherwise both sets would
            // sit in the container.
            foreach (var item in cell_maxtrix)
            {
                foreach (var info in item) {
                    Destroy(info.cell.gameObject);
                }
            }
            cell_maxtrix.Clear();
        }
        for (int i = 0; i < answers.Count; i++)
        {
            string word = answers[i];
            float curPaddingLeft;
            // In a single column each word is centred on its own width instead of the shared left
            // edge.
            if (wordCols == 1)
            {
                float wordLength = aWordHorSizeNormalized(word);
                curPaddingLeft = (RefSizeX - wordLength * cellSize) / 2;
            }
            else
            {
                curPaddingLeft = padlingLeft;
            }
            cell_maxtrix.Add(new List<CellInfo>());
            for (int j = 0; j < word.Length; j++)
            {
                int refCellRow = i % wordRows;
                int refCellCol = i / wordRows;
                // Horizontal slot counts every letter of the wider words of the earlier columns
                // plus this letter, and each column step then adds (word gap - cell gap), so the
                // space between columns is one word gap instead of one cell gap; the y offset is
                // negative because rows go down from the container's top.
                int word_skip = 0;
                for (int k = 0; k < refCellCol; k++)
                {
                    word_skip += wordMaxLetters[k];
                }
                word_skip += j;
                CellInfo info = new CellInfo();
                info.letter = word[j];
                info.wordIndex = i;
                info.charIndex = j;
                cell_maxtrix[i].Add(info);
                GameObject itemObj = GameObject.Instantiate(Prefab_Cell,container);
                itemObj.transform.localScale = Vector3.one;
                itemObj.name = i + "_" + j;
                info.cell = itemObj.GetComponent<WordCell>();
                info.cell.SetSize(cellSize);
                info.cell.Letter(info.letter.ToString(), SquareType.Word);
                ((RectTransform)itemObj.transform).anchoredPosition = new Vector2(curPaddingLeft + word_skip * (cellSize + cellGapVal) + refCellCol * (wordHorSizeVal - cellGapVal),
                   -(padlingTop + refCellRow * (wordVerSizeVal + cellSize)));
            }
        }
        // Star cells are marked after all cells exist: every letter of the star word turns
        // Word_Star, then each stored hint location turns that single cell Word_Star_Hint.
        if (dataInfo.IsStar)
        {
            List<CellInfo> bigWordInfos = cell_maxtrix[_starWordIndex];
            foreach (var info in bigWordInfos)
            {
                info.cell.Letter(info.letter.ToString(), SquareType.Word_Star);
            }
            List<CellLocation> locations = CellLocation.fromString(dataInfo.starHintLocation);
            foreach (var loc in locations)
            {
                // Locations name a word, not an index, so IndexOf picks the first answer with that
                // spelling.
                int index = answers.IndexOf(loc.word);
                CellInfo info = cell_maxtrix[index][loc.letter_index];
                info.cell.Letter(info.letter.ToString(), SquareType.Word_Star_Hint);
            }
        }
    }
    #endregion

    #region 章节选择功能
    private string CombineCustomsPass()
    {
        return chapter + "_" + section + "_" + level;
    }

    /// <summary>
    /// Left-pads a number with zeros to three digits: 7 gives "007", 42 gives "042", and numbers of
    /// four or more digits are returned unchanged.
    /// </summary>
    private string CombinePass(int index)
    {
        string value = string.Empty;
        for (int i = 3,max = index.ToString().Length; i > max; i--)
        {
            value += "0";
        }
        value += index.ToString();
        return value;
    }

    /// <summary>
    /// Decodes the packed position; the default 101002 gives level 101002 % 1000 = 2, then 101 %
    /// 100 = section 1, then chapter 1.
    /// </summary>
    private void ParseCustomPass()
    {
        int index = PlayerPrefs.GetInt(EDIT_LEVEL_PASS_KEY, 101002);
        Count_Level = index % 1000;
        index = index / 1000;
        Count_Section = index % 100;
        index = index / 100;
        Count_Chapter = index;

        chapter = "Chapter" + CombinePass(Count_Chapter);
        section = "Section" + CombinePass(Count_Section);
        level = "Level" + CombinePass(Count_Level);

        Text_Chapter.text = Count_Chapter.ToString();
        Text_Sction.text = Count_Section.ToString();
        Text_Level.text = Count_Level.ToString();
    }

    /// <summary>
    /// Called by the input fields with 0 for chapter, 1 for section and 2 for level; it only
    /// updates the stored number and name, and loading waits for Button_LoadLevel.
    /// </summary>
    public void OnPassChange(int index)
    {
        // Text that is not an integer makes int.Parse throw, and the catch leaves the previous
        // number and name unchanged.
        try
        {
            switch (index)
            {
                case 0://chapter
                    Count_Chapter = int.Parse(Text_Chapter.text);
                    chapter = "Chapter" + CombinePass(Count_Chapter);
                    break;
                case 1://section
                    Count_Section = int.Parse(Text_Sction.text);
                    section = "Section" + CombinePass(Count_Section);
                    break;
                case 2://level
                    Count_Level = int.Parse(Text_Level.text);
                    level = "Level" + CombinePass(Count_Level);
                    break;
                default:
                    break;
            }
        }
        catch
        { }
    }

    /// <summary>
    /// Rebuilds all three names from the current numbers before loading, so the fields and names
    /// cannot drift apart.
    /// </summary>
    public void Button_LoadLevel()
    {
        chapter = "Chapter" + CombinePass(Count_Chapter);
        section = "Section" + CombinePass(Count_Section);
        level = "Level" + CombinePass(Count_Level);
        LoadLevel();
    }

    public void Button_SaveLevel(bool force)
    {
        SaveLevel(force);
    }

    /// <summary>
    /// The level's file, in the shipped levels' form:
    /// Assets/Resources/Map/&lt;chapter&gt;/&lt;section&gt;/&lt;level&gt;.json.
    /// </summary>
    private string levelPath()
    {
        return string.Format("{0}/Resources/Map/{1}/{2}/{3}.json",
             Application.dataPath,
             chapter, section, level);
    }

    private bool levelExist()
    {
        return File.Exists(levelPath());
    }

    void Update()
    {
        int dd = 0;
    }

    /// <summary>
    /// Save the msg of the level into the asset file. If force is true the exist asset file 
    /// with the same chapter/section/level mark will be overwrite.
    /// </summary>
    /// <param name="force"></param>
    /// <returns></returns>
    public bool SaveLevel(bool force)
    {
        #region 基础补偿
        // Checks run in order and the first failure logs and returns false: positive numbers, a
        // Chapter asset whose name contains the chapter name, a key word no longer than the
        // chapter's letterCount, a section within the chapter's Sections, and, unless force is
        // set, no existing asset file.
        if(Count_Chapter < 1 ||
            Count_Section < 1 ||
            Count_Level < 1)
        {
            Debug.LogError("chapter,section,level must larger than 0");
            return false;
        }
        Chapter[] chapters = Resources.LoadAll<Chapter>("Chapters");
        Chapter curC = ArrayHelper.Find<Chapter>(chapters, c => c.name.Contains(chapter));
        if (curC == null)
        {
            Debug.LogError("please create chapter asset first");
            return false;
        }
        if (dataInfo.Word.Length > curC.letterCount)
        {
            Debug.LogError("level letter count not large than chapter asset setting");
            return false;
        }
        if (curC.Sections.Count < Count_Section)
        {
            Debug.LogError("section exceeds the range which set in chapter asset");
            return false;
        }
        if (!force && levelExist())
        {
            Debug.LogError("已經存在此Level，請强制保存覆蓋");
            return false;
        }
        #endregion
        // The new GameLevel takes its data from dataInfo and the toggle; its indices are
        // zero-based, so level 1 is stored as levelIndex 0.
        GameLevel gl = ScriptableObject.CreateInstance<GameLevel>();
        dataInfo.IsButterfly = Toggle_ButterFly.isOn;
        gl.IsButterfly = Toggle_ButterFly.isOn;
        gl.chapterIndex = Count_Chapter - 1;
        gl.sectionIndex = Count_Section - 1;
        gl.levelIndex = Count_Level - 1;
        gl.ValidWords = dataInfo.ValidWords;
        gl.Word = dataInfo.Word;

        // Walks the grid in word order: Word_Star letters are concatenated into the star string
        // and each Word_Star_Hint cell is recorded as its word plus letter index.
        StringBuilder sb = new StringBuilder();
        List<CellLocation> locations = new List<CellLocation>();
        for (int i = 0; i < cell_maxtrix.Count; i++)
        {
            List<CellInfo> wordInfos = cell_maxtrix[i];
            for (int j = 0; j < wordInfos.Count; j++)
            {
                switch (wordInfos[j].cell.GetSquareType())
                {
                    case SquareType.Word_Star:
                        sb.Append(wordInfos[j].letter);
                        break;
                    case SquareType.Word_Star_Hint:
                        CellLocation cl = new CellLocation();
                        cl.word = dataInfo.answers()[i];
                        cl.letter_index = j;
                        locations.Add(cl);
                        break;
                }
            }
        }
        // No Word_Star cell leaves the star fields of gl unset, and the level goes to
        // LevelCheckHelper without star checks.
        if (sb.Length > 0)
        {
            string starStr = sb.ToString();
            // Plain substring test on the '|'-joined ValidWords text.
            if (!gl.ValidWords.Contains(starStr))
            {
                Debug.LogError("star word should be included in valid word");
                return false;
            }
            StringBuilder sb_star_hint = new StringBuilder();
            for (int i = 0; i < locations.Count; i++)
            {
                char c = locations[i].word[locations[i].letter_index];
                sb_star_hint.Append(c);
            }
            string hintStr = sb_star_hint.ToString();
            // Hint letters must be the same multiset as the star letters, e.g. star "ABA" needs
            // hint letters A, A and B in any cells; length is tested first, then the sorted
            // letters.
            if (hintStr.Length != starStr.Length)
            {
                Debug.LogError("star and star hint should same size");
                return false;
            }
            if (Util.SortString(starStr) != Util.SortString(hintStr))
            {
                Debug.LogError("lack a star hint");
                return false;
            }

            // Reorders the hints to follow the star string; for star "ABA" and hint letters B, A,
            // A the order becomes the first A, the B, then the second A, because each matched
            // location is removed before the next letter is matched.
            List<CellLocation> sortLocations = new List<CellLocation>();
            foreach (var c in starStr)
            {
                for (int i = 0; i < locations.Count;i++ )
                {
                    char letter = locations[i].word[locations[i].letter_index];
                    if (letter == c)
                    {
                        sortLocations.Add(locations[i]);//将目前集合的的字母顺序 按照starStr字母顺序排列
                        locations.RemoveAt(i);//已匹配的位置不再参与后续匹配
                        break;
                    }
                } 
            }
                gl.IsStar = true;
                gl.starWord = starStr;
                gl.starHintLocation = CellLocation.toString(sortLocations);
        }

        // The result of checkLevel is tested as is; a true result logs the level id and stops with
        // false.
        if (LevelCheckHelper.checkLevel(gl))
        {
            Debug.LogError(gl.NonProgramIndexStr() + "没有通过检查");
            return false;
        }
        
        File.WriteAllText(levelPath(), "{\"$type\":\"GameLevel\"," + JsonUtility.ToJson(gl).Substring(1));
        // Reloads the current chapter/section/level through LoadLevel, rebuilding the grid.
        LoadLevel();
        return true;
    }

    public void Button_Play()
    {
        // Play is refused unless SaveLevel succeeds without force, so an existing level file
        // blocks it.
        if (!SaveLevel(false))
            return;
        //开始游戏
        PlayerPrefs.SetInt("SolvedChapterIndex", Math.Max(0, Count_Chapter-1));
        // The game scene receives zero-based indices clamped at zero.
        PlayerPrefs.SetInt("SolvedSectionIndex", Math.Max(0, Count_Section-1));
        PlayerPrefs.SetInt("SolvedLevelIndex", Math.Max(Count_Level-1, 0));
        SceneManager.LoadScene("GamePlayScene");
    }
    #endregion

    #region KeyWord
    /// <summary>
    /// Returns the first longest word; ties keep the earlier word because the comparison is strict,
    /// and an empty list gives an empty string.
    /// </summary>
    private static String ingredient(List<string> answers)
    {
        String longWord = string.Empty;
        foreach (var item in answers)
        {
            if (item.Length > longWord.Length)
            {
                longWord = item;
            }
        }
        return longWord;
    }
    
    /// <summary>
    /// Clears ValidWords and sets the key word to the longest of gl.answers(), then refreshes the
    /// labels without rebuilding the grid.
    /// </summary>
    public void Button_ResetKeyWord()
    {
        GameLevel gl = dataInfo;
        gl.ValidWords = string.Empty;
        gl.Word = ingredient(gl.answers());
        RefreshValidWords();
    }

    /// <summary>
    /// 不改变validword只改变word
    /// </summary>
    public void Button_RefreshKeyWord()
    {
        GameLevel gl = dataInfo;
        String keyWord = dataInfo.Word;
        // Shuffles the existing key letters, so ValidWords and the grid stay as they were.
        keyWord = Util.shuffle(keyWord);
        Debug.Log(keyWord);
        gl.Word = keyWord;
        RefreshValidWords();
    }

    /// <summary>
    /// Reads words separated by '_', drops empty pieces and upper-cases them, so "cat__act_" gives
    /// CAT and ACT.
    /// </summary>
    public void Button_ImportValid()
    {
        List<string> answers = new List<string>();
        foreach (var item in validIF.text.Split('_'))
        {
            if (!string.IsNullOrEmpty(item))
                answers.Add(item.ToUpper());
        }
        if (answers.Count <= 0)
        {
            Debug.LogError("no valid words received");
            return;
        }
        // The longest word's letters are the pool; if needExtraIngredient reports true for any
        // word, nothing changes.
        List<char> letters = new List<char>(ingredient(answers).ToCharArray());
        foreach ( var item in answers){
            if (LevelCheckHelper.needExtraIngredient(letters, item))
            {
                Debug.LogError("the longest word can not concatenate all other word");
                return;
            }
        }
        
        // Joins the words with '|' and removes the trailing separator; the list is non-empty here,
        // so at least one character exists to remove.
        StringBuilder sb = new StringBuilder();
        foreach (var item in answers)
        {
            sb.Append(item);
            sb.Append("|");
        }
        sb.Remove(sb.Length - 1, 1);
        dataInfo.ValidWords = sb.ToString();
        // The grid is rebuilt before the labels, and calcuIngredient runs last so the key label
        // shows the new longest word rather than the old key.
        refreshCells();
        RefreshValidWords();
        calcuIngredient(true);
    }

    /// <summary>
    /// 如果一个关卡里 validword列表发生变化，确定新的key怎么算
    /// </summary>
    /// <param name="ui">是否要刷新ui</param>
    private void calcuIngredient(bool ui = false)
    {
        // The new key is the longest answer; with ui false only the data changes and the label
        // keeps its old text.
        dataInfo.Word = ingredient(dataInfo.answers());
        if (ui)
        {
            Text_Word.text = dataInfo.Word;
        }
    }
    #endregion
}

/// <summary>
/// Links one grid cell to its letter and to its position in the answer list (word index, letter
/// index).
/// </summary>
public class CellInfo
{
    public WordCell cell;
    public int wordIndex;
    public int charIndex;
    public char letter;
}
