/*
 * Runs one crossword-style level from load to win. SetupGame runs on every enable and from
 * Display: it clears the board, rebuilds cell_maxtrix from the level data and the PlayerPrefs
 * progress, and lays out one Square per letter. Each finished selection enters through
 * ExcuteSelectedResult, which fills a solved answer, saves progress, records extra words and
 * advances the saved level once every answer is solved. Cell statuses drive hints, the star word
 * and the butterfly seats. Update starts WinAnimation, whose timed calls stage the rewards and
 * buttons; the Next and ad handlers then pay coins and either exit or call Display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AnimationState = Spine.AnimationState;


//界面和游戏逻辑
public class CreateGameLevel : MonoBehaviour {
	/// <summary>
	/// Resting anchored Y of the board during play; HideCrossword, OnShowMap and the exit paths
	/// return CrosswordAreaImage to it, and InitButterfly adds (-433 - 337) = -770, times this
	/// object's local Y scale, to the butterfly's end point while isButterflyShift is set.
	/// </summary>
	public static float CrosswordAreaImagePositionY = -433f;
	/// <summary>
	/// Raised board Y; HideCrossword and ChangingChapter slide to it before switching the play UI
	/// off.
	/// </summary>
	public static float InitCrosswordAreaImagePositionY = 337f;
	private static CreateGameLevel _instance;
	public Text sectionCoinTxt;
	public Picture selectPicPre;
	/// <summary>
	/// Lazily taken from PlayUIManager on first access, so PlayUIManager.Instance must exist by
	/// then; _instance is assigned nowhere else in this class.
	/// </summary>
	public static CreateGameLevel Instance {
		get {
			if (_instance == null) {
				_instance = PlayUIManager.Instance._CreateGameLevel;
			}

			return _instance;
		}
	}

	/// <summary>
	/// One letter slot of the board: wordIndex and charIndex locate it in cell_maxtrix and answers,
	/// letter is the answer character, status decides how it is drawn and whether it is a hint,
	/// star or butterfly target, and square is the UI object made for it in LoadMap.
	/// </summary>
	public class CellInfo {
		public Square square;
		public int wordIndex;
		public int charIndex;
		public CreateGameLevel.CellStatus status;
		public Char letter;
	}

	/// <summary>
	/// A slot starts Empty, turns Hint when a hint or a flown star letter reveals it, and becomes
	/// Filled when its word is solved; Star marks every slot of the star word and StarHint the
	/// configured slots that receive star letters.
	/// </summary>
	public enum CellStatus {
		Filled = 0,
		Hint = 1,
		Empty = 2,
		Star = 3,
		Butterfly = 4,
		StarHint = 5,
	}

	/// <summary>
	/// Answer index to answer text for every solved word; loadDiskLevel refills it from saved
	/// indices, FillAndSaveAndRemoveMap adds to it, and its count against answers.Count decides the
	/// pass.
	/// </summary>
	public Dictionary<int, string> solvedWords = new Dictionary<int, string>();

	/// <summary>
	/// Builds a fresh index-to-answer map of answers whose text is not among the solved values;
	/// e.g. answers [CAT, ACT, TAC] with ACT solved give {0: CAT, 2: TAC}.
	/// </summary>
	public Dictionary<int, string> unsolvedWords () {
		Dictionary<int,string> rs = new Dictionary<int, string>();
		for (int i = 0; i < answers.Count; i ++) {
			if (!solvedWords.ContainsValue(answers[i])) {
				rs.Add(i, answers[i]);
			}
		}

		return rs;
	}

	/// <summary>
	/// Per answer, its letter slots in order, so cell_maxtrix[w][c] is letter c of answers[w];
	/// rebuilt in loadDiskLevel and cleared in clearMap.
	/// </summary>
	public List<List<CellInfo>> cell_maxtrix = new List<List<CellInfo>>();

	public List<string> answers = new List<string>();
	/// <summary>
	/// Extra words found in this level, loaded from and appended to the key_extraWords PlayerPrefs
	/// entry.
	/// </summary>
	public List<string> extraWords = new List<string>();

	private List<List<GameObject>> wordObjects = new List<List<GameObject>>();

	/// <summary>
	/// Words the player already entered, solved answers and extra words alike; a selection found
	/// here is marked Repeat.
	/// </summary>
	public List<string> SelectedWords = new List<string>();

	/// <summary>
	/// Board squares animated out at the end of a level; createCell adds each square whose colour
	/// is not "Transparent".
	/// </summary>
	[HideInInspector]
	public List<GameObject> aniMap = new List<GameObject>();

	/// <summary>
	/// Letter pictures built by InitWords.
	/// </summary>
	[HideInInspector]
	public List<GameObject> aniWords = new List<GameObject>();

	/// <summary>
	/// Scans every cell and returns those in the given status in word order, then letter order; the
	/// hint choice depends on this order.
	/// </summary>
	private List<CellInfo> selectCells (CellStatus status) {
		List<CellInfo> rs = new List<CellInfo>();
		foreach (var sub in cell_maxtrix) {
			
			foreach (var info in sub) {
				
				if (info.status == status) {
					rs.Add(info);
				}
			}
		}

		return rs;
	}

	/// <summary>
	/// A random Empty cell, or null when none are left.
	/// </summary>
	private CellInfo selectAEmptyCell () {
		List<CellInfo> emptyCells = selectCells(CellStatus.Empty);
		if (emptyCells.Count == 0) {
			return null;
		}

		return emptyCells[UnityEngine.Random.Range(0, emptyCells.Count)];
	}

	/// <summary>
	/// True once every answer index is in solvedWords.
	/// </summary>
	private bool passedLevel () {
		return solvedWords.Count == answers.Count;
	}

	/// <summary>
	/// Counts slots whose letter is not shown yet: Empty, Star and StarHint; Hint and Filled slots
	/// are left out.
	/// </summary>
	public int unhintCharCount () {
		return selectCells(CellStatus.Empty).Count + selectCells(CellStatus.Star).Count + selectCells(CellStatus.StarHint).Count;
	}

	public void closeBannerAd () {
		
	}

	/// <summary>
	/// True until the butterfly has been placed for this level; InitButterfly and the guidance path
	/// clear it and clearMap sets it again.
	/// </summary>
	private bool isInitButterSeat = true;

	private int hintIndex = -1;

	/// <summary>
	/// Peak scale reached by a flown star letter in AnimationScaleWord.
	/// </summary>
	[System.NonSerialized]
	public float wordScaleAmplify = 1.5f;

	[System.NonSerialized]
	public float scaleDuration = 1f;

	/// <summary>
	/// Flight time of each star letter in the AnimationStarMove coroutine.
	/// </summary>
	private float pathDuration = 1f;

	[NonSerialized]
	public float hintAniWidth = 260;

	/// <summary>
	/// Size of the butterfly art in square units; GetButterflyScale divides squareSize by it.
	/// </summary>
	private float bufferflySize = 150f;

	[HideInInspector]
	public GameObject butterflyAni;

	[HideInInspector]
	public GameObject lastbutterflyAni;

	/// <summary>
	/// Cell the butterfly sits on or flies to next, chosen by SelectButterflySeat.
	/// </summary>
	private CellInfo butterflyLocation = null;

	/// <summary>
	/// Cell picked by the last hint request.
	/// </summary>
	private CellInfo hintCell = null;

	/// <summary>
	/// Cell the butterfly left on its last move; coin payouts start from its square.
	/// </summary>
	private CellInfo lastbutterflyLocation = null;

	/// <summary>
	/// Word index to that word's remaining Empty cells, only for words that still have any; empty
	/// once no Empty cell is left.
	/// </summary>
	Dictionary<int, List<CellInfo>> butterflySeats = new Dictionary<int, List<CellInfo>>();
	
	/// <summary>
	/// Recomputes isPassGame from the solved count; called right after a word is added so the rest
	/// of that handling sees the new result.
	/// </summary>
	public void CheckGameOver () {
		isPassGame = passedLevel();
	}

	/// <summary>
	/// Builds the Square for one cell: the switch picks background, colour and word image names
	/// from the status, Filled and Hint slots use their letter as the image name, and every variant
	/// starts at alpha 0. The square is then added to aniMap unless its colour is "Transparent",
	/// registered with the theme square list, and linked into cellInfo.square so later code can
	/// restyle it.
	/// </summary>
	private Square createCell (CellInfo cellInfo) {
		Square square = null;

		string squareBg = string.Empty;
		string squareBgColor = string.Empty;
		string word = string.Empty;
		float alpha = 0f;
		float bgAlpha = 0f;
		bool isHint = false;
		switch (cellInfo.status) {
			case CellStatus.Filled:
				squareBg = "WordBg";
				squareBgColor = "Word";
				word = cellInfo.letter.ToString();
				alpha = 0f;
				bgAlpha = 0f;
				break;
			case CellStatus.Empty:
				squareBg = "WordBg";
				squareBgColor = "Empty";
				word = "WordEmpty";
				alpha = 0f;
				bgAlpha = 0f;
				break;
			// A Hint slot keeps the empty background but already shows its letter and is flagged
			// isHint.
			case CellStatus.Hint:
				squareBg = "WordBg";
				squareBgColor = "Empty";
				word = cellInfo.letter.ToString();
				alpha = 0f;
				isHint = true;
				break;
			case CellStatus.Star:
				squareBg = "WordBg";
				squareBgColor = "Star";
				word = "Star";
				alpha = 0f;
				bgAlpha = 0f;
				break;
			case CellStatus.StarHint:
				squareBg = "WordBg";
				squareBgColor = "StarMap";
				word = "MapStar";
				alpha = 0f;
				bgAlpha = 0f;
				break;
		}

		// Instantiates a new Square from the "Square" prefab; LoadMap parents, sizes and positions
		// it.
		square = (GameObject.Instantiate(ResourceManager.LoadObject("Prefab", "Square")) as GameObject).GetComponent<Square>();
		square.transform.localScale = new Vector3(1f, 1f, 1f);
		square.GetComponent<Square>().SquareBg = squareBg;
		square.GetComponent<Square>().SquareBgColor = squareBgColor;
		square.GetComponent<Square>().word = word;
		square.GetComponent<Square>().alpha = alpha;
		square.GetComponent<Square>().bgAlpha = bgAlpha;
		square.GetComponent<Square>().size = squareSize;
		square.isHint = isHint;
		
		if (square.GetComponent<Square>().SquareBgColor != "Transparent") {
			aniMap.Add(square.gameObject);
		}

		cellInfo.square = square;

		MonoSingleton<ThemesUIGamePlay>.Instance.Squares.Add(square.gameObject);
		return square;
	}

	[HideInInspector]
	public GameObject AreaPanel = null;

	[HideInInspector]
	public GameObject CrosswordAreaPanel = null;

	/// <summary>
	/// ExcuteSelectedResult only proceeds while this is true and clears it, so each selection is
	/// handled once.
	/// </summary>
	[HideInInspector]
	public bool isValidSelectedWords = false;

	[HideInInspector]
	public string SelectedWord;

	[HideInInspector]
	public GameObject[] words;

	/// <summary>
	/// True once every answer is solved; Update, SquareAniCoroutine and EnterTheNextLevel read it.
	/// </summary>
	[HideInInspector]
	public bool isPassGame = false;

	/// <summary>
	/// Set when a win starts so that Update counts the pass for CupCount on the next frame.
	/// </summary>
	[HideInInspector]
	public bool isPass = false;

	/// <summary>
	/// Outcome of the last selection; reset to Error before each one and set to Correct, Repeat or
	/// Extra.
	/// </summary>
	public SelectedResult SelectedResult = SelectedResult.Error;

	[HideInInspector]
	public StartingMode mode = StartingMode.Current;

	private float PanelWidth;
	private float PanelHeight;
	public float squareSize;
	/// <summary>
	/// Board anchored Y while the win screen is shown.
	/// </summary>
	private float AreaTranslatedY = -575f;
	private float bottomBorderOffset = 300;
	/// <summary>
	/// Base time unit of the win and exit animations; many delays are multiples of it.
	/// </summary>
	private float winDuration = 0.4f;
	private float squareDuration = 0.5f;
	private const float Ratio = 3.33333f;
	private const float FixedCoefficient = 10f;
	public AnimationCurve curve;
	public AnimationCurve amCurve;
	public AnimationCurve reCurve;
	/// <summary>
	/// Pause between revealing one letter of a solved word and growing its image.
	/// </summary>
	private float mapWaitTimer = 0.2f;
	private float time = 0.3f;
	private float delayTimeStar = 0;
	private float m_Scale = 1f;
	private float flyGoldTimer = 0.8f;
	private bool isOnBufferfly = false;

	/// <summary>
	/// Gaps measured in square units: between word columns, between word rows and between letters.
	/// </summary>
	private float wordHorGapNormalized = 0.8f;
	private float wordVerGapNormalized = 0.4f;
	private float cellGapNormalized = 0.08f;

	/// <summary>
	/// Butterfly speed between cells; butterflyEnSpeed is its speed when flying in from the edge.
	/// </summary>
	private float butterflySpeed = 200f;

	private float butterflyEnSpeed = 300f;

	/// <summary>
	/// While true, the entry flight aims at the board's shifted position; AdsCallBack clears it for
	/// the next level.
	/// </summary>
	public bool isButterflyShift = true;

	/// <summary>
	/// Must be true for Update to start the win; clearMap sets it.
	/// </summary>
	public bool isKeep = true;


	/// <summary>
	/// Places every cell of every answer inside AreaPanel; answers fill column by column, e.g. 6
	/// answers give 2 columns with answers 0 to 2 on the left and 3 to 5 on the right.
	/// </summary>
	private void LoadMap () {
		int defaultSquareSize = 150;

		int maxRowNumber = 4;

		// More than four answers switch to two columns, and rows is the per-column count, e.g. 5
		// answers give ceil(5 / 2) = 3.
		var cols = answers.Count > maxRowNumber ? 2 : 1;
		 var rows = (int)Math.Ceiling((float)answers.Count / cols);
		
		var colsMaxWordLength = new int[cols];
		int sum = 0;
		for (int colIndex = 0; colIndex < cols; colIndex ++) {
			int maxL = 0;
			for (int rowIndex = 0; rowIndex < rows; rowIndex ++) {
				// Finds each column's longest word; Min clamps a short last column, e.g. 5 answers
				// with rows 3 make column 1 read indices 3, 4 and 4.
				int wordIndex = System.Math.Min(answers.Count - 1, colIndex * rows + rowIndex);
				if (maxL < answers[wordIndex].Length) {
					maxL = answers[wordIndex].Length;
				}
			}

			sum += maxL;
			colsMaxWordLength[colIndex] = maxL;
		}

		PanelHeight = AreaPanel.GetComponent<RectTransform>().sizeDelta.y;
		PanelWidth = AreaPanel.GetComponent<RectTransform>().rect.xMax - AreaPanel.GetComponent<RectTransform>().rect.xMin;
		// Board width in square units: every column's longest word, one word gap between columns
		// and (sum - cols) letter gaps, since a column of maxL letters has maxL - 1 gaps. Longest
		// words 5 and 4 give 9 + 0.8 + 7 * 0.08 = 10.36.
		float areaBoundaryWidth = sum + (cols - 1) * wordHorGapNormalized + (sum - cols) * cellGapNormalized;

		// Height in square units: 3 rows give 3 + 2 * 0.4 = 3.8.
		float areaBoundaryHeight = rows + (rows - 1) * wordVerGapNormalized;
		// Largest square that fits both ways, capped at 150; a 900 wide panel with the width above
		// allows 900 / 10.36, about 86.9, unless the height limit is smaller.
		squareSize = Math.Min(defaultSquareSize, Math.Min(PanelWidth / areaBoundaryWidth, PanelHeight / areaBoundaryHeight));

		float CellGap = squareSize * cellGapNormalized;
		float wordHorGap = squareSize * wordHorGapNormalized;
		float wordVerGap = squareSize * wordVerGapNormalized;
		// Leftover space is split evenly so the block is centred vertically and, for two columns,
		// horizontally.
		float verGap = (PanelHeight - squareSize * areaBoundaryHeight) / 2f;
		float horGap = (PanelWidth - squareSize * areaBoundaryWidth) / 2f;
		for (int wordIndex = 0; wordIndex < answers.Count; wordIndex++) {
			var word = answers[wordIndex];
			float kickWidth;
			// With one column each word is centred on its own instead of sharing a left edge.
			if (cols == 1) {
				float wordHorSize = aWordHorSizeNormalized(word);
				kickWidth = (PanelWidth - wordHorSize * squareSize) / 2f; ;
			} else {
				kickWidth = horGap;
			}

			for (int cIndex = 0; cIndex < word.Length; cIndex++)
			{
				// newXIndex is the row and newYIndex the column of this answer; answer 4 with rows
				// 3 sits in row 1 of column 1.
				int newXIndex = wordIndex % rows;
				int newYIndex = wordIndex / rows;
				int xOffSet = 0;
				// Letter slots to the left: the longest-word lengths of earlier columns plus this
				// letter's index.
				for (int index = 0; index < newYIndex; index++) {
					xOffSet += colsMaxWordLength[index];
				}
				xOffSet += cIndex;

				var cellInfo = cell_maxtrix[wordIndex][cIndex];

				Square square = createCell(cellInfo);
				square.transform.SetParent(AreaPanel.transform);
				square.transform.localScale = Vector3.one;
				
				RectTransform rect = square.GetComponent<RectTransform>();
				rect.sizeDelta = Vector2.one * squareSize;
				// Each slot advances by squareSize + CellGap, and each earlier column swaps one
				// letter gap for a word gap, because a column spans maxL * (size + gap) - gap. Y
				// is negative because rows go down from the top margin.
				rect.anchoredPosition = new Vector2(kickWidth + xOffSet * (squareSize + CellGap) + newYIndex * (wordHorGap - CellGap), -(verGap + newXIndex * (wordVerGap + squareSize)));
			}
		}
	}

	/// <summary>
	/// Width of one word in square units; 4 letters give 4 + 3 * 0.08 = 4.24.
	/// </summary>
	float aWordHorSizeNormalized (string word) {
		return word.Length + (word.Length - 1) * cellGapNormalized;
	}

	/// <summary>
	/// 10 - 3.33333 * x, floored at 1; x = 2 gives about 3.33, and x = 3 lands on the floor of 1.
	/// </summary>
	private float ChangeToSpacing (int x) {
		float dim = FixedCoefficient - Ratio * x;
		float minValue = 1f;
		float result = dim > minValue ? dim : minValue;
		return result;
	}
	
	/// <summary>
	/// Makes one Picture per letter of dataInfo.Word from the inactive template, at alpha 0 and
	/// native size, shrunk by 0.05 per letter beyond three (7 letters give 0.8). Each is registered
	/// with aniWords and the theme picture list, and the array is kept in words.
	/// </summary>
	public GameObject[] InitWords () {
		words = new GameObject[dataInfo.Word.Length];
		for(int i = 0; i < dataInfo.Word.Length; i++) {
			words[i] = GameObject.Instantiate(selectPicPre).gameObject;
			words[i].gameObject.SetActive(true);
			
			words[i].GetComponent<Picture>().ImageName = dataInfo.Word[i].ToString();
			words[i].GetComponent<Picture>().alpha = 0;
			
			words[i].GetComponent<Image>().SetNativeSize();
			
			float scale = 1f - (dataInfo.Word.Length - 3) * 0.05f;
			words[i].transform.localScale = new Vector3(scale, scale, scale);
			aniWords.Add(words[i]);
			
			MonoSingleton<ThemesUIGamePlay>.Instance.Pictures.Add(words[i]);
		}
		
		return words;
	}

	public int GetWordLength () {
		return dataInfo.Word.Length;
	}

	/// <summary>
	/// Switches the shuffle, hint and bottle buttons and the common UI clicks together; the lookups
	/// are lazy so this works before Start.
	/// </summary>
	public void SetButtonEnable (bool enable) {
	if (bottomBorder == null) {
			bottomBorder = transform.Find("Root/bottomBorder").gameObject;
		}

		if (ShuffleButtonBackGround == null) {
			ShuffleButtonBackGround = bottomBorder.transform.Find ("ShuffleButtonBackGround").gameObject;
		}

		if (HintButtonBackGround == null) {
			HintButtonBackGround = bottomBorder.transform.Find ("HintButtonBackGround").gameObject;
		}

		CommonUIManager.Instance.EnableClick(enable);

		ShuffleButtonBackGround.GetComponent<Button>().enabled = enable;
		HintButtonBackGround.GetComponent<Button>().enabled = enable;
		PlayUIManager.Instance.bottle.GetComponent<Button>().enabled = enable;

		// Disabling also hides the shuffle background image and clears the hint button's onGui
		// entries; enabling restores only the image.
		if (enable == false) {
			ShuffleButtonBackGround.GetComponent<Image>().enabled = enable;
			
			Common_Expand.onGui(HintButtonBackGround.gameObject).Clear();
		} else {
			ShuffleButtonBackGround.GetComponent<Image>().enabled = enable;
		}
	}

	/// <summary>
	/// True only on the level matching the NoviceGuidance Ng indices, and only while its isNG flag
	/// is still false.
	/// </summary>
	public bool IsNG () {
			return !MonoSingleton<NoviceGuidance>.Instance.isNG &&
			chapterIndex == MonoSingleton<NoviceGuidance>.Instance.NgChapterIndex &&
			sectionIndex == MonoSingleton<NoviceGuidance>.Instance.NgSectionIndex &&
			levelIndex == MonoSingleton<NoviceGuidance>.Instance.NgLevelIndex;
	}

	/// <summary>
	/// Same gate for the star guidance level.
	/// </summary>
	public bool IsStar () {
		return !MonoSingleton<NoviceGuidance>.Instance.isStar &&
		       chapterIndex == MonoSingleton<NoviceGuidance>.Instance.StartChapterIndex &&
		       sectionIndex == MonoSingleton<NoviceGuidance>.Instance.StartSectionIndex &&
		       levelIndex == MonoSingleton<NoviceGuidance>.Instance.StartLevelIndex;
	}

	/// <summary>
	/// The extra-word guidance also needs a non-empty ExtraWordAnswer.
	/// </summary>
	public bool IsExtraWord () {
		return !MonoSingleton<NoviceGuidance>.Instance.isExtraWord &&
		       chapterIndex == MonoSingleton<NoviceGuidance>.Instance.EwChapterIndex &&
		       sectionIndex == MonoSingleton<NoviceGuidance>.Instance.EwSectionIndex &&
		       levelIndex == MonoSingleton<NoviceGuidance>.Instance.EwLevelIndex &&
		       !String.IsNullOrEmpty(ShadeUIManager.Instance.ExtraWordAnswer);
	}

	/// <summary>
	/// Butterfly guidance gate; InitButterfly takes the guided path while it holds.
	/// </summary>
	public bool IsButterflyGuide () {
		return !MonoSingleton<NoviceGuidance>.Instance.isButterfly &&
		       chapterIndex == MonoSingleton<NoviceGuidance>.Instance.BfChapterIndex &&
		       sectionIndex == MonoSingleton<NoviceGuidance>.Instance.BfSectionIndex &&
		       levelIndex == MonoSingleton<NoviceGuidance>.Instance.BfLevelIndex;
	}

	/// <summary>
	/// Letter position of the answer that chooseState expects next; only chooseState advances it.
	/// </summary>
	public int selecteIndex = 0;

	/// <summary>
	/// When func allows it, compares the picture's ImageName with answer letter selecteIndex,
	/// ignoring case, and advances the index on a match; "CAT" with selecteIndex 1 accepts a
	/// picture named "a". selecteIndex must stay below answer.Length.
	/// </summary>
	public bool chooseState (Func<bool> func, string answer, GameObject go) {
		bool isMatch = false;

		if (func.Invoke()) {
			isMatch = go.GetComponent<Picture>().ImageName.ToUpper() == answer[selecteIndex].ToString().ToUpper();

			if (isMatch) {
				selecteIndex = selecteIndex + 1;
			}
		}
		return isMatch;
	}

	/// <summary>
	/// Kills the pulse tween on the cell's Word image without completing it, so the colour stays
	/// where it stopped.
	/// </summary>
	public void HintWordAniStop (CellInfo cellInfo) {
		Image ima = cellInfo.square.transform.Find("Word").GetComponent<Image>();
		ima.DOKill(false);
	}

	public void HintWordAniStop (GameObject go) {
		Image ima = go.transform.Find("Word").GetComponent<Image>();
		ima.DOKill(false);
	}

	public AnimationCurve loop;

	/// <summary>
	/// Loops the Word image colour toward white at alpha 179 forever with the loop curve; each call
	/// draws its own 2 to 4 s period, so several hint letters do not pulse in step.
	/// </summary>
	public void HintWordAnimation (CellInfo cellInfo) {
		float aniTime = UnityEngine.Random.Range(2f, 4f);
		Image ima = cellInfo.square.transform.Find("Word").GetComponent<Image>();
		ima.DOColor(new Color32(255, 255, 255, 179), aniTime).SetLoops(-1).SetEase(loop);
	}

	public void HintWordAnimation (GameObject go) {
		float aniTime = UnityEngine.Random.Range(2f, 4f);

		Image ima = go.transform.Find("Word").GetComponent<Image>();
		ima.DOColor(new Color32(255, 255, 255, 179), aniTime).SetLoops(-1).SetEase(loop);
	}

	/// <summary>
	/// Restyles an existing square to show its letter as a normal word; ExcuteThemes applies it
	/// only when isRefresh is set.
	/// </summary>
	void CreateNonHintWord (CellInfo cellInfo, float bgAlpha, bool isRefresh) {
		Square square = cellInfo.square;
		square.word = cellInfo.letter.ToString();
		square.bgAlpha = bgAlpha;
		square.SquareBgColor = "Word";
		square.isHint = false;
		if (isRefresh) {
			square.ExcuteThemes();
		}
	}

	/// <summary>
	/// First key whose value, upper-cased, equals word, else -1; word itself is not upper-cased, so
	/// callers must pass it in upper case.
	/// </summary>
	public int StartingCharIndex (Dictionary<int, string> collection, string word) {
		int rs = -1;
		foreach (var i in collection.Keys) {
			if (word == collection[i].ToString().ToUpper()) {
				rs = i;
				return rs;
			}
		}

		return rs;
	}

	public AnimationCurve aniBbShowCurve;
	public AnimationCurve aniBbHideCurve;

	/// <summary>
	/// Set by GetNextLevel when the passed level was the last of its section; it picks the section
	/// reward, the package animation and the exit path.
	/// </summary>
	[HideInInspector]
	public bool isLevelMax = false;
	[HideInInspector]
	public bool isSectionMax = false;

	/// <summary>
	/// Reveals one letter: returns at once when no Empty, Star or StarHint slot is left; otherwise
	/// it picks hintCell, shows it through HintController, moves the butterfly art, starts the
	/// pulse and saves the hints.
	/// </summary>
	public void CreateHintWordIndex () {
		var emptyCells = selectCells(CellStatus.Empty);
		var starCells = selectCells(CellStatus.Star);
		var starHints = selectCells(CellStatus.StarHint);
		if (emptyCells.Count + starHints.Count + starCells.Count == 0) {
			return;
		}
		
		// On butterfly levels the chooser also rebuilds the seats, since the hinted slot is
		// leaving the Empty set.
		if (dataInfo.IsButterfly) {
			determineHintWordInButterfly(emptyCells, starCells, starHints);
		} else {
			determineHintWord(emptyCells, starCells, starHints);
		}

		HintController.CreateHintWord(hintCell, "Empty", hintCell.letter.ToString(), 0.2f, true, true);
		HintButterfly();
		HintWordAnimation(hintCell);
		SaveHintWord();
	}

	/// <summary>
	/// Serializes every Hint slot as "answer:charIndex" joined by commas, e.g. "CAT:0,DOG:2"; the
	/// trailing comma is cut when anything was written.
	/// </summary>
	string hintToString () {
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		List<CellInfo> hints = selectCells(CellStatus.Hint);

		List<CellLocation> locations = new List<CellLocation>();

		foreach (var info in hints) {
			sb.Append(answers[info.wordIndex]);
			sb.Append(":");
			sb.Append(info.charIndex);
			sb.Append(",");
		}

		if (sb.Length > 1)
			sb.Remove(sb.Length - 1, 1);
		
		return sb.ToString();
	}

	/// <summary>
	/// Parses "word:index" pairs back; each pair needs a colon and an integer, or indexing and
	/// int.Parse throw.
	/// </summary>
	List<CellLocation> locationsFromString (string str) {
		var strs = str.Split(',');
		List<CellLocation> rs = new List<CellLocation>();
		foreach (var s in strs) {
			var items = s.Split(':');
			CellLocation loc = new CellLocation();
			loc.word = items[0];
			loc.letter_index = int.Parse(items[1]);
			rs.Add(loc);
		}

		return rs;
	}

	/// <summary>
	/// Stores every current Hint slot as its answer text and letter index under key_hintWords;
	/// loadDiskLevel finds the word again through answers.IndexOf.
	/// </summary>
	void SaveHintWord () {
		var hints = selectCells(CellStatus.Hint);
		List<CellLocation> locations = new List<CellLocation>();

		foreach (var info in hints) {
			CellLocation loc = new CellLocation();
			loc.word = answers[info.wordIndex];
			loc.letter_index = info.charIndex;
			locations.Add(loc);
		}

		PlayerPrefs.SetString(key_hintWords, CellLocation.toString(locations));
	}

	/// <summary>
	/// Runs only on butterfly levels with no seats left: shrinks every active Spine animation under
	/// the butterfly's square to 0.3 and moves it into the square's upper-right corner.
	/// </summary>
	void HintButterfly () {
		if (!dataInfo.IsButterfly) {
			return;
		}
		if (butterflySeats.Count != 0) {
			return;
		}
		
		foreach (var skeletonAnimation in butterflyLocation.square.GetComponentsInChildren<SkeletonAnimation>()) {
			if (skeletonAnimation.gameObject.activeInHierarchy)
			{
				skeletonAnimation.transform.localScale = new Vector3(.3f, .3f, .3f);
				// Half the square minus half the scaled art: with squareSize 100, 50 - 150 * 0.3 /
				// 2 = 27.5.
				float bfWidth = squareSize / 2 - bufferflySize * .3f / 2;
				skeletonAnimation.transform.localPosition = new Vector3(bfWidth, bfWidth, 0);
			}
		}
	}

	/// <summary>
	/// The first cell, or null for an empty list; with selectCells order, hints go to the first
	/// open letter of the earliest word.
	/// </summary>
	CellInfo selecteOne (List<CellInfo> cellInfos) {
		if (cellInfos.Count == 0) 
			return null;
			
		return cellInfos[0];
	}

	/// <summary>
	/// Prefers Empty slots, then StarHint slots, then Star slots; with all lists empty hintCell
	/// keeps its old value, which CreateHintWordIndex rules out beforehand.
	/// </summary>
	void determineHintWord(List<CellInfo> emptys, List<CellInfo> stars, List<CellInfo> starHints) {
		if (emptys.Count > 0) {
			hintCell = selecteOne(emptys);
		} else if (starHints.Count > 0) {
			hintCell = selecteOne(starHints);
		} else if (stars.Count > 0) {
			hintCell = selecteOne(stars);
		}
	}

	/// <summary>
	/// Joins the three lists in the same priority, takes the first cell and rebuilds the butterfly
	/// seats.
	/// </summary>
	void determineHintWordInButterfly(List<CellInfo> emptys, List<CellInfo> stars, List<CellInfo> starHints) {

		if (!dataInfo.IsButterfly) {
			return;
		}	

		List<CellInfo> except = new List<CellInfo>();
		except.AddRange(emptys);
		except.AddRange(starHints);
		except.AddRange(stars);

		if (except.Count == 1) {
			hintCell = except[0];
		} else {
			hintCell = selecteOne(except);
		}
	
		InitButterflySeat();
	}

	/// <summary>
	/// Records SelectedWord as an extra word when no level valid word matches it, it has at least
	/// two letters, its lower-case form is in the word bank keyed by its first two letters, and it
	/// was not found before. It then appends to the saved list, raises the total and bottle counts
	/// in PlayerPrefs and plays the bottle animation.
	/// </summary>
	private void AddExtraWord () {
		string[] validWords = dataInfo.ValidWords.Split('|');
		if (validWords.Contain(a => a == SelectedWord)) {
			return;
		}

		if (SelectedWord.Length < 2) {
			return;
		}

		// Banks are keyed by the first two letters; "TEAR" is looked up under "TE".
		string bankKey = SelectedWord.Substring(0, 2);
		if (!MonoSingleton<GameData>.Instance.WordBanks.ContainsKey(bankKey)) {
			return;
		}

		if (MonoSingleton<GameData>.Instance.WordBanks[bankKey].ValidWords.Contains(SelectedWord.ToLower()) && !extraWords.Contains(SelectedWord)) {
			this.SelectedResult = SelectedResult.Extra;
			extraWords.Add(SelectedWord);
			string extraStr = PlayerPrefs.GetString(key_extraWords, string.Empty);
			extraStr = PlaygroundUtil.appendToString(SelectedWord, extraStr);
			PlayerPrefs.SetString(key_extraWords, extraStr);

			AddSelectedWors(SelectedWord);

			MonoSingleton<GameData>.Instance.ExtraWord.ExtraWordTotalCount ++;
			PlayerPrefs.SetInt("ExtraWordsTotalCount", MonoSingleton<GameData>.Instance.ExtraWord.ExtraWordTotalCount);
			MonoSingleton<GameData>.Instance.ExtraWord.ExtraWordCount ++;
			PlayerPrefs.SetInt("ExtraWordCount", MonoSingleton<GameData>.Instance.ExtraWord.ExtraWordCount);
			
			PlayUIManager.Instance.bottle.PlayAddExtraWordAni();
		}
	}

	/// <summary>
	/// Set once the butterfly is gone; on a butterfly level still marked notSolved,
	/// SquareAniCoroutine needs it before releasing the win.
	/// </summary>
	private bool isButterDie;

	/// <summary>
	/// Handles a selected word. While a guidance step is active only the guided answer passes. A
	/// repeat is marked but continues, a non-answer stops here, and an answer solved earlier gets a
	/// shader sweep instead of a fill. A new answer joins solvedWords and SelectedWords, its slots
	/// become Filled, hints and solved indices are saved, and the fill, star and butterfly
	/// animations start.
	/// </summary>
	private void FillAndSaveAndRemoveMap () {
		if (IsExtraWord()) {

			// During extra-word guidance any other word is ignored; a match hides the guide and,
			// after its tween, the top and circular overlays.
			if (ShadeUIManager.Instance.ExtraWordAnswer.ToUpper() != SelectedWord.ToUpper()) {
				return;
			}

			Tween hide = ShadeUIManager.Instance.HideExtraWord();
			hide.OnComplete(()=>
			{
				ShadeUIManager.Instance.HideTopAndCircular();
			});
		}

		// Only marks the result, so a repeated solved answer still reaches the sweep below.
		if (SelectedWords.Contains(SelectedWord)) {
			this.SelectedResult = SelectedResult.Repeat;
		}

		var index = answers.IndexOf(SelectedWord);
		if (index < 0) {
			return;
		}

		Debug.Log(SelectedWord + ",jointed word Index: " + index);
		List<CellInfo> wordCells = cell_maxtrix[index];

		// Sweeps a material copy across each letter 0.15 s apart, ProcessValue 1.3 to -0.1 over
		// 1.5 s; when a sweep ends every letter of the word drops its material.
		if (solvedWords.ContainsValue(SelectedWord)) {
			for(int i = 0; i < wordCells.Count; i++) {
				
				float time = 0.15f * i;
				int j = i;
				Common_Expand.delayCall(this, ()=>{
					Material ma = Instantiate(ResourceManager.LoadObject("Shader", "ShaderMaterial") as Material);
					wordCells[j].square.transform.Find("Word").GetComponent<Image>().material = ma;
					ma.SetFloat("_ProcessValue", 1.3f);
					ma.DOFloat(-.1f, "_ProcessValue", 1.5f).OnComplete(()=>{
						for(int k = 0; k < wordCells.Count; k++)
						{
							wordCells[k].square.transform.Find("Word").GetComponent<Image>().material = null;
						}
					});
				}, time);
			}
			return;
		}

		if (IsNG()) {
			string ngAnswer = ShadeUIManager.Instance.answer;
			
			// An empty guided answer bumps isHideFlag and stops here once the flag reaches 2.
			if(ngAnswer.Length < 1)
			{
				ShadeUIManager.Instance.isHideFlag ++;
				if (ShadeUIManager.Instance.isHideFlag >= 2)
				{
					return;
				}
			}

			if (ngAnswer.ToUpper() != SelectedWord.ToUpper()) {
				return;
			}

			Tween NG = ShadeUIManager.Instance.HideNg();
			NG.OnComplete(()=>{
                ShadeUIManager.Instance.HideTopAndCircular();
                ShadeUIManager.Instance.HideShade();
			});
		}

		if (IsStar()) {
			string starAnswer = ShadeUIManager.Instance.StarAnswer;
			if (starAnswer.ToUpper() != SelectedWord.ToUpper()) {
				return;
			}
			
			Tween star = ShadeUIManager.Instance.HideStar();
			star.OnComplete(() =>
			{
                ShadeUIManager.Instance.HideTopAndCircular();
                ShadeUIManager.Instance.HideShade();
            });
		} 
		
		// Both collections must change before CheckGameOver so isPassGame already counts this word
		// when SquareAniCoroutine reaches its last letter.
		solvedWords.Add(index, SelectedWord);

		SelectedWords.Add(SelectedWord);

		CheckGameOver();

		this.SelectedResult = SelectedResult.Correct;

		GameData.Dic_AddSolvedWord(SelectedWord);
		
		// Fills each slot, stops any hint pulse on it, and notes when the butterfly sat in this
		// word so ExcuteButterflyMove pays it out.
		for (int i = 0; i < wordCells.Count; i++) {
			var info = wordCells[i];
			info.status = CellStatus.Filled;
			HintWordAniStop(info);

			if (info == butterflyLocation) {
				isOnBufferfly = true;
			}
		}
		
		// Hint slots in this word are Filled now, so saving again drops them from storage.
		SaveHintWord();
		
		// Solving the star word also flies its letters to the StarHint slots and stores the
		// completion flag.
		if (index == _starWordIndex && dataInfo.IsStar) {
			StartCoroutine(SquareAniCoroutine(wordCells, SelectedWord));
			AnimationStarMove();
			starComplete = true;
			PlayerPrefs.SetString(key_isStarComplete, "1");
		} else {
			StartCoroutine(SquareAniCoroutine(wordCells, SelectedWord));
		}
		
		// Seats are rebuilt after the fill so solved slots stop being butterfly targets.
		InitButterflySeat();
		ExcuteButterflyMove();
		
		// Stores solved answer indices, not texts.
		PlayerPrefs.SetString(key_solved_word, PlaygroundUtil.IntListToString(solvedWords.Keys.ToList()));
	}

	/// <summary>
	/// Index of the star word in answers, or -1; set in loadDiskLevel.
	/// </summary>
	int _starWordIndex = -1;

	void AddSelectedWors (string word) {
		SelectedWords.Add(word);
	}

	/// <summary>
	/// StarHint slots configured by the level, in starHintLocation order.
	/// </summary>
	List<CellInfo> _configgedStartHintCells = new List<CellInfo>();

	/// <summary>
	/// For each configured slot still in StarHint, spawns a temporary Picture over the star word
	/// letter with the same list position, so slot i takes star letter i; copies are sized to
	/// squareSize and destroyed after 2 s before the flight coroutine starts.
	/// </summary>
	void AnimationStarMove()
	{
		Dictionary<CellInfo, GameObject> PSs = new Dictionary<CellInfo, GameObject>();
		var cells = cell_maxtrix[_starWordIndex];
		
		for (int i = 0; i < _configgedStartHintCells.Count; i++)
		{
			if (_configgedStartHintCells[i].status != CellStatus.StarHint) {
				continue;
			}

			var startInfo = _configgedStartHintCells[i];
			// Pairing by position means starHintLocation may not list more slots than the star
			// word has letters.
			var info = cells[i];
			GameObject tempPS = Instantiate(ResourceManager.LoadObject("Prefab", "Picture") as GameObject);
			tempPS.transform.SetParent(info.square.transform.parent.parent);
			tempPS.transform.position = info.square.transform.Find("Word").transform.position;
			tempPS.transform.localScale = new Vector3(1, 1, 1);
			tempPS.GetComponent<Picture>().sizeHeight = squareSize;
			tempPS.GetComponent<Picture>().isStarLetter = true;
			tempPS.GetComponent<Picture>().ImageName = cells[i].letter.ToString();

			PSs.Add(startInfo, tempPS);

			GameObject.Destroy(tempPS, 2f);
		}

		StartCoroutine(AnimationStarMove(PSs));
	}

	/// <summary>
	/// Flies each copy along a three-point path through the midpoint to its slot, 0.2 s apart, with
	/// a scale pulse; on arrival a slot that is not Filled becomes Hint, starts pulsing and is
	/// saved. Copies already destroyed are skipped.
	/// </summary>
	IEnumerator AnimationStarMove(Dictionary<CellInfo, GameObject> collection)
	{
		foreach (var cellinfo in collection.Keys) {
			var letterCopy = collection[cellinfo];
			if (letterCopy == null) {
				continue;
			}

			GameObject target = cellinfo.square.transform.Find("Word").gameObject;
			Vector3[] path = new Vector3[3];
			path[0] = letterCopy.transform.position;
			path[2] = target.transform.position;
			path[1] = (path[0] + path[2]) / 2f;
			letterCopy.transform.DOPath(path, pathDuration, PathType.CatmullRom).OnComplete(()=>
			{
				if (cellinfo.status == CellStatus.Filled) {
					return;
				}
				HintController.CreateHintWord(cellinfo, "Empty", cellinfo.letter.ToString(), 0.2f, true, true);
				cellinfo.status = CellStatus.Hint;
				HintWordAnimation(cellinfo);
				SaveHintWord();
			});

			AnimationScaleWord(letterCopy, wordScaleAmplify, pathDuration);
			yield return new WaitForSeconds(0.2f);
		}
	}

  
	/// <summary>
	/// Reveals a solved word letter by letter: letter image, blast, background fade and jump, then
	/// after mapWaitTimer a 0.18 s (time * 0.6) scale up of the Word image. The last letter may
	/// reopen the guidance and, on a passed level, decides whether the win may start.
	/// </summary>
	IEnumerator  SquareAniCoroutine (List<CellInfo> collection, string word) {
		for (int i = 0; i < collection.Count; i++)
		{
			GameObject item = collection[i].square.gameObject;
			SetLetter(item, word[i].ToString(), 0f, 1f, true);
			CreatePSBlast(item);
			item.GetComponent<Square>().GetComponent<Image>().DOFade(1f, squareDuration);
			// Shrinks the image only when it is at full size, so the scale up shows; an image
			// mid-animation keeps its scale.
			if(item.transform.Find("Word").localScale == Vector3.one)
			{
				item.transform.Find("Word").localScale = Vector3.zero;
			}
			CreateUtil.mapJump(item);
			item.GetComponent<Square>().alpha = 1f;
			item.GetComponent<Square>().bgAlpha = 1f;
			yield return new WaitForSeconds(mapWaitTimer);
			Tweener tween = item.transform.Find("Word").DOScale(1f, time * 0.6f).SetEase(Ease.InSine);
			// The last letter reopens the guide overlay while isHideFlag is below 2.
			if(tween != null && ShadeUIManager.Instance.isHideFlag < 2 && i == collection.Count - 1)
			{
				tween.OnComplete(()=>
				{
					ShadeUIManager.Instance.ShowNg ();
				});
			}
			if(isPassGame && i == collection.Count - 1)
			{
				PlayUIManager.Instance.isWinStart = true;
				tween.OnComplete(()=>
				{
					// finishPassTailAnim is set here when the level has no butterfly, was not
					// loaded as notSolved, or is still notSolved with no seats and the butterfly
					// already gone; otherwise ButterflyDie or its callback sets it later.
					if(!dataInfo.IsButterfly || recordState != State.notSolved || (dataInfo.IsButterfly && _state == State.notSolved && butterflySeats.Count == 0 && isButterDie))
					{
						finishPassTailAnim = true;
					}	
				});
			}
		}
	}

	/// <summary>
	/// CupCount counts passes in a chapter after CupCharpterIndex or from CupSectionIndex on;
	/// WinAnimation reads it for the cup panel.
	/// </summary>
	private int CupCharpterIndex;
	private int CupSectionIndex = 1;
	private int CupCount;
	/// <summary>
	/// Per frame: counts a cup pass one frame after a win starts, starts the win once the level is
	/// passed, the solve animation is done and isKeep holds, and handles the TestConsole direct
	/// win.
	/// </summary>
	public void Update () {
		if (isPassGame && isPass) {
			if (chapterIndex > CupCharpterIndex || sectionIndex >= CupSectionIndex){
				CupCount += 1;
				Debug.Log("点赞内容："+CupCount);
			}
			isPass = false;
		}

		if (isPassGame && finishPassTailAnim && isKeep) {
			finishPassTailAnim = false;
			isPass = true;
			
			// A 2 s lock under "win" stops LevelPass and WinAnimation from running twice;
			// finishPassTailAnim is already cleared, so a locked trigger is dropped.
			if (Common_Expand.isTimeLock("win", 2f)) {
				return;
			}

			MonoSingleton<WordsManager>.Instance.LevelPass();
			WinAnimation();
		}

		// Forces a pass and saves the move on; the win itself follows next frame through the block
		// above.
		if (MonoSingleton<TestConsole>.Instance.directWin) {
			MonoSingleton<TestConsole>.Instance.directWin = false;
			isPassGame = true;
			finishPassTailAnim = true;
			isKeep = true;
			EnterTheNextLevel();
		}
	}

	/// <summary>
	/// Spawns a pooled blast effect at the square, drawn at sorting order 4.
	/// </summary>
	void CreatePSBlast (GameObject parent) {
		Transform ps_blast = PoolMaster.GetInstance().SpawnItem(PoolType.PSBlast, parent.transform.position, Quaternion.identity);
		ps_blast.transform.localScale = Vector3.one;
		ps_blast.GetComponent<Renderer>().sortingOrder = 4;
	}

	/// <summary>
	/// A copy at rest grows to endValue with curve; one already scaled is stopped and pulses to
	/// endValue and back to 1, each in half of duration.
	/// </summary>
	private void AnimationScaleWord (GameObject square, float endValue, float duration) {
		if (square.transform.localScale == Vector3.one) {
			square.transform.DOScale(endValue, duration).SetEase(curve);
		} else {
			square.transform.DOKill(false);
			square.transform.DOScale(endValue, duration/2).SetEase(amCurve).OnComplete(()=>{
				square.transform.DOScale(1f, duration / 2).SetEase(amCurve);
			});
		}
	}

	/// <summary>
	/// Flies the butterfly along a world-space spline; on arrival it counts as landed and the
	/// looping "xh" animation is queued after the current one.
	/// </summary>
	private void AnimationPathWord (GameObject square, Vector3[] path, float duration) {
		SkeletonAnimation skeletonAnimation = butterflyAni.GetComponent<SkeletonAnimation>();
		square.transform.DOPath(path, duration, PathType.CatmullRom).OnComplete(()=>{
			isButterflyfall = true;
			skeletonAnimation.AnimationState.AddAnimation(0, "xh", true, 0f);
		});
	}

	/// <summary>
	/// Same as AnimationPathWord along a local-space path.
	/// </summary>
	private void AnimationLocalPathWord (GameObject square, Vector3[] path, float duration) {
		square.transform.DOLocalPath(path, duration, PathType.CatmullRom).OnComplete(()=>{
			isButterflyfall = true;
			butterflyAni.GetComponent<SkeletonAnimation>().AnimationState.AddAnimation(0, "xh", true, 0f);
		});
	}

	private void AnimationPathButterfly (GameObject square, Vector3[] path, float duration) {
		square.transform.DOPath(path, duration, PathType.CatmullRom).OnComplete( ()=> {
			isButterflyfall = true;
			butterflyAni.GetComponent<SkeletonAnimation>().AnimationState.AddAnimation(0, "xh", true, 0f);
		});
	}

	/// <summary>
	/// Changes only the background alpha and colour; the letter image stays.
	/// </summary>
	void CreateWord (GameObject square, float bgAlpha, bool isRefresh) {
		square.GetComponent<Square>().bgAlpha = bgAlpha;
		square.GetComponent<Square>().SquareBgColor = "Word";
		if (isRefresh) {
			square.GetComponent<Square>().ExcuteThemes();
		}
	}

	/// <summary>
	/// Sets letter image, both alphas and the "Word" colour; ExcuteThemes applies them only when
	/// isRefresh is set.
	/// </summary>
	void SetLetter (GameObject square, string letter, float bgAlpha, float alpha, bool isRefresh) {
		square.GetComponent<Square>().word = letter;
		square.GetComponent<Square>().bgAlpha = bgAlpha;
		square.GetComponent<Square>().alpha = alpha;
		square.GetComponent<Square>().SquareBgColor = "Word";
		if (isRefresh) {
			square.GetComponent<Square>().ExcuteThemes();
		}
	}

	/// <summary>
	/// True when the passed level was the stored solved level; taken in EnterTheNextLevel before
	/// progress moves and read by challengeFive to add a star.
	/// </summary>
	private bool NewLevel = false;

	/// <summary>
	/// Set when the solve animation, and on butterfly levels the butterfly, is done; Update
	/// consumes it to start the win.
	/// </summary>
	private bool finishPassTailAnim = false;

	private LvHintController _hintCon;

	private CreateLvUtil _createUtil;

	/// <summary>
	/// Lazily gets or adds CreateLvUtil on this object.
	/// </summary>
	public CreateLvUtil CreateUtil {
		get {
			if (_createUtil == null) {
				_createUtil = gameObject.GetComponentOrAdd<CreateLvUtil>();
			}

			return _createUtil;
		}
	}

	public LvHintController HintController {
		get {
			if (_hintCon == null) {
				_hintCon = gameObject.GetComponentOrAdd<LvHintController>();
			}

			return _hintCon;
		}
	}

	/// <summary>
	/// 金币飞行到银行
	/// </summary>
	/// <param name="endCall">End call.</param>
	/// <param name="coinObjectCount">Coin object count.</param>
	/// <param name="newSortingOrder">New sorting order.</param>
	public IEnumerator FlyCoinsToPiggyBank (System.Action endCall = null, int coinObjectCount = 10, int newSortingOrder = 3) {
		// Coins leave startOffP one per interval and fly to dest; popupCoin holds when the piggy
		// balance already equals overFlowAmount, and then each coin dips below dest and flies out
		// again.
		int balance = MonoSingleton<PiggyBankManager>.Instance.balance;
		bool popupCoin = balance == MonoSingleton<PiggyBankManager>.Instance.PiggyBankConfig.overFlowAmount;

		GameObject go = ResourceManager.LoadObject("Prefab", "CoinImage") as GameObject;
		int index = 0;
		// One fire effect follows the spawn point and is moved onto each new coin as it appears.
		Transform startFS = PoolMaster.GetInstance().SpawnItem(PoolType.PSFire, startOffP.position, Quaternion.identity);
		startFS.GetComponent<Renderer>().sortingOrder = newSortingOrder + 1;
		Tween tween = null;

		for (int i = 0; i < coinObjectCount; i++) {
			Debug.Log("i is i:  " + i);
			FlyCoin flyCoin = new FlyCoin();
			GameObject coin = Instantiate(go);
			coin.transform.SetParent(startOffP);
			// Coins fan out across goldExtend.x with about 20 units of jitter, e.g. 12 coins over
			// 360 units land 30 apart; their height follows goldInitCurve.
			float x = i * goldExtend.x / coinObjectCount + UnityEngine.Random.RandomRange(-20, 20);

			float y = goldInitCurve.Evaluate((float)i / coinObjectCount) * goldExtend.y + UnityEngine.Random.RandomRange(-20, 20);

			coin.transform.localPosition = new Vector3(x, y, 0);
			coin.transform.localScale = Vector3.one * 0.8f;
			coin.AddComponent<Canvas>().overrideSorting = true;
			coin.GetComponent<Canvas>().sortingOrder = newSortingOrder;

			flyCoin.coin = coin;

			startFS.transform.position = coin.transform.position;

			Vector3[] flyPath;
			float duration;

			if (!popupCoin) {
				flyPath = new Vector3[2];
				flyPath[0] = coin.transform.position;
				flyPath[1] = dest.position;

				// Duration is path length over speed; 400 units at 800 per second take 0.5 s.
				duration = Vector3.Distance(flyPath[0], flyPath[1]) / speed;
			} else {
				// Overshoot path: 50 units below dest, then out again by the first leg's length in
				// a direction turned 120 to 175 degrees from straight up.
				flyPath = new Vector3[3];
				flyPath[0] = coin.transform.position;
				flyPath[1] = dest.position + Vector3.down * 50;
				Vector3 direction = flyPath[1] - flyPath[0];
				Vector3 rand = Common_Expand.rotateZ(new Vector3(0, 1), UnityEngine.Random.Range(120, 175));
				flyPath[2] = rand * Vector3.Distance(flyPath[1], flyPath[0]) + flyPath[1];

				duration = (Vector3.Distance(flyPath[0], flyPath[1]) + Vector3.Distance(flyPath[1], flyPath[2])) / speed;
			}
				
			flyCoin.path = flyPath;
			flyCoin.duration = duration;
			flyCoin.sortOrder = newSortingOrder;
			yield return new WaitForSeconds(interval);

			Transform psFire = PoolMaster.GetInstance().SpawnItem(PoolType.PSFire, flyCoin.coin.transform.position, Quaternion.identity);
			PoolMaster.GetInstance().SetFollowTarget(psFire, flyCoin.coin.transform);
			psFire.localScale = Vector3.one;
			psFire.GetComponent<Renderer>().sortingOrder = flyCoin.sortOrder + 1;

			// Every tween waits idleDuration first; an overshooting coin shrinks over only the
			// first half of its flight.
			tween = flyCoin.coin.transform.DOPath(flyCoin.path, flyCoin.duration, PathType.CatmullRom).SetDelay(idleDuration).SetEase(Ease.Linear);
			if (!popupCoin) {
				flyCoin.coin.transform.DOScale(0.6f, flyCoin.duration).SetDelay(idleDuration);
			} else {
				flyCoin.coin.transform.DOScale(0.6f, flyCoin.duration / 2).SetDelay(idleDuration);
			}

			// The counter starts at 0 and is read before it is bumped, so endCall runs with the
			// last of the coinObjectCount completions.
			tween.OnComplete(() => {
				Debug.Log("index: " + index);
				Destroy(flyCoin.coin.gameObject);

				if (index == coinObjectCount - 1 && endCall != null) {
					endCall();
				}

				index++;
			});
				
			// Sound, shake and collect happen when a coin reaches the bank: after idleDuration
			// plus the whole flight, or half of it for overshooting coins.
			float startToDest;
			if (popupCoin) {
				startToDest = duration / 2;
			} else {
				startToDest = duration;
			}

			Function.delayCall(() => {
				MonoSingleton<LevelSounds>.Instance.PlayAudio("gold_got");
			}, idleDuration + startToDest);

			// The bank shakes for every even coin and the last one; only the first coin triggers
			// collect with the balance read at the start.
			if (i % 2 == 0 || i == coinObjectCount - 1) {
				Function.delayCall(() => {
					CommonUIManager.Instance.PiggyBankIcon.shake();
					Debug.Log("");
				}, idleDuration + startToDest);

				if (i == 0) {
					Function.delayCall(() => {
						CommonUIManager.Instance.PiggyBankIcon.collect(balance);
					}, idleDuration + startToDest);
				}
			}
		}
	}

	/// <summary>
	/// One flying coin's object, path, duration and sort order.
	/// </summary>
	private class FlyCoin {
		public GameObject coin;
		public Vector3[] path;
		public float duration;
		public float coinValue;
		public int sortOrder;
	}

	/// <summary>
	/// Indices of the level on screen; set in loadDiskLevel, -1 after clearMap.
	/// </summary>
	public int chapterIndex;

	public int sectionIndex;

	public int levelIndex;

	/// <summary>
	/// Last level index of the section and last section index; GetNextLevel compares against them.
	/// </summary>
	private int levelMaxIndex;

	private int SectionMaxIndex;

	public GameLevel dataInfo;

	/// <summary>
	/// PlayerPrefs keys for this level's progress, built by LevelDataDao from the three indices.
	/// </summary>
	private string key_solved_word;
	private string key_mapV;
	private string key_extraWords;
	private string key_hintWords;
	private string key_isStarComplete;
	private string key_state;

	/// <summary>
	/// Hides the letter template and lazily finds the win UI objects under PlayUIManager's root.
	/// </summary>
	void Start () {
		selectPicPre.gameObject.SetActive(false);

		if (CrosswordAreaImage == null) {
			CrosswordAreaImage = PlayUIManager.Instance.transform.Find("Root/CrosswordAreaImage").gameObject;
		}

		if (ShuffleCenterPostion == null) {
			ShuffleCenterPostion = PlayUIManager.Instance.transform.Find("Root/ShuffleCenterPostion").gameObject;

			//适配PAD
			if (Screen.width == 1536 && Screen.height == 2048) {
    			// Only this exact screen size moves the shuffle area to a fixed anchored Y.
    			ShuffleCenterPostion.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 242);
			}
		}

		if (NextButton == null) {
			NextButton = PlayUIManager.Instance.transform.Find("Root/NextButton").gameObject;
		}

		if (SectionCoinImage == null) {
			SectionCoinImage = PlayUIManager.Instance.transform.Find("Root/SectionCoinImage").gameObject;
		}

		if (AdsButton == null)
			AdsButton = PlayUIManager.Instance.transform.Find("Root/AdsButton").gameObject;

		if (GoldAdsButton == null) {
			GoldAdsButton = PlayUIManager.Instance.transform.Find("Root/GoldAdsButton").gameObject;
		}

		if (CountDown == null) {
            CountDown = PlayUIManager.Instance.transform.Find("Root/CountDown").gameObject;
		}

		if (TripleGoldImage == null) {
			TripleGoldImage = PlayUIManager.Instance.transform.Find("Root/TripleGoldImage").gameObject;
		}
	}

	/// <summary>
	/// Hides the five-level gift and star frame whenever this screen is disabled.
	/// </summary>
	private void OnDisable () {
		Gift.SetActive(false);
		_starsFrame.gameObject.SetActive(false);
	}

	/// <summary>
	/// Every enable rebuilds the level from the saved state.
	/// </summary>
	private void OnEnable () {
		SetupGame();
	}

	public AnimationCurve FlyGoldCurve;

	private GameObject TripleGoldImage;

	private GameObject ShuffleButtonBackGround;

	private GameObject HintButtonBackGround;

	private GameObject pieImage;

	private GameObject robImage;

	private GameObject CrosswordAreaImage;

	private GameObject ShuffleCenterPostion;

	private GameObject NextButton;

	private GameObject AdsButton;

	private GameObject GoldAdsButton;

	private GameObject SectionCoinImage;

	[SerializeField]
	private Image _coin3xHint;

	/// <summary>
	/// Hides the coin collect object and loads the GamePlayCacheDebug asset that loadDiskLevel
	/// fills.
	/// </summary>
	void Awake() {
		coinCollect.SetActive(false);
		_gamePlayCacheDebug = Resources.Load<GamePlayCacheDebug>("GamePlayCacheDebug");
	}

	/// <summary>
	/// Destroys every square and picture, returns the butterfly to the pool and resets all
	/// per-level fields, flags, indices and keys, so loadDiskLevel starts from a blank board; the
	/// indices stay -1 until it reads them.
	/// </summary>
	private void clearMap () {
        if (AreaPanel != null) {
            foreach (Square item in AreaPanel.transform.GetComponentsInChildren<Square>()) {
                Destroy(item.gameObject);
            }
        }
            

		if (butterflyAni != null) {
			MonoSingleton<GameObjectPool>.Instance.CollectObject(butterflyAni);
		}

		foreach (Picture item in this.GetComponentsInChildren<Picture>()) {
			Destroy(item.gameObject);
		}

		_configgedStartHintCells.Clear();
		words = null;
		_starWordIndex = -1;
		SelectedWord = string.Empty;
		SelectedWords.Clear();
		solvedWords.Clear();
		cell_maxtrix.Clear();
		isValidSelectedWords = false;
		isPassGame = false;
		isValidSelectedWords = false;
		butterflySeats.Clear();
		butterflyLocation = null;
		lastbutterflyLocation = null;
		isInitButterSeat = true;
		isOnBufferfly = false;
		butterflyAni = null;
		this.SelectedResult = SelectedResult.Error;
		chapterIndex = -1;
		sectionIndex = -1;
		levelIndex = -1;
		levelMaxIndex = -1;
		SectionMaxIndex = -1;
		mode = StartingMode.Current;
		aniMap.Clear();
		isLevelMax = false;
		isSectionMax = false;
		key_solved_word = string.Empty;
		key_mapV = string.Empty;
		key_extraWords = string.Empty;
		key_hintWords = string.Empty;
		isCurrent = false;
		aniWords.Clear();
		
		isButterflyfall = false;
		isButterDie = false;
		finishPassTailAnim = false;
		isKeep = true;
		isNextLock = false;
	}

	public ExtraGameSwitch GameSwitch;

	private bool isNextLock = false;

	/// <summary>
	/// State as loaded from PlayerPrefs, left alone while _state may change; SquareAniCoroutine
	/// uses it so a replayed level does not wait for the butterfly.
	/// </summary>
	private State recordState;

	/// <summary>
	/// Saved extra words join SelectedWords so finding one again counts as a repeat.
	/// </summary>
	private void AddExtraToSelectedWords () {
		foreach (var subw in extraWords) {
			AddSelectedWors(subw);
		}
	}

	/// <summary>
	/// Entry point after a selection: runs only when it was flagged valid and is not empty, clears
	/// the flag, resets the result to Error and lets FillAndSaveAndRemoveMap and AddExtraWord set
	/// Correct, Repeat or Extra. A winning word locks WordsManager and saves the move to the next
	/// level.
	/// </summary>
	public void ExcuteSelectedResult () {
		if (isValidSelectedWords == false) {
			return;
		}

		if (SelectedWord == string.Empty) {
			return;
		}
		
		isValidSelectedWords = false;

		this.SelectedResult = SelectedResult.Error;
		FillAndSaveAndRemoveMap();
		AddExtraWord();

		if (isPassGame) {
			MonoSingleton<WordsManager>.Instance.isLock = true;
			EnterTheNextLevel();
		}
	}

	public AnimationCurve GoldFlyEaseFunction;

    [Header ("coin fly to pig bank")]
	public Transform startOffP;
	public Transform dest;
	public AnimationCurve goldInitCurve;
	public GameObject coinCollect;
	/// <summary>
	/// Guards the +50 ad button against a second press; reset whenever the button is shown.
	/// </summary>
	private bool isGoldAdsClicked;

	private float goldToPigDur = 0.6f;

	/// <summary>
	/// Width and height over which FlyCoinsToPiggyBank spreads its coins.
	/// </summary>
	public Vector2 goldExtend = new Vector2(360f, 50f);

	/// <summary>
	/// Wait before each coin moves, the gap between spawns, and coin speed in units per second.
	/// </summary>
	public float idleDuration = 0.12f;

	public float interval = 0.01f;

	public float speed = 800;


	/// <summary>
	/// Saves progress for a passed level; NewLevel is taken first because it compares against
	/// solvedLevel, which this method may move, and the hint list is dropped since the level is
	/// done.
	/// </summary>
	private void EnterTheNextLevel () {
		NewLevel = LevelIsNew();

		if (!isPassGame) {
			return;
		}
		
		int nextChpaterIndex = -1;
		int nextSectionIndex = -1;
		int nextLevelIndex = -1;
		
		bool isLast = false;
		
		PlayerPrefs.DeleteKey(key_hintWords);
		GetNextLevel(out nextChpaterIndex, out nextSectionIndex, out nextLevelIndex, out isLast);
		// On the last level of the last chapter the state becomes solved only while the finish
		// value is below the last level's value; the finish is recorded either way.
		if (isLast) {
			if (MonoSingleton<GameData>.Instance.FinishLvValue < MonoSingleton<GameData>.Instance.GetLastLvValue()) {
				isCurrent = true;
				_state = State.solved;
				PlayerPrefs.SetString(key_state, "solved");
			}
			MonoSingleton<GameData>.Instance.FinishLv(chapterIndex, sectionIndex, levelIndex);
		} else {
			MonoSingleton<GameData>.Instance.FinishLv(chapterIndex, sectionIndex, levelIndex);
			MonoSingleton<GameData>.Instance.SetCurrentLv(nextChpaterIndex, nextSectionIndex, nextLevelIndex);
			// When the passed level is not behind the solved frontier, its state becomes solved,
			// the next level is stored as notSolved if it loads, and its indices and chapter,
			// section and level names become the new solved level.
			if (CheckCurrentLevel()) {
				isCurrent = true;
				_state = State.solved;
				PlayerPrefs.SetString(key_state, "solved");
				GameLevel cur = ResourceManager.LoadGameLevel(nextChpaterIndex, nextSectionIndex, nextLevelIndex);
				if (cur != null) {
					PlayerPrefs.SetString(LevelDataDao.KeyState(nextChpaterIndex, nextSectionIndex, nextLevelIndex), "notSolved");
				}
                string currentChapterName = MonoSingleton<GameData>.Instance.runtimeChapters[nextChpaterIndex].chapter.ChapterName;
                string currentSectioName = MonoSingleton<GameData>.Instance.runtimeChapters[nextChpaterIndex].chapter.Sections[nextSectionIndex];
                MonoSingleton<GameData>.Instance.SetSovledLv(nextChpaterIndex, nextSectionIndex, nextLevelIndex);
                MonoSingleton<GameData>.Instance.SetSovledChapterAndSectionName(currentChapterName, currentSectioName);
				string currentLvName = MonoSingleton<GameData>.Instance.runtimeChapters[nextChpaterIndex].sections[nextSectionIndex].lvs[nextLevelIndex].name;
				MonoSingleton<GameData>.Instance.SetSovledLvName(currentLvName);
			}
		}
	}

	/// <summary>
	/// Next level in the section, else first of the next section, else first of the next chapter;
	/// past the last chapter isLast is set and the indices stay -1. Level 4 of max 4, section 2 of
	/// max 2, chapter 0 of 3 chapters give 1, 0, 0 and set isLevelMax and isSectionMax.
	/// </summary>
	private void GetNextLevel (out int nextChpaterIndex, out int nextSectionIndex, out int nextLevelIndex, out bool isLast) {
		nextChpaterIndex = -1;
		nextSectionIndex = -1;
		nextLevelIndex = -1;
		isLast = false;
		
		if (levelIndex < levelMaxIndex) {
			nextChpaterIndex = chapterIndex;
			nextSectionIndex = sectionIndex;
			nextLevelIndex = levelIndex + 1;
		} else if (levelIndex == levelMaxIndex) {
			isLevelMax = true;
			if (sectionIndex < SectionMaxIndex) {
				nextChpaterIndex = chapterIndex;
				nextSectionIndex = sectionIndex + 1;
				nextLevelIndex = 0;
			} else if (sectionIndex == SectionMaxIndex) {
				isSectionMax = true;
				if (chapterIndex < MonoSingleton<GameData>.Instance.runtimeChapters.Count - 1) {
					nextChpaterIndex = chapterIndex + 1;
					nextSectionIndex = 0;
					nextLevelIndex = 0;
				} else {
					isLast = true;
				}
			}
		}
	}

	/// <summary>
	/// True unless the chapter, section or level index is below the matching solvedLevel index;
	/// each index is compared on its own.
	/// </summary>
	private bool CheckCurrentLevel () {
		if (chapterIndex < MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex) {
			return false;
		}
		if (sectionIndex < MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex) {
			return false;
		}
		if (levelIndex < MonoSingleton<GameData>.Instance.solvedLevel.LevelIndex) {
			return false;
		}

		return true;
	}

	
	/// <summary>
	/// Tries the butterfly launch on every render; InitButterfly's guards make it act once per
	/// level.
	/// </summary>
	private void OnRenderObject () {
		InitButterfly();
	}

	/// <summary>
	/// Launches the butterfly once SetupGame has picked butterflyLocation. On the butterfly
	/// guidance level it waits for ShadeUIManager to report "OK", then marks the guidance done,
	/// takes the guided cell and adopts the guide's butterfly as landed. Otherwise it spawns a
	/// pooled butterfly, scales it to the squares and flies it in.
	/// </summary>
	void InitButterfly () {
		if (!dataInfo.IsButterfly) {
			return;
		}
		
		if (butterflyLocation == null) {
			return;
		}

		if (IsButterflyGuide()) {
			if (ShadeUIManager.Instance.OKBf == "OK") {
				MonoSingleton<NoviceGuidance>.Instance.isButterfly = true;
				PlayerPrefs.SetInt("isButterfly", 1);
				butterflyLocation = cell_maxtrix[MonoSingleton<NoviceGuidance>.Instance.butterflyWordIndex][MonoSingleton<NoviceGuidance>.Instance.butterflyLetterIndex];
				isInitButterSeat = false;
				isButterflyfall = true;

				butterflyAni = ShadeUIManager.Instance.butterflyAni;
			}
			
			return;
		}
		
		if (isInitButterSeat) {
			GameObject prefab = ResourceManager.LoadObject("Prefab", "ButterflyAnimation") as GameObject;
			bool isReused = true;
			butterflyAni = MonoSingleton<GameObjectPool>.Instance.CreateObject(prefab, "Butterfly", Vector3.zero, Quaternion.identity, ref isReused);
			butterflyAni.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "fei", true);
			// Parented to the square's great-grandparent rather than to the board panel that holds
			// the squares.
			butterflyAni.transform.SetParent(butterflyLocation.square.transform.parent.parent.parent);
			
			float butterflyScale = GetButterflyScale();
			butterflyAni.transform.localScale = new Vector3(butterflyScale, butterflyScale, butterflyScale);
			
			// Three exact screen sizes start the butterfly at a fixed world X on the left; other
			// sizes start from the zero position it was created at.
			if (Screen.width == 1080 && Screen.height == 1920) {
				int offsetY = UnityEngine.Random.Range(1, 6) * 100;
				offsetY = UnityEngine.Random.Range(0, 2) == 0 ? offsetY : -offsetY;
				butterflyAni.transform.position = new Vector3(-650f, 0, 0);
			} else if (Screen.width == 1536 && Screen.height == 2048) {
				int offsetY = UnityEngine.Random.Range(1, 6) * 100;
				offsetY = UnityEngine.Random.Range(0, 2) == 0 ? offsetY : -offsetY;
				butterflyAni.transform.position = new Vector3(-822f, 0, 0);
			} else if (Screen.width == 1440 && Screen.height == 2960) {
				int offsetY = UnityEngine.Random.Range(1, 6) * 100;
				offsetY = UnityEngine.Random.Range(0, 2) == 0 ? offsetY : -offsetY;
				butterflyAni.transform.position = new Vector3(-554f, 0, 0);
			}

			Vector3[] path = new Vector3[3];
			path[0] = butterflyAni.transform.position;
			
			var butterfly = butterflyLocation.square.transform.gameObject;
				
			// While isButterflyShift holds, the end point is lowered by 770 times this object's Y
			// scale; otherwise the cell's current position is used and the flag is set back to
			// true.
			if (isButterflyShift) {
				path[2] = new Vector3(butterfly.transform.position.x, butterfly.transform.position.y + (CrosswordAreaImagePositionY - InitCrosswordAreaImagePositionY) * GetComponent<RectTransform>().localScale.y, butterfly.transform.position.z) + PlaygroundUtil.CellHalfSizeInWorld(butterflyLocation);
			} else {
				path[2] = butterfly.transform.position + PlaygroundUtil.CellHalfSizeInWorld(butterflyLocation);
				isButterflyShift = true;
			}
			path[1] = (path[0] + path[2]) / 2f;
			// At 300 units per second, 900 units take 3 s.
			float length = Vector3.Distance(path[0], path[2]);
			float duration = length / butterflyEnSpeed;
			AnimationPathButterfly(butterflyAni, path, duration);
		
			isInitButterSeat = false;
		}
	}

	/// <summary>
	/// Moves the butterfly after a change, only on a notSolved butterfly level. Before placement it
	/// builds the seats, no seats meaning the butterfly is already gone, and SelectButterflySeat
	/// picks the next cell. With seats left and the butterfly placed, it pays out and respawns when
	/// its word was solved or flies on; with no seats left a solved word under it ends it.
	/// </summary>
	private void ExcuteButterflyMove () {
		if (_state != State.notSolved) {
			return;
		}
		
		if (!dataInfo.IsButterfly) {
			return;
		}

		if (isInitButterSeat) {
			InitButterflySeat();
			if (butterflySeats.Count == 0) {
				isButterDie = true;
			}
		}
		
		// On the first call butterflyLocation is still null, so a random seat is picked for
		// InitButterfly to fly to.
		SelectButterflySeat(butterflyLocation);

		if (butterflySeats.Count > 0 && !isInitButterSeat) {
			if (isOnBufferfly) {
				ButterflyOnSelectedWordAni();
				isOnBufferfly = false;
			} else {
				ButterflyMoveAni();
			}
		} else {
			if (isOnBufferfly) {
				ButterflyDie();
			}
		}
	}

	/// <summary>
	/// Flies to the new cell at 200 units per second, killing any flight in progress; the butterfly
	/// counts as airborne until the path completes.
	/// </summary>
	private void ButterflyMoveAni () {
		SkeletonAnimation skeletonAnimation = butterflyAni.GetComponent<SkeletonAnimation>();
		skeletonAnimation.AnimationState.SetAnimation(0, "fei", true);
		Vector3[] path = new Vector3[3];
		path[0] = butterflyAni.transform.position;
		
		var actButterfly = butterflyLocation.square.gameObject;
		
		path[2] = actButterfly.transform.position + PlaygroundUtil.CellHalfSizeInWorld(butterflyLocation);
		
		path[1] = (path[0] + path[2]) / 2f;
		float length = Vector3.Distance(butterflyAni.transform.position, butterflyLocation.square.transform.position);

		float duration = length / butterflySpeed;
		isButterflyfall = false;
		butterflyAni.transform.DOKill(false);
		AnimationPathWord(butterflyAni, path, duration);
	}

	/// <summary>
	/// A landed butterfly plays "cf" once and pays coins when it completes, while a new butterfly
	/// flies in from the left or right at a random height to the next cell. One still flying is
	/// sent straight to the next cell and counts as landed on arrival.
	/// </summary>
	private void ButterflyOnSelectedWordAni () {
		if (isButterflyfall) {
			SkeletonAnimation skeletonAnimation = butterflyAni.GetComponent<SkeletonAnimation>();
			skeletonAnimation.AnimationState.SetAnimation(0, "cf", false).Complete += CreateGameLevel_Complete1;

			lastbutterflyAni = butterflyAni;

			GameObject prefab = ResourceManager.LoadObject("Prefab", "ButterflyAnimation") as GameObject;
			bool isReused = true;
			butterflyAni = MonoSingleton<GameObjectPool>.Instance.CreateObject(prefab, "Butterfly", Vector3.zero, Quaternion.identity, ref isReused);
			butterflyAni.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "fei", true);
			butterflyAni.transform.SetParent(butterflyLocation.square.transform.parent.parent.parent);
			
			float butterflyScale = GetButterflyScale();
			butterflyAni.transform.localScale = new Vector3(butterflyScale, butterflyScale, butterflyScale);
			
			if (Screen.width == 1080 && Screen.height == 1920) 
			{
				// Left start or the same start shifted right by a fixed amount, plus 100 to 500
				// units up or down.
				int offsetX = UnityEngine.Random.Range(0,2)==0?0:1300;
				int offsetY = UnityEngine.Random.Range(1, 6) * 100;
				offsetY = UnityEngine.Random.Range(0, 2) == 0 ? offsetY : -offsetY;
				butterflyAni.transform.position = new Vector3(-650f, 0, 0) + new Vector3(offsetX,offsetY,0);
			}
			else if(Screen.width == 1536 && Screen.height == 2048)
			{
				int offsetX = UnityEngine.Random.Range(0, 2) == 0 ? 0 : 1644;
				int offsetY = UnityEngine.Random.Range(1, 6) * 100;
				offsetY = UnityEngine.Random.Range(0, 2) == 0 ? offsetY : -offsetY;
				butterflyAni.transform.position = new Vector3(-822f, 0, 0) + new Vector3(offsetX,offsetY,0);
			}
			else if(Screen.width == 1440 && Screen.height == 2960)
			{
				int offsetX = UnityEngine.Random.Range(0, 2) == 0 ? 0 : 1108;
				int offsetY = UnityEngine.Random.Range(1, 6) * 100;
				offsetY = UnityEngine.Random.Range(0, 2) == 0 ? offsetY : -offsetY;
				butterflyAni.transform.position = new Vector3(-554f, 0, 0) + new Vector3(offsetX,offsetY,0);
			}

			Vector3[] path = new Vector3[3];
			path[0] = butterflyAni.transform.position;
			
			var butterfly = butterflyLocation.square.transform.gameObject;
				
			path[2] = butterfly.transform.position + PlaygroundUtil.CellHalfSizeInWorld(butterflyLocation);

			path[1] = (path[0] + path[2]) / 2f;
			float length = Vector3.Distance(path[0], path[2]);
			float duration = length / butterflyEnSpeed;
			isButterflyfall = false;
			AnimationPathButterfly(butterflyAni, path, duration);
		} else {
			butterflyAni.transform.DOKill(false);
			float length = Vector3.Distance(butterflyAni.transform.position, butterflyLocation.square.transform.position);
			float duration = length / butterflySpeed;
			
			var butterfly = butterflyLocation.square.transform;
			
			butterflyAni.transform.DOMove(butterfly.transform.position, duration, false).OnComplete(()=>{
				butterflyAni.GetComponent<SkeletonAnimation>().AnimationState.AddAnimation(0, "xh", true, 0);
				isButterflyfall = true;
			});
		}
	}

	/// <summary>
	/// After "cf": coins fly from the cell the butterfly left and the old butterfly returns to the
	/// pool.
	/// </summary>
	private void CreateGameLevel_Complete1(TrackEntry trackEntry) {
		CommonUIManager.Instance.AniCoin(lastbutterflyLocation.square.gameObject, null);
		if (lastbutterflyAni != null) {
			MonoSingleton<GameObjectPool>.Instance.CollectObject(lastbutterflyAni);
		}
	}

	/// <summary>
	/// A landed butterfly plays "cf" and pays out through CreateGameLevel_Complete2; one still
	/// flying goes to a fixed exit point per screen size without payout, then is marked gone,
	/// releases the win if the level is passed, and is pooled.
	/// </summary>
	private void ButterflyDie () {
		if (isButterflyfall) {
			SkeletonAnimation skeletonAnimation = butterflyAni.GetComponent<SkeletonAnimation>();
			skeletonAnimation.AnimationState.SetAnimation(0, "cf", false).Complete += CreateGameLevel_Complete2;
		} else {
			butterflyAni.transform.DOKill(false);
			
			Vector3 butterflyPos = new Vector3(627f, 720f, 0);
			
			if (Screen.width == 1080 && Screen.height == 1920) {
			butterflyPos = new Vector3(627f, 720f, 0);
			} else if (Screen.width == 1536 && Screen.height == 2048) {
				butterflyPos = new Vector3(805f, 720f, 0);
			} else if (Screen.width == 1440 && Screen.height == 2960) {
				butterflyPos = new Vector3(562f, 720f, 0);
			}

			var length = Vector3.Distance(butterflyAni.transform.position, butterflyPos);
			var duration = length / butterflySpeed;
			butterflyAni.transform.DOMove(butterflyPos, duration, false).OnComplete(() => {
				isButterDie = true;
				if (isPassGame) {
					finishPassTailAnim = true;
				}
				
				MonoSingleton<GameObjectPool>.Instance.CollectObject(butterflyAni);
			});
		}
	}

	/// <summary>
	/// Marks the butterfly gone and sets finishPassTailAnim; Update acts on it only when isPassGame
	/// also holds.
	/// </summary>
	private void CreateGameLevel_Complete2 (TrackEntry trackEntry) {
		isButterDie = true;
		finishPassTailAnim = true;
		CommonUIManager.Instance.AniCoin(lastbutterflyLocation.square.gameObject, null);
		MonoSingleton<GameObjectPool>.Instance.CollectObject(butterflyAni);
	}

	private void SetButterflyAni (SkeletonAnimation skeletonAnimation, float scale, string AniName) {
		butterflyAni.transform.position = butterflyLocation.square.transform.position;
		
		skeletonAnimation.AnimationName = AniName;
	}

	/// <summary>
	/// squareSize over the 150 unit art; a 100 unit square gives about 0.667.
	/// </summary>
	public float GetButterflyScale () {
		return squareSize / bufferflySize;
	}

	/// <summary>
	/// True when location is one of the current seats.
	/// </summary>
	private bool ValidButterflySeat (CellInfo location) {
		bool isValid = false;
		List<List<CellInfo>> infos = butterflySeats.Values.ToList<List<CellInfo>>();
		for (int i = 0; i < infos.Count; i++) {
			if (infos[i].Contains(location)) {
				isValid = true;
				break;
			}
		}

		return isValid;
	}
	
	/// <summary>
	/// Remembers the old cell, then moves to the next seat in the same word if one follows; IndexOf
	/// gives -1 once the old cell is no longer Empty, which leads to that word's first seat.
	/// Otherwise it draws random seats until one differs from the old cell; with a single seat in
	/// total it returns without moving.
	/// </summary>
	private void SelectButterflySeat (CellInfo localButterflyLocation) {
		lastbutterflyLocation = localButterflyLocation;

		if (butterflySeats.Count == 0) {
			return;
		}

		bool staySameWord = false;
		if (localButterflyLocation != null && butterflySeats.ContainsKey(localButterflyLocation.wordIndex)) {
			List<CellInfo> seats = butterflySeats[localButterflyLocation.wordIndex];
			int index = seats.IndexOf(localButterflyLocation);
			if (index != seats.Count - 1) {
				butterflyLocation = seats[index + 1];
				staySameWord = true;
			}
		}
		
		if (!staySameWord) {
			List<List<CellInfo>> infoss_values = butterflySeats.Values.ToList<List<CellInfo>>();

			if (infoss_values.Count == 1 && infoss_values[0].Count == 1) {
				return;
			}

			while (localButterflyLocation == butterflyLocation) {
				int wordIndex = UnityEngine.Random.Range(0, infoss_values.Count);
				int letterIndex = UnityEngine.Random.Range(0, infoss_values[wordIndex].Count);
				butterflyLocation = infoss_values[wordIndex][letterIndex];
			}
		}
	}

	/// <summary>
	/// Seats come from Empty cells only, so Hint, Star, StarHint and Filled slots never hold the
	/// butterfly, and a word without Empty cells gets no key.
	/// </summary>
	private void InitButterflySeat () {
		butterflySeats.Clear();
		for (int i = 0; i < cell_maxtrix.Count; i++) {
			List<CellInfo> wordCells = cell_maxtrix[i];
			List<CellInfo> emptyButterflyCells = new List<CellInfo>();
			for (int j=0; j < wordCells.Count; j++) {
				if (wordCells[j].status == CellStatus.Empty) {
					emptyButterflyCells.Add(wordCells[j]);
				}
			}

			if (emptyButterflyCells.Count > 0) {
				butterflySeats.Add(i, emptyButterflyCells);
			}
		}
	}
	
	/// <summary>
	/// Loads the current level: indices and limits from GameData, the level data and keys, a
	/// validity check of the saved progress, a shuffled letter order, a fresh cell matrix with star
	/// statuses, then saved solved words, hints, extra words, state and the star flag on top.
	/// </summary>
	private void loadDiskLevel () {
		chapterIndex = MonoSingleton<GameData>.Instance.ChapterIndex;
		sectionIndex = MonoSingleton<GameData>.Instance.SectionIndex;
		levelIndex = MonoSingleton<GameData>.Instance.LevelIndex;

		RuntimeSectionDomain currentSection = MonoSingleton<GameData>.Instance.GetCurrentSectionDomain();
		levelMaxIndex = currentSection.lvs.Count - 1;
		SectionMaxIndex = MonoSingleton<GameData>.Instance.SectionCount - 1;
		
		CommonUIManager.Instance.titleText.SetMode (TitleMode.Level);
		dataInfo = ResourceManager.LoadGameLevel(chapterIndex, sectionIndex, levelIndex);
		answers = dataInfo.answers();

		// Chapter, section and level are reported 1-based; indices 0, 2, 4 send the chapter key
		// with "1" and "3_5".
		SDKBridge.GetInstance().Analytic(AnalyticConstant.VIEW_LEVEL_CHAPTER, new string[] { AnalyticConstant.KEY_CHAPTER + (chapterIndex + 1).ToString(), (sectionIndex + 1).ToString() + "_" + (levelIndex + 1).ToString()});

		// A level whose words were all found before starts over empty.
		if (LevelDataDao.HasFinishAllWords(chapterIndex, sectionIndex, levelIndex)) {
			LevelDataDao.ClearFinishedWords(chapterIndex, sectionIndex, levelIndex);
		}

		key_solved_word = LevelDataDao.KeySolvedWord(chapterIndex, sectionIndex, levelIndex);
		key_hintWords = LevelDataDao.KeyHint(chapterIndex, sectionIndex, levelIndex);

		key_extraWords = LevelDataDao.KeyExtra(chapterIndex, sectionIndex, levelIndex);
		key_state = LevelDataDao.KeyState(chapterIndex, sectionIndex, levelIndex);
		key_isStarComplete = LevelDataDao.KeyIsStarComplete(chapterIndex, sectionIndex, levelIndex);
		List<int> solved_location = PlaygroundUtil.readIntListCache(key_solved_word);
		List<CellLocation> hint_cells = CellLocation.fromString(PlayerPrefs.GetString(key_hintWords, string.Empty));

		// A saved index at or past answers.Count, or a hint word missing from answers, wipes this
		// level's stored progress.
		bool isBrokenDbData = false;
		foreach (var location in solved_location) {
			if (location >= answers.Count) {
				isBrokenDbData = true;
				break;
			}
		}

		if (!isBrokenDbData) {
			foreach (var subcell in hint_cells) {
				if (!answers.Contains(subcell.word)) {
					isBrokenDbData = true;
					break;
				}
			}
		}

		if (isBrokenDbData) {
			LevelDataDao.ClearFinishedWords(chapterIndex, sectionIndex, levelIndex);
		}

		// The letter tiles are reshuffled on every load.
		dataInfo.Word = Util.shuffle(dataInfo.Word);
		
		cell_maxtrix.Clear();

		for (int answerIndex = 0; answerIndex < answers.Count; answerIndex++) {
			List<CellInfo> info_sub = new List<CellInfo>();
			cell_maxtrix.Add(info_sub);

			string answerWord = answers[answerIndex];
			for (int charIndex = 0; charIndex < answerWord.Length; charIndex ++) {
				CellInfo info = new CellInfo();
				info.wordIndex = answerIndex;
				info.charIndex = charIndex;
				info.status = CellStatus.Empty;
				info.letter = answerWord[charIndex];
				info_sub.Add(info);
			}
		}
		_configgedStartHintCells = new List<CellInfo>();

		// StarHint slots are set before the star word, so a slot that is also on the star word
		// ends up Star; saved solved and hint data below override both.
		if (dataInfo.IsStar && !string.IsNullOrEmpty(dataInfo.starHintLocation)) {
			List<CellLocation> startHintLocations = CellLocation.fromString(dataInfo.starHintLocation);
			for (int i = 0; i < startHintLocations.Count; i ++ ) {
				CellLocation location = startHintLocations[i];
				int wordIndex = answers.IndexOf(location.word);
				CellInfo starHintCell = cell_maxtrix[wordIndex][location.letter_index];
				starHintCell.status = CellStatus.StarHint;
				_configgedStartHintCells.Add(starHintCell);
			}
		}

		_starWordIndex = dataInfo.starWordIndex();
		if (dataInfo.IsStar && _starWordIndex > -1) {
			List<CellInfo> starWord = cell_maxtrix[_starWordIndex];
			for (int cellInfoIndex = 0; cellInfoIndex < starWord.Count; cellInfoIndex++)
			{
				starWord[cellInfoIndex].status = CellStatus.Star;
			}
		}

		// Progress is read again because the check above may have cleared it.
		solved_location = PlaygroundUtil.readIntListCache(key_solved_word);
		hint_cells = CellLocation.fromString(PlayerPrefs.GetString(key_hintWords, string.Empty));

		// Saved answers are marked solved, Filled and already selected.
		for (int i = 0; i < solved_location.Count; i ++ ) {
			int word_index = solved_location[i];
			SelectedWords.Add(answers[word_index]);
			
			solvedWords.Add(word_index, answers[word_index]);
			List<CellInfo> singleWord = cell_maxtrix[word_index];
			for(int cellInfoIndex = 0; cellInfoIndex < singleWord.Count; cellInfoIndex ++ ) {
				singleWord[cellInfoIndex].status = CellStatus.Filled;
			}
		}

		string debugHintword = PlayerPrefs.GetString(key_hintWords, string.Empty);
		Debug.Log("saved hint word: " + debugHintword);
		for (int i = 0; i < hint_cells.Count; i ++ ) {
			int wordIndex = answers.IndexOf(hint_cells[i].word);
			CellInfo hintCell = cell_maxtrix[wordIndex][hint_cells[i].letter_index];
			hintCell.status = CellStatus.Hint;
		}

		extraWords = PlaygroundUtil.readStringListCache(key_extraWords);

		_gamePlayCacheDebug.solvedWords = solvedWords.Values.ToList<string>();

		// Defaults to "notSolved"; Enum.Parse throws on text that is not a State name.
		debugHintword = PlayerPrefs.GetString(key_state, "notSolved");
		if (debugHintword != string.Empty) {
			_state = (State) System.Enum.Parse(typeof(State), debugHintword);
		}

		// Snapshot of the loaded state, kept even if _state changes later.
		recordState = _state;

		debugHintword = PlayerPrefs.GetString(key_isStarComplete, "0");
		starComplete = Util.OneToTrue(debugHintword);

		_gamePlayCacheDebug.SelectedWords = SelectedWords;
	}

	GamePlayCacheDebug _gamePlayCacheDebug;

	/// <summary>
	/// Set on load from key_isStarComplete or when the star word is solved.
	/// </summary>
	private bool starComplete = false;

	/// <summary>
	/// Decided in SetupGame; when true WinAnimation sends coins to the piggy bank and pushes later
	/// rewards back by 1 s.
	/// </summary>
	private bool collectToPiggyBank;

	/// <summary>
	/// Wins since the +50 ad button last appeared; showPlus50Ad compares it with GoldAdsDelay.
	/// </summary>
	private int CheckAdsTimes;

	/// <summary>
	/// Returns the win screen to the play layout: scales reset, badge, fire, victory, Next, switch,
	/// ad and dictionary buttons hidden and the shuffle area shown; the fire and victory animations
	/// must exist.
	/// </summary>
	public void clearWinUI () {
		CrosswordAreaImage.transform.localScale = Vector3.one;
		SectionCoinImage.transform.localScale = Vector3.one;
		SectionCoinImage.SetActive(false);
		ShuffleCenterPostion.SetActive(true);
		FireHideAni();
		VictoryHideAni();
		fireAni.SetActive(false);
		VictoryAni.SetActive(false);
		NextButton.SetActive(false);
		GameSwitch.gameObject.SetActive(false);
		GoldAdsButton.SetActive(false);
		AdsButton.SetActive(false);
		Dic_Button.SetActive(false);
	}

	/// <summary>
	/// Plays the win as timed calls: board shrinks and slides, bottom bar drops, then piggy coins,
	/// the five-level challenge, the section reward and last the buttons. moveDuration is 0.8 s and
	/// piggyDelay 1 s or 0.
	/// </summary>
	private void WinAnimation () {
		CommonUIManager.Instance.setBtt.SettingMode = SettingMode.startScene;
		DOTween.Sequence();
		// && binds tighter than ||, so the TestConsole switch alone shows the challenge; otherwise
		// it needs the five-level window and no gold doubling.
		bool showChallenge = MonoSingleton<TestConsole>.Instance.fiveLevel || MonoSingleton<GameData>.Instance.FiveLevelsTime() && !GameData.isGoldDouble;
		float piggyDelay = 1f;
		if (!collectToPiggyBank) {
			piggyDelay = 0f;
		}
		float moveDuration = winDuration * 2f;
		float coinDelay;
		// On a section's last level on the frontier with piggy coins, coinDelay is 0.8 + 1 + 1.6 =
		// 3.4 s; with the challenge the buttons come at 5.9 s.
		if (isLevelMax && isCurrent) {
			coinDelay = moveDuration + piggyDelay + winDuration * 4f;
		} else {
			coinDelay = moveDuration + piggyDelay;
		}
		float buttonDelay = coinDelay + (showChallenge ? 2.5f : 0f);
		// With the challenge showing, the buttons sit higher, at -405 instead of -480.
		int nextButtonPY = showChallenge ? -405 : -480;
		NextButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, nextButtonPY);
		ButtonSpin.SetActive(false);
		PlayUIManager.Instance.bottle.Hide();
		ShuffleCenterPostion.SetActive(false);
		foreach (Picture item in ShuffleCenterPostion.GetComponentsInChildren<Picture>()) {
			Destroy(item.gameObject);
		}
		MonoSingleton<LevelSounds>.Instance.PlayAudio("win");

		if (bottomBorder == null) {
			bottomBorder = transform.Find("Root/bottomBorder").gameObject;
		}
		bottomBorder.GetComponent<RectTransform>().DOAnchorPosY(bottomBorderPostionY - bottomBorderOffset, winDuration);
		CrosswordAreaImage.transform.DOScale(0.8f, winDuration);
		CrosswordAreaImage.GetComponent<RectTransform>().DOAnchorPosY(AreaTranslatedY, winDuration);

		if (MonoSingleton<Test>.Instance.IsTest) {
			isLevelMax = true;
			isCurrent = true;
		}

		// Counts wins for showPlus50Ad; the small banner shows only on ordinary level wins without
		// the challenge.
		CheckAdsTimes++;
		if (!isLevelMax && !showChallenge) {
			AdProviderCaptain.getInstance().ShowAds_SmallBanner();
		}

		if (collectToPiggyBank) {
			Function.delayCall(() => {
				StartCoroutine(FlyCoinsToPiggyBank(null, 12, 3));
				MonoSingleton<PiggyBankManager>.Instance.collectToPet(dataInfo, false);
			}, moveDuration);
		}

		if (showChallenge) {
			Function.delayCall(() => {
				StartCoroutine(challengeFive());
			}, coinDelay + piggyDelay);
		}

		GameSwitch.OnLevelPass();

		Function.delayCall(() => {
			CreateFireAni(CrosswordAreaImage.transform.parent.gameObject);
		}, winDuration - 0.2f);

		// Section end on the frontier: dictionary button and tag, package animation, squares faded
		// out, reward badge, then a "Claim" button beside the double ad or the game switch.
		if (isLevelMax && isCurrent) {
			Dic_Button.SetActive(true);
			Common_Expand.delayCall(this, () => {
				Dic_Button.GetComponent<Aux_BtnAni>().ui_in(null);
				if (GameData.Dic_GiftReadyList.Count > 0) {
					Dic_tag.SetActive(true);
					StartCoroutine("WaitTagShine");
				} else {
					Dic_tag.SetActive(false);
				}
			}, 0.01f);

			Function.delayCall(() => {
				CreatePackageAni(CrosswordAreaImage.transform.parent.gameObject);
			}, winDuration + piggyDelay);

			Function.delayCall(() => {
				// Clears every square's background, then animates the squares out without an end
				// callback.
				for (int i = 0, n = aniMap.Count; i < n; i++) {
					aniMap[i].GetComponent<Square>().SquareBgColor = "Transparent";
				}
				onDisableAniMap(false, null);
			}, winDuration + 0.333f + 2f * winDuration);

			int reward = 0;
			// A chapter end shows chapterFinishReward, else sectionFinishReward; this is only the
			// label, the coins are paid in AdsCallBack or PlayNextAni.
			if (isSectionMax) {
				reward = GameInitConfig.Instance.chapterFinishReward;
			} else {
				reward = GameInitConfig.Instance.sectionFinishReward;
			}
			sectionCoinTxt.text = reward + " Coins";

			Function.delayCall(() => {
				SectionCoinAni(winDuration, true);
			}, coinDelay);

			Function.delayCall(() => {
				Debug.Log(NextButton);
				NextButton.SetActive(true);
				Debug.Log(NextButton.GetComponent<RectTransform>() + ":" + NextButton.transform.Find("Text").GetComponent<Text>());
				NextButton.transform.localScale = Vector2.one;
				NextButton.transform.Find("Text").GetComponent<Text>().text = "Claim";
				Debug.Log("next1");
				if (showDoubleAd()) {
					AdsButton.SetActive(true);
					AdsButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(188f, nextButtonPY);
					NextButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-150f, nextButtonPY);
					AdsButton.GetComponent<Aux_BtnAni>().ui_in(null);
				} else if (GameSwitch.CanSwitch()) {
					GameSwitch.GetComponent<RectTransform>().anchoredPosition = new Vector2(188f, nextButtonPY);
					GameSwitch.Show();
					GameSwitch.GetComponent<Aux_BtnAni>().ui_in(null);
					NextButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-150f, nextButtonPY);
				} else {
					AdsButton.SetActive(false);
					NextButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, nextButtonPY);
				}
				GoldAdsButton.SetActive(false);
				NextButton.GetComponent<Aux_BtnAni>().ui_in(() => {
					PlayUIManager.Instance.isWinEnd = true;
				});
			}, buttonDelay);
		} else {
			// Ordinary level: victory banner, then "Next" beside the +50 ad or the switch;
			// isWinEnd is set when the button finishes entering and after 0.9 s at the latest.
			Function.delayCall(() => {
				CreateVictoryAni(CrosswordAreaImage.transform.parent.gameObject);
			}, winDuration);

			Common_Expand.delayCall(this, () => {
				NextButton.SetActive(true);
				NextButton.transform.localScale = Vector2.one;
				Debug.Log("next2");
				if (showPlus50Ad()) {
					CheckAdsTimes = 0;
					GoldAdsButton.SetActive(true);
					GoldAdsButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(168f, nextButtonPY);
					isGoldAdsClicked = false;
					NextButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-180f, nextButtonPY);
					GoldAdsButton.GetComponent<Aux_BtnAni>().ui_in(null);
				} else if (GameSwitch.CanSwitch()) {
					GameSwitch.GetComponent<RectTransform>().anchoredPosition = new Vector2(188f, nextButtonPY);
					GameSwitch.Show();
					GameSwitch.GetComponent<Aux_BtnAni>().ui_in(null);
					NextButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-150f, nextButtonPY);
				} else {
					GoldAdsButton.SetActive(false);
					NextButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, nextButtonPY);
				}
				AdsButton.SetActive(false);
				NextButton.transform.Find("Text").GetComponent<Text>().text = "Next";
				NextButton.GetComponent<Aux_BtnAni>().endCall = () => {
					PlayUIManager.Instance.isWinEnd = true;
				};
				Common_Expand.delayCall(this, () => {
					PlayUIManager.Instance.isWinEnd = true;
				}, 0.9f);

				// Whole days since the Unix epoch; the cup panel needs more than two counted
				// passes, a later day number than its last showing and fewer than three showings
				// in total.
				int today = (int)(DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalDays;
				int lastDay = PlayerPrefs.GetInt("dateTime", 0);
				int shownCount = PlayerPrefs.GetInt("Count", 0);
				if (CupCount > 2 && today - lastDay >= 1 && shownCount < 3) {
					GameObject cupScaler = CupUIManager.Instance.Scaler;
					UIMovement.GetInstance().UI_MyMoveIn(cupScaler);
					int savedDay = (int)(DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalDays;
					PlayerPrefs.SetInt("dateTime", savedDay);
					shownCount++;
					PlayerPrefs.SetInt("Count", shownCount);
				}
				NextButton.GetComponent<Aux_BtnAni>().ui_in(null);
			}, buttonDelay);
		}
	}

	/// <summary>
	/// +50 ad: needs a loaded video and either the Open state, or the Default state from
	/// GoldAdsStartChapter on, after GoldAdsDelay wins, without gold doubling.
	/// </summary>
	private bool showPlus50Ad () {
		return AdProviderCaptain.getInstance().HasVideo() &&
		       (SDKInfo.Inst._doubleAdsState == DoubleAdsState.Open ||
		        SDKInfo.Inst._doubleAdsState == DoubleAdsState.Default &&
		        chapterIndex >= SDKInfo.Inst._AdsInfos.GoldAdsStartChapter &&
		        CheckAdsTimes >= SDKInfo.Inst._AdsInfos.GoldAdsDelay &&
		        !GameData.isGoldDouble);
	}

	/// <summary>
	/// Double reward ad: needs a video and any state but Close; Default also needs gold doubling
	/// off.
	/// </summary>
	private bool showDoubleAd () {
		return AdProviderCaptain.getInstance().HasVideo() &&
		       SDKInfo.Inst._doubleAdsState != DoubleAdsState.Close &&
		       (SDKInfo.Inst._doubleAdsState == DoubleAdsState.Open ||
		        SDKInfo.Inst._doubleAdsState == DoubleAdsState.Default && !GameData.isGoldDouble);
	}

	/// <summary>
	/// On a section's last level the package animation starts 1.6 s (winDuration * 4) later, and on
	/// the frontier the victory banner plays at once.
	/// </summary>
	private void CreatePackageAni (GameObject parent) {
		if (isLevelMax) {
			Function.delayCall(() => {
				PlaySectionMax(CrosswordAreaImage.transform.parent.gameObject);
			}, winDuration * 4f);
		}

		if (isLevelMax && isCurrent) {
			CreateVictoryAni(parent);
		}
	}

	/// <summary>
	/// Shows the badge with the 3x sprite and hint while gold doubling is on, the normal sprite
	/// otherwise; hiding shrinks it and deactivates it at the end.
	/// </summary>
	private void SectionCoinAni (float time, bool show) {
		if (show) {
			SectionCoinImage.SetActive(true);
			SectionCoinImage.transform.DOScale(1f, time);
			Image coinImage = SectionCoinImage.GetComponent<Image>();
			if (GameData.isGoldDouble) {
				coinImage.sprite = _coin3x;
				coinImage.SetNativeSize();
				_coin3xHint.gameObject.SetActive(true);
			} else {
				coinImage.sprite = _coinNormal;
				coinImage.SetNativeSize();
				_coin3xHint.gameObject.SetActive(false);
			}
		} else {
			SectionCoinImage.transform.DOScale(0f, time).OnComplete(() => {
				SectionCoinImage.SetActive(false);
			});
		}
	}

	/// <summary>
	/// With gold doubling on, CoinCount is paid twice: one batch without endCall and a second 0.25
	/// to 0.4 s later carrying it, so 25 coins add 50 gold. With isCheckValid the second batch also
	/// needs IsGoldAdsDoubleValid.
	/// </summary>
	public void CreateFlyCoins (bool isDouble, Transform parent, Vector3 StartPos, System.Action endCall = null, int CoinCount = 25, int newSortingOrder = 3, bool isCheckValid = false) {
		if (GameData.isGoldDouble) {
			if (isCheckValid) {
				if (SDKInfo.Inst._AdsInfos.IsGoldAdsDoubleValid) {
					DoCreateFlyCoins(isDouble, parent, StartPos, null, CoinCount, newSortingOrder);

					Common_Expand.delayCall(this, ()=>{
						DoCreateFlyCoins(isDouble, parent, StartPos, endCall, CoinCount, newSortingOrder);
					}, UnityEngine.Random.Range(0.25f, 0.4f));
				} else {
					DoCreateFlyCoins(isDouble, parent, StartPos, endCall, CoinCount, newSortingOrder);
				}
			} else {
				DoCreateFlyCoins(isDouble, parent, StartPos, null, CoinCount, newSortingOrder);
					
				Common_Expand.delayCall(this, ()=>{
					DoCreateFlyCoins(isDouble, parent, StartPos, endCall, CoinCount, newSortingOrder);
				}, UnityEngine.Random.Range(0.25f, 0.4f));
			}
		} else {
			DoCreateFlyCoins(isDouble, parent, StartPos, endCall, CoinCount, newSortingOrder);
		}
	}

	/// <summary>
	/// Pays count coins flying from the section coin badge.
	/// </summary>
	public void CreateLargeCoins (int count, bool isAds, System.Action endCall = null) {
		CreateFlyCoins(isAds, SectionCoinImage.transform, SectionCoinImage.transform.position, endCall, count, 3);
	}

	/// <summary>
	/// Sends at most 10 coin sprites to the coin box and adds gold as each lands, totalling
	/// CoinCount, doubled by isDouble. CoinCount 25 gives part 2 and remainder 5: the first coin
	/// carries 7, the other nine 2 each, 25 in all or 50 doubled. Returns the last coin's path
	/// tween.
	/// </summary>
	public Tween DoCreateFlyCoins (bool isDouble, Transform parent, Vector3 StartPos, System.Action endCall = null, int CoinCount = 25, int newSortingOrder = 3) {
		GameObject go = ResourceManager.LoadObject("Prefab", "CoinImage") as GameObject;

		Tween tween = null;
		float flyTime = 0f;
		int index = 0;
		
		// Below 10 coins each sprite is worth 1; CoinCount must be positive, since 0 makes
		// flyGoldCount 0 and the division throws.
		int flyGoldCount = 10;
		if (CoinCount < flyGoldCount) 
			flyGoldCount = CoinCount;

		int part = CoinCount / flyGoldCount;
		int remainder = CoinCount - flyGoldCount * part;

		for (int i = 0; i < flyGoldCount; i++) {
			// Each flight takes 0.72 to 0.88 s.
			flyTime = UnityEngine.Random.Range(0.9f, 1.1f) * flyGoldTimer;
			GameObject flyGold = Instantiate(go);
			flyGold.transform.position = StartPos;
			
			if (parent != null) {
				flyGold.transform.SetParent(parent);
			}
				
			flyGold.transform.localScale = Vector3.one;
			flyGold.AddComponent<Canvas>().overrideSorting = true;
			flyGold.GetComponent<Canvas>().sortingOrder = newSortingOrder;
			Transform psFire = PoolMaster.GetInstance().SpawnItem(PoolType.PSFire, flyGold.transform.position, Quaternion.identity);
			PoolMaster.GetInstance().SetFollowTarget(psFire, flyGold.transform);
			psFire.localScale = Vector3.one;

			psFire.GetComponent<Renderer>().sortingOrder = newSortingOrder + 1;

			// Path: out 220 to 520 units in a random direction, then halfway toward the coin box
			// turned by up to 15 degrees, then the box.
			Vector3[] flyGoldMovePath = new Vector3[4];
			flyGoldMovePath[0] = flyGold.transform.position;
			flyGoldMovePath[3] = CommonUIManager.Instance.coinBoxBtt.GetCoinBoxButtonPosition();

			Vector3 normalDirection = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
			normalDirection.Normalize();

			flyGoldMovePath[1] = flyGoldMovePath[0] + normalDirection * UnityEngine.Random.Range(220f, 520f);
			flyGoldMovePath[2] = flyGoldMovePath[1] + Common_Expand.rotateZ((flyGoldMovePath[3] - flyGoldMovePath[1]) * 0.5f, UnityEngine.Random.Range(-15f, 15f));

			tween = flyGold.transform.DOPath(flyGoldMovePath, flyTime, PathType.CatmullRom).SetEase(FlyGoldCurve);
			flyGold.transform.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(-45f, 45f));

			float rotateSign = UnityEngine.Random.Range(0, 2) == 1 ? 1f : -1f;
			Vector3 _rotateVec = Vector3.zero;
			_rotateVec.y = UnityEngine.Random.Range(0f, 90f) * rotateSign;
			flyGold.transform.DORotate(_rotateVec, flyTime, RotateMode.LocalAxisAdd);

			int value = part;
			if (i == 0) {
				value = part + remainder;
			}
			if (isDouble) {
				value = value * 2;
			}
			// endCall runs when the last coin lands.
			tween.OnComplete(()=>{
				Destroy(flyGold.gameObject);
				
				MonoSingleton<GameData>.Instance.AddGold(value);
				index ++;
				if (index == flyGoldCount && endCall != null) {
					endCall();
				}
			});
		}

		return tween;
	}

	/// <summary>
	/// 退出动画
	/// </summary>
	private void DoExitAnimation () {
		// Shared exit steps: hides fire, victory and extra buttons, raises the background,
		// restores the board scale, hides the badge, Next and dictionary buttons, and switches
		// music to "map".
		FireHideAni();
		VictoryHideAni();
        hideButton();
        CommonUIManager.Instance.BgShowToTop(winDuration);

        CrosswordAreaImage.transform.DOScale(1f, winDuration);
        SectionCoinAni(winDuration, false);
       
        NextButton.GetComponent<Aux_BtnAni>().ui_out(()=>{
            NextButton.SetActive(false);
        });

        Glb<SndMgr>.Inst.changeBgm("map", true, false, false);

        if (Dic_Button.activeInHierarchy) {
            Dic_Button.GetComponent<Aux_BtnAni>().ui_out(()=> {
                StopCoroutine("WaitTagShine");
                Dic_Button.SetActive(false);
            });
        }
    }

	/// <summary>
	/// 退出到章节
	/// </summary>
	private void ExitToChapter () {
		// Input stays off until the board has slid up and the chapter panel enters from the right.
		DoExitAnimation();
		Tween CrossWord = CrosswordAreaImage.GetComponent<RectTransform>().DOAnchorPosY(CrosswordAreaImagePositionY, winDuration);
		UIEventSystem.EnableInput = false;
		CrossWord.OnComplete(()=>
		{
            HideCrossword(() =>
            {
                UIEventSystem.EnableInput = true;
                ChapterUIPanel.Instance.ShowFromRight(true);
            } );
		});
	}
	
	/// <summary>
	/// 退出动画
	/// </summary>
	/// <param name="isSection">If set to <c>true</c> is section.</param>
	public void ExitAnimation (bool isSection) {
		// isSection true readies the section finish after the board hides and restores input after
		// 1.6 s with the section button animation; false readies the chapter finish and, after the
		// theme clear preload, calls SectionWin and restores input.
		DoExitAnimation();

		Tween CrossWord = CrosswordAreaImage.GetComponent<RectTransform>().DOAnchorPosY(CrosswordAreaImagePositionY, winDuration);
		if (isSection) {
			CrossWord.OnComplete(()=>
			{
				ChapterUIPanel.Instance.ReadyShowFinishSection();
				HideCrossword(()=>{
				});
			});

			UIEventSystem.EnableInput = false;

			Function.delayCall(()=>{
				ChapterUIPanel.Instance.ShowSectionBttAni ();
				UIEventSystem.EnableInput = true;
			}, 1.6f);
		} else {
			Debug.Log("章节过关");
			CrossWord.OnComplete(()=>
			{
				HideCrossword(()=>{
					ChapterUIPanel.Instance.ReadyShowFinishChapter();
				});
			});

			UIEventSystem.EnableInput = false;

			GlobalCoroutineExecutor.Execute(ThemeClearUIManager.AsyPreLoad(), 1.5f, ()=>{
				SectionWin ();
				UIEventSystem.EnableInput = true;
			});
		}
	}

	/// <summary>
	/// 切换章节
	/// </summary>
	private void ChangingChapter () {
		// Hides the board, turns the play UI off and leaves the board at its play Y for the next
		// entry.
		OnShowMap(false);
		CrosswordAreaImage.GetComponent<RectTransform>().DOAnchorPosY(InitCrosswordAreaImagePositionY, 0.5f).OnComplete(() => 
			{
				PlayUIManager.Instance.gameObject.SetActive(false);
				CrosswordAreaImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, CrosswordAreaImagePositionY);
				CommonUIManager.Instance.EnterStatus(CommonUIStatus.Return);
				ChapterUIPanel.Instance.ReadyShowFinishChapter();
			});
	}

	/// <summary>
	/// Slides the board up over 0.5 s, turns the play UI off, snaps the board back to its play Y
	/// for the next entry and then calls onFinish if given.
	/// </summary>
	private void HideCrossword (System.Action onFinish) {
		OnShowMap(false);
		CrosswordAreaImage.GetComponent<RectTransform>().DOAnchorPosY(InitCrosswordAreaImagePositionY, 0.5f).OnComplete(() => 
		{
			PlayUIManager.Instance.gameObject.SetActive(false);
            CrosswordAreaImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, CrosswordAreaImagePositionY);
			CommonUIManager.Instance.EnterStatus(CommonUIStatus.Return);
			if (onFinish != null) {
				onFinish();
			}
		});
	}

	public void SetNextButton (bool show) {
		Debug.Log("next4");
		NextButton.SetActive(show);
	}

	private GameObject VictoryAni;

	/// <summary>
	/// Replaces any previous victory animation, subscribes the End and Complete handlers, and keeps
	/// its renderer off for 0.01 s so nothing is drawn before the caller sets skin and animation.
	/// </summary>
	private void InitVictoryAni (GameObject parent) {
		if (VictoryAni != null) {
			Common_Expand.destroy(VictoryAni);
		}

		var prefab = (GameObject)ResourceManager.LoadObject("Prefab", "VictoryAnimation");
		VictoryAni = Instantiate(prefab);
		VictoryAni.transform.SetParent(parent.transform);

		VictoryAni.SetActive(true);
		VictoryAni.GetComponent<SkeletonAnimation>().state.End += State_End;
		VictoryAni.GetComponent<SkeletonAnimation>().state.Complete += State_Complete;
		MeshRenderer mr = VictoryAni.GetComponent<MeshRenderer>();
		mr.enabled = false;
        Function.delayCall(()=> {
			mr.enabled = true;
		}, .01f);
		VictoryAni.transform.localPosition = new Vector2(0f, 466f);
		VictoryAni.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Random text skin, "guanqia_rc" once, then "guanqia_xh" looping.
	/// </summary>
	private void CreateVictoryAni (GameObject parent) {
		InitVictoryAni(parent);
		SkeletonAnimation skeletonAnimation = VictoryAni.GetComponent<SkeletonAnimation>();
		string skinName = RandomSkin();
		skeletonAnimation.Skeleton.SetSkin(skinName);
		skeletonAnimation.Skeleton.SetSlotsToSetupPose();
		skeletonAnimation.AnimationState.ClearTracks ();
		AnimationState animationState = skeletonAnimation.AnimationState;
		animationState.SetAnimation(0, "guanqia_rc", false);
		animationState.AddAnimation(0, "guanqia_xh", true, 0f);
		VictoryAni.SetActive(true);
	}

	private void State_Complete (TrackEntry trackEntry) {
	}

	private void State_End (TrackEntry trackEntry) {
	}

	/// <summary>
	/// Section variant with the "Package" skin and the "zhangjie" intro and loop.
	/// </summary>
	private void PlaySectionMax (GameObject parent) {
		MonoSingleton<LevelSounds>.Instance.PlayAudio("win_package_clear");
		InitVictoryAni(parent);
		SkeletonAnimation skeletonAnimation = VictoryAni.GetComponent<SkeletonAnimation>();

		AnimationState animationState = skeletonAnimation.AnimationState;
		skeletonAnimation.Skeleton.SetSkin("Package");
		skeletonAnimation.Skeleton.SetSlotsToSetupPose();
		animationState.SetAnimation(0, "zhangjie_rc", false);
		animationState.AddAnimation(0, "zhangjie_xh", true, 0f);
	}

	private string RandomSkin () {
		List<string> names = new List<string>();
		names.Add("amazing");
		names.Add("excellent");
		names.Add("marvelous");
		names.Add("well_done");

		int index = UnityEngine.Random.Range(0, names.Count);

		return names[index];
	}

	private GameObject fireAni;

	/// <summary>
	/// Replaces any previous fire animation at local Y 180 under parent, plays "rc" once and then
	/// loops "xh".
	/// </summary>
	private void CreateFireAni (GameObject parent) {
		MonoSingleton<LevelSounds>.Instance.PlayAudio("win_star_show");
		if (fireAni != null) {
			Common_Expand.destroy(fireAni);
		}

		fireAni = Instantiate(ResourceManager.LoadObject("Prefab", "FireAnimation") as GameObject);
		fireAni.transform.SetParent(parent.transform);
		
		fireAni.transform.localPosition = new Vector3(00f, 180f);
		fireAni.transform.localScale = new Vector3(1f, 1f, 1f);
		
		SkeletonAnimation skeletonAnimation = fireAni.GetComponent<SkeletonAnimation>();
		AnimationState animationState = skeletonAnimation.AnimationState;
		animationState.SetAnimation(0, "rc", false);
		animationState.AddAnimation(0, "xh", true, 0f);
		
		fireAni.SetActive(true);
	}

	/// <summary>
	/// Plays "tc" and deactivates the fire when it completes.
	/// </summary>
	public void FireHideAni () {
		SkeletonAnimation skeletonAnimation = fireAni.GetComponent<SkeletonAnimation>();
		AnimationState animationState = skeletonAnimation.AnimationState;
		animationState.SetAnimation(0, "tc", false).Complete += CreateGameLevel_Complete3;
	}

	private void CreateGameLevel_Complete3 (TrackEntry trackEntry) {
		fireAni.SetActive(false);
	}

	/// <summary>
	/// Chooses the exit that matches the intro: "guanqia_tc" after a level, "zhangjie_tc" after a
	/// section.
	/// </summary>
	public void VictoryHideAni () {
		if (isLevelMax == false) {

			SkeletonAnimation skeletonAnimation = VictoryAni.GetComponent<SkeletonAnimation>();
			AnimationState animationState = skeletonAnimation.AnimationState;
			animationState.SetAnimation(0, "guanqia_tc", false);
	
			Debug.Log("guanqia_tc");
		} else {
			SkeletonAnimation skeletonAnimation = VictoryAni.GetComponent<SkeletonAnimation>();
			AnimationState animationState = skeletonAnimation.AnimationState;
			animationState.SetAnimation(0, "zhangjie_tc", false);
			Debug.Log("zhangjie_tc");
		}
	}

	[SerializeField]
	private UnityEngine.GameObject spinCanvas;
	[SerializeField]
	private UnityEngine.GameObject ButtonSpin;
	[SerializeField]
	private UnityEngine.GameObject Dic_tag;
	[SerializeField]
	private UnityEngine.GameObject Dic_Button;
	[SerializeField]
	private UnityEngine.GameObject Dic_Prefab;
	[SerializeField]
	private UnityEngine.Material Material_Shine;

	/// <summary>
	/// True when the passed level was on the solved frontier; with isLevelMax it selects the
	/// section rewards and exits.
	/// </summary>
	public bool isCurrent = false;

	private UnityEngine.GameObject CountDown;

	/// <summary>
	/// True once the butterfly finished its flight; decides whether it plays "cf" in place or is
	/// redirected.
	/// </summary>
	private bool isButterflyfall = false;

	/// <summary>
	/// Stored level state; the butterfly only moves while it is notSolved.
	/// </summary>
	private State _state;

	/// <summary>
	/// Next button: isNextLock allows one press per win and clearMap resets it; clearing
	/// isAdsCalled lets exactly one AdsCallBack act. A visible gift leaves first and the rest waits
	/// 1.2 s.
	/// </summary>
	public void OnButtonNextAnimation (bool videoFirst) {		
		if (isNextLock) {
			return;
		}
		AdProviderCaptain.getInstance().HideAds_Banner();
		isNextLock = true;
		GameData.isAdsCalled = false;
		coinCollect.SetActive(false);
		float delay = 0f;
		
		if (_gift.activeInHierarchy) {
			StartCoroutine(challengeFiveUIOut());
			delay = 1.2f;
		}

        Function.delayCall(() =>
        {
			if (videoFirst) {
				SDKBridge.GetInstance().Analytic(AnalyticConstant.REWARD_LEVEL_PASS_DOUBLECOIN, new string[]{});
                // Both the reward and the failure callback reach AdsCallBack, with doubleGold true
                // only for the reward.
                AdProviderCaptain.getInstance().ShowAds_Video(() => { AdsCallBack(true); }, () => { AdsCallBack(false); }
				);
			} else {
				AdsCallBack(false);
			}
        }, delay);
    }

    /// <summary>
    /// Acts once per press through GameData.isAdsCalled. It resets the win flags and unlocks words,
    /// then: a section end pays sectionFinishReward and exits to the section screen, a chapter end
    /// pays chapterFinishReward and exits to the chapter screen, a finished game returns to the
    /// chapter list, and otherwise it may show an interstitial, tears down the win UI and rebuilds
    /// through Display.
    /// </summary>
    private void AdsCallBack(bool doubleGold) {
        if (GameData.isAdsCalled) {
            return;
        }
        GameData.isAdsCalled = true;

        PlayUIManager.Instance.isWinStart = false;
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        CommonUIManager.Instance.setBtt.SettingMode = SettingMode.playScene;
        MonoSingleton<WordsManager>.Instance.isLock = false;
        // The next butterfly launch aims at the cell's current position without the board shift.
        isButterflyShift = false;
        if (MonoSingleton<Test>.Instance.IsTest) {
            isLevelMax = true;
            isSectionMax = true;
            isCurrent = true;
        }
        if (isLevelMax && !isSectionMax && isCurrent) {
            UIEventSystem.EnableInput = false;
            CreateLargeCoins(GameInitConfig.Instance.sectionFinishReward, doubleGold, () => {
                ExitAnimation(true);
            });
        } else if (isSectionMax && isLevelMax && isCurrent) {
            UIEventSystem.EnableInput = false;
            CreateLargeCoins(GameInitConfig.Instance.chapterFinishReward, doubleGold, () => {
                ExitAnimation(false);
            });
        } else if (MonoSingleton<GameData>.Instance.GetLastLvValue() <= MonoSingleton<GameData>.Instance.FinishLvValue) {
            ExitToChapter();
        } else {
            // Interstitials start at a level value at or past the configured start, encoded
            // chapter * 10000 + section * 100 + level, so 2, 3, 5 give 20305.
            bool pastAdsStart = (RuntimeSolvedLevelData.GetValue(chapterIndex, sectionIndex, levelIndex) >= (SDKInfo.Inst._AdsInfos.StartChapter * 10000 + SDKInfo.Inst._AdsInfos.StartSection * 100 + SDKInfo.Inst._AdsInfos.StartLevel));
            if (pastAdsStart && AdProviderCaptain.getInstance().HasInterstitial() && AdProviderCaptain.getInstance().IsInterstitialCdRight()) {
                AdProviderCaptain.getInstance().ShowAds_Interstitial(null);
                SDKBridge.GetInstance().Analytic(AnalyticConstant.INTERSTITIAL_LEVEL_PASS, new string[]{});
            }
            FireHideAni();
            VictoryHideAni();
            hideButton();

            // Display runs after the squares have animated out.
            onDisableAniMap(true, () => {
                Display();
            });
            OnShowMap(true);
        }
    }

	/// <summary>
	/// Animates out whichever of the double ad, +50 ad and switch buttons is visible and
	/// deactivates it.
	/// </summary>
	private void hideButton() {
        if (AdsButton.activeInHierarchy) {
            AdsButton.GetComponent<Aux_BtnAni>().ui_out(()=> {
                AdsButton.SetActive(false);
            });
        }

        if (GoldAdsButton.activeInHierarchy) {
            GoldAdsButton.GetComponent<Aux_BtnAni>().ui_out(()=> {
                GoldAdsButton.SetActive(false);
            });
        }

        if (GameSwitch.gameObject.activeInHierarchy) {
            GameSwitch.GetComponent<Aux_BtnAni>().ui_out(()=> {
                GameSwitch.gameObject.SetActive(false);
            });
        }
    }

	/// <summary>
	/// One +50 ad per win; clearing isAdsCalled lets exactly one GoldAdsCallBack act.
	/// </summary>
	public void OnGoldAdsButtonClick () {
		if (isGoldAdsClicked) {
			return;
		}
		isGoldAdsClicked = true;
		GameData.isAdsCalled = false;

		SDKBridge.GetInstance().Analytic(AnalyticConstant.REWARD_LEVEL_PASS_GET_FIFTY, new string[]{});
		AdProviderCaptain.getInstance().ShowAds_Video(() => { GoldAdsCallBack(true); }, () => { GoldAdsCallBack(false); });
	}

	/// <summary>
	/// Only a reward pays GoldAdsRewards, 0.2 s later from the button's gold image with the
	/// double-valid check; the button leaves either way.
	/// </summary>
	private void GoldAdsCallBack (bool isReward) {
		if (GameData.isAdsCalled) {
			return;
		}
		GameData.isAdsCalled = true;
		
		if (isReward) {
			Common_Expand.delayCall(this, ()=> {
				CreateFlyCoins(false, CommonUIManager.Instance.transform, GoldAdsButton.transform.Find("GoldImage").position, null, SDKInfo.Inst._AdsInfos.GoldAdsRewards, 3, true);
			}, 0.2f);
		}

		GoldAdsButton.GetComponent<Aux_BtnAni>().ui_out(()=> {
			GoldAdsButton.SetActive(false);
		});
	}

	/// <summary>
	/// Next without ads: the same section and chapter branches as AdsCallBack, paid undoubled, else
	/// the teardown and Display.
	/// </summary>
	public void PlayNextAni () {
		if (MonoSingleton<Test>.Instance.IsTest) {
			isLevelMax = true;
			isSectionMax = true;
			isCurrent = true;
		}
		if (isLevelMax && !isSectionMax && isCurrent) {
			CreateLargeCoins(GameInitConfig.Instance.sectionFinishReward, false, () =>
				{
					ExitAnimation(true);
				});
		} else if (isSectionMax && isLevelMax && isCurrent) {
			CreateLargeCoins(GameInitConfig.Instance.chapterFinishReward, false, () =>
				{
					ExitAnimation(false);
				});
		} else {
			FireHideAni();
			VictoryHideAni();
			onDisableAniMap(true, () =>
			{
				Display();
			});
			OnShowMap(true);
		}
	}

	/// <summary>
	/// Returns the board to its play scale and position.
	/// </summary>
	private void PaperMove () {
		CrosswordAreaImage.transform.DOScale(1f, winDuration);
		CrosswordAreaImage.GetComponent<RectTransform>().DOAnchorPosY(CrosswordAreaImagePositionY, winDuration);
	}

	/// <summary>
	/// Shows the theme clear screen for this chapter with its buttons; the small banner shows only
	/// when FloatingWindowBanner allows it.
	/// </summary>
	public void SectionWin () {
		if (scaler == null) {
			scaler = ThemeClearUIManager.Instance.Scaler;
		}
		ThemeClearUIManager.Instance.isThemesClear = true;
        ThemeClearUIManager.Instance.ChapterIndex = chapterIndex;
		UIMovement.GetInstance().UI_MyMoveIn(scaler);
		Aux_BtnAni.grpIn("ThemeClearButton");
		if(SDKBridge.GetInstance().FloatingWindowBanner())
		{
			AdProviderCaptain.getInstance().ShowAds_SmallBanner();
		}
	}

	private GameObject scaler;

	/// <summary>
	/// Hands each board square to PlayUIManager.onDisableAniMap after its own 0.1 to 0.3 s delay.
	/// endCall is chained to the tween of the last square handed on, only when chainEndCall is set and
	/// that tween exists; with no squares endCall never runs.
	/// </summary>
	public void onDisableAniMap (bool chainEndCall, System.Action endCall = null) {
		Debug.Log("DisableAniMap!");
		int index = 0;
		for (int i = 0; i < aniMap.Count; i++) {
			GameObject item = aniMap[i];
			float timer = 0;
			float delay = UnityEngine.Random.Range(0.1f, 0.3f);
			PlayUIManager playUIManager = GetComponent<PlayUIManager>();
			DOTween.To(() => timer, x => timer = x, 1f, delay).OnComplete(()=> {
				index++;
				Tween tween = playUIManager.onDisableAniMap(item);
				if (index == aniMap.Count && tween != null && chainEndCall) {
					tween.OnComplete(()=> {
						endCall();
					});
				}
			});
		}
	}

	/// <summary>
	/// Shows the shuffle area and returns the board to play layout; with isFlag it also plays the
	/// bottle animation, calls SelWordRandomDisplay after Next leaves and hides the dictionary
	/// button.
	/// </summary>
	public void OnShowMap (bool isFlag) {
		ShuffleCenterPostion.SetActive(true);
		if (isFlag) {
			PlayUIManager.Instance.bottle.PlayAddExtraWordAni();
			NextButton.GetComponent<Aux_BtnAni>().ui_out(()=> {
				Debug.Log("next5");
				GetComponent<PlayUIManager>().SelWordRandomDisplay();
				NextButton.SetActive(false);
                GameSwitch.gameObject.SetActive(false);
			});

            if (Dic_Button.activeInHierarchy) {
                Dic_Button.GetComponent<Aux_BtnAni>().ui_out(()=> {
                    StopCoroutine("WaitTagShine");
                    Dic_Button.SetActive(false);
                });
            }
		}

		CrosswordAreaImage.transform.DOScale(1f, winDuration);
		CrosswordAreaImage.GetComponent<RectTransform>().DOAnchorPosY(CrosswordAreaImagePositionY, winDuration);
	}

	/// <summary>
	/// Leaves the win screen on the return path, letting a visible gift leave first with a 0.5 s
	/// wait.
	/// </summary>
	public void OnReturn (System.Action endCall) {
		if (Gift.activeSelf) {
			StartCoroutine(challengeFiveUIOut());
			Common_Expand.delayCall(this, ()=> {
				DoReturn(endCall);
			}, 0.5f);
		} else {
			DoReturn(endCall);
		}
	}

	/// <summary>
	/// Hides the win animations and buttons and the banner, animates the squares out with endCall
	/// at the end, and restores the board.
	/// </summary>
	private void DoReturn(System.Action endCall) {
		FireHideAni();
		VictoryHideAni();
		NextButton.GetComponent<Aux_BtnAni>().ui_out(()=> {
			Debug.Log("next6");
			NextButton.SetActive(false);
            GameSwitch.gameObject.SetActive(false);
		});

		if (Dic_Button.activeInHierarchy) {
            Dic_Button.GetComponent<Aux_BtnAni>().ui_out(()=> {
                StopCoroutine("WaitTagShine");
                Dic_Button.SetActive(false);
            });
        }

		AdProviderCaptain.getInstance().HideAds_Banner();
		onDisableAniMap(true, endCall);
		CrosswordAreaImage.transform.DOScale(1f, winDuration);
		CrosswordAreaImage.GetComponent<RectTransform>().DOAnchorPosY(CrosswordAreaImagePositionY, winDuration);
	}

	/// <summary>
	/// Rebuilds the board for the level GameData now points to and redraws the letters and shuffle.
	/// </summary>
	public void Display () {
		SetupGame();
		PlayUIManager.Instance.bottle.ShowNo();
		GetComponent<PlayUIManager>().RandomDisplay();
		GetComponent<Shuffle>().OnEnable();
	}

	/// <summary>
	/// 底部按钮进入动画
	/// </summary>
	public void BottomButtonsMoveIn () {
		// Slides the bottom bar to bottomBorderPostionY and clears the hint button; does nothing
		// before bottomBorder has been found.
		if (bottomBorder != null) {
			bottomBorder.GetComponent<RectTransform>().DOAnchorPosY(bottomBorderPostionY, 0.5f).SetEase(aniBbShowCurve);
			PlayUIManager.Instance.hintBtt.Clear();
		}
	}

	private GameObject bottomBorder;
	private float bottomBorderPostionY;
	
	/// <summary>
	/// Builds a level. clearMap must run before loadDiskLevel, which fills cell_maxtrix for
	/// LoadMap; ExcuteButterflyMove then picks the first butterfly cell and saved extra words join
	/// SelectedWords. The piggy decision comes last because it needs dataInfo.
	/// </summary>
	private void SetupGame () {
		CrosswordAreaPanel = transform.Find("Root/CrosswordAreaImage").gameObject;
		AreaPanel = CrosswordAreaPanel.transform.Find("AreaImage").gameObject;
		clearMap();
		MonoSingleton<WordsManager>.Instance.isLock = false;

		BottomButtonsMoveIn();
		loadDiskLevel();
		LoadMap();
		ExcuteButterflyMove();
		AddExtraToSelectedWords();
		if (AdsButton != null) {
			AdsButton.SetActive(false);
		}
		AdProviderCaptain.getInstance().HideAds_Banner();
		collectToPiggyBank = MonoSingleton<PiggyBankManager>.Instance.Activated() && MonoSingleton<PiggyBankManager>.Instance.ShouldCollectGold(dataInfo);
	}

	/// <summary>
	/// Starts the five-level window only when none is running, storing the time in DateTime binary
	/// form.
	/// </summary>
	public void FiveLevelsTimeSet () {
		if (!MonoSingleton<GameData>.Instance.FiveLevelsTime()) {
			PlayerPrefs.SetString("fiveLevelStartTime", DateTime.Now.ToBinary().ToString());
			Debug.Log("Set Time");
		} else {
			Debug.Log("Dont need Set");
		}
	}

	/// <summary>
	/// Refreshes the timer every 0.5 s while the window is open and gold doubling is off, then
	/// fades the timer out if shown.
	/// </summary>
	private IEnumerator CountDownActivity () {
		while (MonoSingleton<GameData>.Instance.FiveLevelsTime() && !GameData.isGoldDouble) {
			CountDownFiveLevels();
			yield return new WaitForSeconds(0.5f);
		}

		if (CountDown.activeInHierarchy) {
			Graphic graphic = CountDown.GetComponent<Graphic>();
			graphic.DOFade(0f, 1f).OnComplete(() => {
				CountDown.SetActive(false);
			});
		}
	}

	/// <summary>
	/// Shows the minutes and seconds left of the FiveLevelCD window; 12 min 20 s into a 30 minute
	/// window shows "17:40". A missing key or a stored 0 gives DateTime.FromBinary(0), so the
	/// window reads as long over and the text is cleared.
	/// </summary>
	private void CountDownFiveLevels () {
		Text text = CountDown.GetComponent<Text>();
		DateTime from = DateTime.Now;
		string currentTimeStr = PlayerPrefs.GetString("fiveLevelStartTime");
		long currentTimeL = 0;
		if (!currentTimeStr.Equals(string.Empty)) {
			currentTimeL = Convert.ToInt64(currentTimeStr);
		}

		DateTime currentTime = DateTime.FromBinary(currentTimeL);
		TimeSpan ts = from.Subtract(currentTime);
		if (ts.TotalMinutes <= SDKInfo.Inst.FiveLevelCD) {
			text.text = string.Format("{0:D2}:{1:D2}", SDKInfo.Inst.FiveLevelCD - ts.Minutes - (ts.Seconds > 0 ? 1 : 0), (60 - ts.Seconds) % 60);
		} else {
			text.text = string.Empty;
		}
	}

	/// <summary>
	/// Starts the triple coin clock and ends the five-level window by storing a start of 0.
	/// </summary>
	private void resetChallengeTiming () {
		Debug.Log("TripleCoinTimeSet" + DateTime.Now.ToBinary());
		PlayerPrefs.SetString("tripleCoinRewardStartTime", DateTime.Now.ToBinary().ToString());
		PlayerPrefs.SetString("fiveLevelStartTime", "0");
	}

	[SerializeField]
	private Image _starsFrame;
	[SerializeField]
	private Image[] _stars;
	[SerializeField]
	private Vector3 _giftPosFrom;
	[SerializeField]
	private Vector3 _giftPosTo;
	[SerializeField]
	private AnimationCurve _giftGroundCurve;
	[SerializeField]
	private Sprite _coinNormal;
	[SerializeField]
	private Sprite _coin3x;

	private GameObject _gift;
	/// <summary>
	/// Lazily found under Root.
	/// </summary>
	private GameObject Gift {
		get {
			if (_gift == null) {
				_gift = transform.Find("Root/Gift").gameObject;
			}
			return _gift;
		}
	}

	/// <summary>
	/// Shows the five-level challenge after a win: timer, star frame with the earned stars, and the
	/// gift hopping in. With NewLevel a star is added and saved, capped at 5. At five stars, or the
	/// debug switch, input locks, stars and gift burst, the gold coin panel opens and is waited on,
	/// the badge turns 3x on a section's last level, and count and timers reset.
	/// </summary>
	private IEnumerator challengeFive () {
		// The timer fades in only when hidden, and CountDownActivity is restarted by name so a
		// single copy runs.
		if (!CountDown.activeInHierarchy) {
			CountDown.SetActive(true);
			Graphic graphic = CountDown.GetComponent<Graphic>();
			Color c = graphic.color;
			c.a = 0;
			graphic.color = c;
			graphic.DOFade(1f, 1f);

			StopCoroutine("CountDownActivity");
			StartCoroutine("CountDownActivity");
		}

		int curNumStar = PlayerPrefs.GetInt("runningFiveLevels");

		Gift.SetActive(true);
		RectTransform giftTrans = Gift.transform as RectTransform;
		giftTrans.anchoredPosition3D = _giftPosFrom;

		_starsFrame.gameObject.SetActive(true);
		foreach (var star in _stars) {
			star.transform.localScale = Vector3.zero;
		}

		for (int i = 0; i < curNumStar; i ++) {
			_stars[i].sprite = enableStar;
		}

		WaitForSeconds wait = new WaitForSeconds(0.1f);

		_starsFrame.color = _colorAlpha;

		_starsFrame.DOFade(1f, 0.15f);
		yield return wait;
		
		var PingPongCurve = this.GetComponent<PlayUIManager>().PingPongCurve;
		for (int i = 0; i < _stars.Length; i++) {
			Image star = _stars[i];
			Vector2 starPos = star.rectTransform.anchoredPosition;
			star.rectTransform.DOAnchorPosY(starPos.y + 40, 0.6f).SetEase(PingPongCurve);

			star.transform.DOScale(1f, 0.15f).SetEase(Ease.OutSine);
			yield return wait;
		}

		// The gift moves from _giftPosFrom to _giftPosTo in 0.3 s, arcing up to 128 units by
		// curve, then squashes and stretches by up to 25% for 0.8 s.
		Vector3 giftMoveVec = _giftPosTo - _giftPosFrom;
		DOTween.To(() => 0f, val => {
			Vector3 _anchoredPosition3D = _giftPosFrom + giftMoveVec * val;
			_anchoredPosition3D.y += 128f * curve.Evaluate(val);
			giftTrans.anchoredPosition3D = _anchoredPosition3D;
		}, 1f, 0.3f).SetEase(Ease.Linear).OnComplete(()=> {
			DOTween.To(() => 0f, val => {
				float stretch = _giftGroundCurve.Evaluate(val) * 0.25f;
				giftTrans.localScale = new Vector3(1f + stretch, 1f - stretch, 1f);
			}, 1f, 0.8f).SetEase(Ease.Linear);
		});

		yield return new WaitForSeconds(0.3f);

		// The new star lights 0.5 s later at index curNumStar, so with three earned the fourth
		// lights.
		if (NewLevel) {
			int newStarCum = curNumStar + 1;
			Common_Expand.delayCall(this, ()=> {
				Image addStar = _stars[curNumStar];
				DOTween.To(() => 0f, val => {
					float size = 1f + curve.Evaluate(val) * 0.25f;	
					addStar.transform.localScale = new Vector3(size, size, size);
				}, 1f, 0.15f);

				addStar.sprite = enableStar;
				Transform psObj = PoolMaster.GetInstance().SpawnItem(PoolType.PSStarEnable, addStar.transform.position, Quaternion.identity);
				psObj.transform.localScale = Vector3.one;

				Renderer[] renderList = psObj.GetComponentsInChildren<Renderer>();
				foreach (Renderer item in renderList) {
					item.sortingOrder = 4;
				}
			}, 0.5f);

			PlayerPrefs.SetInt("runningFiveLevels", Math.Min(5, newStarCum));

			if (newStarCum >= 5 || MonoSingleton<TestConsole>.Instance.getChallengeFiveInstant) {
				UIEventSystem.EnableInput = false;

				// On a section's last level the burst waits 2 s so it follows the section reward.
				if (levelIndex == levelMaxIndex) {
					yield return new WaitForSeconds(2f);
				}

				for (int i = 0; i < _stars.Length; i ++) {
					Image star = _stars[i];
					Transform psObj = PoolMaster.GetInstance().SpawnItem(PoolType.PSStarFinish, star.transform.position, Quaternion.identity);
					psObj.transform.localScale = Vector3.one;

					Renderer[] renderList = psObj.GetComponentsInChildren<Renderer>();
					foreach (Renderer item in renderList) {
						item.sortingOrder = 4;
					}

					star.gameObject.SetActive(false);
					yield return wait;
				}

				CountDown.gameObject.SetActive(false);
				_starsFrame.DOFade(0f, 0.15f);
				{
					Transform psObj = PoolMaster.GetInstance().SpawnItem(PoolType.PSGift, Gift.transform.position + new Vector3(0f, 256f), Quaternion.identity);
					psObj.transform.localScale = Vector3.one;
					Renderer[] renderList = psObj.GetComponentsInChildren<Renderer>();
					foreach (Renderer item in renderList) {
						item.sortingOrder = 4;
					}
				}
				Gift.SetActive(false);
				yield return new WaitForSeconds(1f);

				GoldCoinUIManager.Instance.Show();
				UIEventSystem.EnableInput = true;

				// Waits frame by frame until the gold coin panel closes.
				while (GoldCoinUIManager.Instance.gameObject.activeSelf) {
					yield return null;
				}

				if (levelIndex == levelMaxIndex) {
					Image sectionImg = SectionCoinImage.GetComponent<Image>();
					sectionImg.sprite = _coin3x;
					sectionImg.SetNativeSize();
					sectionImg.rectTransform.localScale = Vector3.zero;
					sectionImg.rectTransform.DOScale(1f, 0.6f).SetEase(Ease.OutBack);
					_coin3xHint.gameObject.SetActive(true);
					_coin3xHint.rectTransform.localScale = Vector3.zero;
					_coin3xHint.rectTransform.DOScale(1f, 0.6f).SetEase(Ease.OutBack);

					Transform psObj = PoolMaster.GetInstance().SpawnItem(PoolType.PSGift, sectionImg.rectTransform.position, Quaternion.identity);
					psObj.transform.localScale = Vector3.one;
					Renderer[] renderList = psObj.GetComponentsInChildren<Renderer>();
					foreach (Renderer item in renderList) {
						item.sortingOrder = 4;
					}
				}

				PlayerPrefs.SetInt("runningFiveLevels", 0);
				resetChallengeTiming();

				_starsFrame.gameObject.SetActive(false);
				for (int i = 0; i < _stars.Length; i ++) {
					Image star = _stars[i];
					star.gameObject.SetActive(true);
					star.sprite = disableStar;
				}
			}
		}
	}

	/// <summary>
	/// 挑战五关判定完成
	/// </summary>
	private IEnumerator challengeFiveUIOut () {
		// Reverses the challenge UI: timer fades, stars shrink one by one, frame fades and the
		// gift slides 256 units right before both deactivate 0.4 s later.
		WaitForSeconds wait = new WaitForSeconds(0.1f);
		Graphic graphic = CountDown.GetComponent<Graphic>();
		graphic.DOFade(0f, 1f).OnComplete(() => {
				CountDown.SetActive(false);
			});
		
		for (int i = 0; i < _stars.Length; i ++) {
			Image star = _stars[i];
			star.transform.DOScale(0f, 0.15f).SetEase(Ease.InBack);
			yield return wait;
		}
		_starsFrame.DOFade(0f, 0.15f);

		RectTransform giftTrans = Gift.transform as RectTransform;
		giftTrans.DOAnchorPos3D(giftTrans.anchoredPosition3D + new Vector3(256f, 0f, 0f), 0.4f).SetEase(Ease.InBack);
		yield return new WaitForSeconds(0.4f);
		_starsFrame.gameObject.SetActive(false);
		Gift.SetActive(false);
	}

	/// <summary>
	/// True when the level on screen is the stored solved level.
	/// </summary>
	private bool LevelIsNew () {
		if (MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex == chapterIndex
			&& MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex == sectionIndex
			&& MonoSingleton<GameData>.Instance.solvedLevel.LevelIndex == levelIndex) {
			return true;
		}
		return false;
	}

	[SerializeField]
	private Sprite enableStar;

	[SerializeField]
	private Sprite disableStar;

	/// <summary>
	/// Star frame colour at alpha 0; challengeFive applies it and then fades alpha to 1.
	/// </summary>
	private static readonly Color _colorAlpha = new Color32(31, 69, 76, 0);

	/// <summary>
	/// Pops the spin button in from zero scale unless it is already shown.
	/// </summary>
	public void ShowSpin () {
		if (ButtonSpin.activeInHierarchy)
			return;

		ButtonSpin.SetActive(true);
		ButtonSpin.transform.localScale = Vector3.one;
		ButtonSpin.transform.DOScale(0f, 0.5f).From().SetEase(Ease.OutBack);
	}

	/// <summary>
	/// A 1 s lock ignores rapid taps before the spin canvas is created.
	/// </summary>
	public void onSpinButtonClick () {
		if (Common_Expand.isTimeLock("onSpinButtonClick_UI", 1f)) {
			return;
		}

		Instantiate(spinCanvas);
		SDKBridge.GetInstance().Analytic(AnalyticConstant.CLICK_LUCK_SPIN, new string []{});
	}

	/// <summary>
	/// After a spin: clears the hint button, resets FailCombo and shrinks the button away.
	/// </summary>
	public void spinUsed () {
		PlayUIManager.Instance.hintBtt.Clear();
		MonoSingleton<WordsManager>.Instance.FailCombo = 0;
		ButtonSpin.transform.DOScale(0f, 0.5f).SetEase(Ease.InBack).OnComplete(()=>{
			ButtonSpin.SetActive(false);
		});
	}

	public bool isSpinButtonShow {
		get {
			return ButtonSpin.activeInHierarchy;
		}
	}

	public void OnDictionaryButtonClick () {
		Instantiate(Dic_Prefab);
	}

	/// <summary>
	/// After 3 s, shines the dictionary tag about every 8 s while it is shown, hiding it once no
	/// dictionary gift is ready.
	/// </summary>
	private IEnumerator WaitTagShine () {
		yield return new WaitForSeconds(3f);
		while (Dic_tag.activeInHierarchy) {
			Tag_Shine();
			for (int i = 0, n = 8; i < n; i ++) {
				yield return new WaitForSeconds(1f);
				if (GameData.Dic_GiftReadyList.Count < 1) {
					Dic_tag.SetActive(false);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Each shine gets its own material copy; ProcessValue sweeps from 2 to -0.5 over 2 s while
	/// OverLight rises to 1 and falls back, 0.8 s each, starting 0.3 s in.
	/// </summary>
	private void Tag_Shine () {
		if (!Dic_tag.activeInHierarchy)
			return;

		Image image = Dic_tag.GetComponent<Image>();
		Material material = Instantiate(Material_Shine);
		image.material = material;
		material.SetFloat("_ProcessValue", 2f);
		material.SetFloat("_OverLight", 0f);
		material.DOFloat(-0.5f, "_ProcessValue", 2f).OnComplete(()=> {
			material.SetFloat("_OverLight", 0f);
		});

		Common_Expand.delayCall(this, ()=>{
			material.DOFloat(1f, "_OverLight", 0.8f).OnComplete(()=> {
				material.DOFloat(0f, "_OverLight", 0.8f);
			});
		}, 0.3f);
	}
}
