/*
 * Builds the level list for the current section as three parallel sets of children under this
 * object: a tinted background, a clickable button and a label for each level. All three are
 * stacked downward with the same 163-unit step, which is the 143 row height plus the Spacing of
 * 20. OnEnable must run InitLevelButton before InitLevelText, because SetSolvedImage appends one
 * status string per level to solvedTextes and InitLevelText reads them back by index. The grid
 * height is then summed from the buttons, and the parent ScrollRect's content is detached when the
 * list fits. OnDisable destroys every generated child and resets the shared state, so the next
 * enable rebuilds from scratch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelGrid : MonoSingleton<LevelGrid> {
	public int Spacing = 20 ;
	/// <summary>
	/// Never assigned here, so button rows start at y 0 and backgrounds at y -10.
	/// </summary>
	private float InitTop ;
	public float widht = 612 ;
	private float LevelButtonHeight = 143 ;
	private float InitTextTop = 16 ;

	/// <summary>
	/// Extra height added once, at the bottom of the grid, by SetLevelGridHeight.
	/// </summary>
	public float buttonPadding = 50 ;

	public bool isLock = false ;


	protected override void Initialize () {
	}

	void OnEnable () {
		InitLevelButtonBg () ;
		InitLevelButton();
		InitLevelText () ;
		SetLevelGridHeight () ;
  	}

    void OnDisable () {
		foreach (Button o in GetComponentsInChildren<Button>(true)) {
			Destroy(o.gameObject) ;
		}

		foreach (Text t in GetComponentsInChildren<Text>(true)) {
			Destroy(t.gameObject) ;
		}

		foreach (LevelButtonBg l in GetComponentsInChildren<LevelButtonBg>(true)) {
			Destroy(l.gameObject) ;
		}

		ThemesUIGamePlay.Instance.Clear ();

		// This list must be emptied along with the rows; otherwise the next InitLevelText would
		// read the previous section's statuses from the front of the list.
		solvedTextes.Clear () ;

		isFirst = true ;

		isLock = false ;
    }

	private List<string> solvedTextes = new List<string>();

	bool isFirst = true ;

	/// <summary>
	/// Runs SetLevelGridHeight a second time, only on the first render after each enable, then
	/// stays off until OnDisable sets isFirst again.
	/// </summary>
	void OnRenderObject () {
		if (isFirst) {
			SetLevelGridHeight () ;
			isFirst = false ;
		}
	}

	/// <summary>
	/// Sums each LevelButton's height plus Spacing, removes the trailing Spacing and adds
	/// buttonPadding. With 3 rows of 143 that is 3*163 - 20 + 50 = 519; with no rows it gives
	/// buttonPadding - Spacing, which is 30 by default.
	/// </summary>
	void SetLevelGridHeight () {
		var levelButtons = GetComponentsInChildren<LevelButton>() ;
		var height = 0f ;
		foreach (LevelButton l in levelButtons) {
			height += l.GetComponent<RectTransform>().sizeDelta.y ;
			height += Spacing ;
		}
		height -= Spacing ;
		height += buttonPadding ;
		GetComponent<RectTransform>().sizeDelta = new Vector2 (widht, height) ;


		// When the list is shorter than the viewport, unhooking the content stops the ScrollRect
		// from dragging it; LevelScrollRect hooks it back once the grid is taller.
		if (height < transform.parent.GetComponent<RectTransform>().sizeDelta.y) {
			
			transform.parent.GetComponent<ScrollRect>().content = null;
		}
	}

	/// <summary>
	/// Places one background per level, shifted 15 right and 10 above its button and tilted -0.75
	/// degrees, then tints it through SetLevelButtonBg.
	/// </summary>
	public void InitLevelButtonBg () {
		var prefab = ResourceManager.LoadObject ("Prefab", "LevelButtonBg") as GameObject ;
		var top = InitTop - 10;
		var sectionDomain = GameData.Instance.GetCurrentSectionDomain();
		for (int i = 0; i < sectionDomain.lvs.Count; i++) {
			GameObject newObj = Instantiate(prefab) ;
			newObj.transform.SetParent (transform) ;
			newObj.transform.localScale = Vector3.one ;
			newObj.transform.localEulerAngles = new Vector3 (0, 0, -0.75f) ;
			newObj.GetComponent<RectTransform>().anchoredPosition = new Vector2 (15, top) ;

			SetLevelButtonBg(newObj, i);
			top -= LevelButtonHeight + Spacing;
		}
	}

	/// <summary>
	/// Tints each background by where the shown section sits relative to solvedLevel. Earlier
	/// chapters or sections, and earlier levels in the same section, get 225,173,51; the level at
	/// solvedLevel.LevelIndex gets 116,233,66; later ones get 187,212,217. A later section in the
	/// same chapter matches no branch and keeps the prefab's colour.
	/// </summary>
	private void SetLevelButtonBg(GameObject levelButton, int levelIndex) {
		if (GameData.Instance.ChapterIndex < GameData.Instance.solvedLevel.ChapterIndex) {
			levelButton.GetComponent<Image>().color = new Color32(225, 173, 51, 255) ;
		}
		else if (GameData.Instance.ChapterIndex > GameData.Instance.solvedLevel.ChapterIndex) {
			levelButton.GetComponent<Image>().color = new Color32(187, 212, 217, 255);
		}
		else if (GameData.Instance.ChapterIndex == GameData.Instance.solvedLevel.ChapterIndex) {

			if (GameData.Instance.SectionIndex < GameData.Instance.solvedLevel.SectionIndex) {
				levelButton.GetComponent<Image>().color = new Color32(225, 173, 51, 255) ;
			}
			else if (GameData.Instance.SectionIndex == GameData.Instance.solvedLevel.SectionIndex) {

				if (levelIndex < GameData.Instance.solvedLevel.LevelIndex) {
					levelButton.GetComponent<Image>().color = new Color32(225, 173, 51, 255) ;
				}
				else if (levelIndex == GameData.Instance.solvedLevel.LevelIndex) {
					levelButton.GetComponent<Image>().color = new Color32(116, 233, 66, 255) ;
				}
				else {
					levelButton.GetComponent<Image>().color = new Color32(187, 212, 217, 255);
				}
			}
		}
	}

	public void InitLevelButton () {
		var prefab = ResourceManager.LoadObject ("Prefab", "LevelButton") as GameObject ;
		var top = InitTop ;
		var sectionDomain = GameData.Instance.GetCurrentSectionDomain();
		for (int i = 0; i < sectionDomain.lvs.Count; i++) {
			GameObject newObj = Instantiate (prefab) ;
			newObj.transform.SetParent (transform) ;
			newObj.transform.localScale = Vector3.one ;

			newObj.GetComponent<LevelButton>().LevelsIndex = i;
			newObj.GetComponent<LevelButton>().LevelName = sectionDomain.lvs[i].name;

			newObj.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0, top) ;

			SetSolvedImage (newObj, i) ;

			
			top -= LevelButtonHeight + Spacing ;


		}
	}

	/// <summary>
	/// Labels are numbered from 1 with no space, so index 0 reads Level1. Each label reads
	/// solvedTextes[i], so InitLevelButton must already have added one entry per level.
	/// </summary>
	public void InitLevelText () {
		var prefab = ResourceManager.LoadObject ("Prefab", "LevelText") as GameObject ;
		var top = InitTextTop ;
		var sectionDomain = GameData.Instance.GetCurrentSectionDomain();
		for (int i = 0; i < sectionDomain.lvs.Count; i++) {
			GameObject newObj = Instantiate (prefab) ;
			newObj.transform.SetParent (transform) ;
			newObj.transform.localScale = Vector3.one ;

			Text levelText = newObj.GetComponent<Text> () ;
			levelText.text = "Level" + (i + 1) ;

			Text solvedText = newObj.transform.Find("SolvedText").GetComponent<Text>() ;
			solvedText.text = solvedTextes[i] ;

			// Solved and current rows colour only the status line; locked rows, whose status is
			// empty, grey out the level label instead.
			if (solvedTextes[i] == "Solved") {
				solvedText.color = new Color32(147, 189, 49, 255) ;
			}
			else if (solvedTextes[i] == "Not solved") {
				solvedText.color = new Color32(28, 161, 67, 255) ;
			}
			else if (solvedTextes[i] == string.Empty) {
				levelText.color = new Color32(153, 144, 121, 255) ;
			}

			newObj.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0, top) ;
			top -= LevelButtonHeight + Spacing ;
			
		}
	}

	/// <summary>
	/// Chooses Solved, NoSolved or Lock for a row, sets the icon, mode and click listener, and
	/// appends the matching status string to solvedTextes. Appends must follow levelIndex order,
	/// because InitLevelText reads the list by position.
	/// </summary>
	public void SetSolvedImage (GameObject levelButton, int levelIndex) {

		var solvedImage = levelButton.transform.Find("SolvedImage").GetComponent<Picture>() ;

		var value = GameData.Instance.GetLastLvValue();

		// When GetLastLvValue is at most FinishLvValue, every row is treated as solved, whatever
		// its position.
		if (value <= GameData.Instance.FinishLvValue) {
			solvedImage.ImageName = "Solved";
			solvedTextes.Add("Solved");
			levelButton.GetComponent<LevelButton>().mode = "Solved";
			// The delegate captures this row's object, so each click calls OnButtonClick on that
			// row's own LevelButton.
			levelButton.GetComponent<Button>().onClick
				.AddListener( delegate () { levelButton.GetComponent<LevelButton>().OnButtonClick();} );
		}

		else {
			// Otherwise the row's state follows the same chapter, section and level comparison
			// against solvedLevel that SetLevelButtonBg uses.
			if (GameData.Instance.ChapterIndex < GameData.Instance.solvedLevel.ChapterIndex) {
				solvedImage.ImageName = "Solved";
				solvedTextes.Add("Solved");
				levelButton.GetComponent<LevelButton>().mode = "Solved";
				levelButton.GetComponent<Button>().onClick
					.AddListener( delegate () { levelButton.GetComponent<LevelButton>().OnButtonClick();} );
			}
			else if (GameData.Instance.ChapterIndex > GameData.Instance.solvedLevel.ChapterIndex) {
				solvedImage.ImageName = "Lock";
				solvedTextes.Add(string.Empty);
				levelButton.GetComponent<LevelButton>().mode = "Lock";
				levelButton.transform.Find("LevelImage").GetComponent<Image>().color = new Color32(191, 180, 151, 255);

				// Locked rows are not clickable, except when Test.Instance.IsTest is on, which
				// re-enables the button and wires the same handler.
				levelButton.GetComponent<Button>().enabled = false ;
				if (Test.Instance.IsTest) {
					levelButton.GetComponent<Button>().enabled = true ;
					levelButton.GetComponent<Button>().onClick
						.AddListener( delegate () { levelButton.GetComponent<LevelButton>().OnButtonClick();} );
				}
			}

			else if (GameData.Instance.ChapterIndex == GameData.Instance.solvedLevel.ChapterIndex) {
				if (GameData.Instance.SectionIndex < GameData.Instance.solvedLevel.SectionIndex) {
					solvedImage.ImageName = "Solved";
					solvedTextes.Add("Solved");
					levelButton.GetComponent<LevelButton>().mode = "Solved";

					levelButton.GetComponent<Button>().onClick
						.AddListener( delegate () { levelButton.GetComponent<LevelButton>().OnButtonClick();} );
				}
				// 章节号相同
				else if (GameData.Instance.SectionIndex == GameData.Instance.solvedLevel.SectionIndex) {
					// 关卡号比已解关卡小
					if (levelIndex < GameData.Instance.solvedLevel.LevelIndex) {
						solvedImage.ImageName = "Solved";
						solvedTextes.Add("Solved");

						levelButton.GetComponent<LevelButton>().mode = "Solved";

						levelButton.GetComponent<Button>().onClick
							.AddListener( delegate () { levelButton.GetComponent<LevelButton>().OnButtonClick();} );
					}
					// 关卡号相同
					else if (levelIndex == GameData.Instance.solvedLevel.LevelIndex) {
						// This row is the one to play next. Its status text is Not solved while
						// its mode is NoSolved, and InitLevelText matches on the status text.
						solvedImage.ImageName = "NoSolved";
						solvedTextes.Add("Not solved") ;

						levelButton.GetComponent<LevelButton>().mode = "NoSolved";

						levelButton.GetComponent<Image>().color = new Color32(229, 250, 114, 255);
						levelButton.GetComponent<Button>().onClick
							.AddListener( delegate () { levelButton.GetComponent<LevelButton>().OnButtonClick();} );
					}
					else {
						solvedImage.ImageName = "Lock";
						solvedTextes.Add(string.Empty);

						levelButton.GetComponent<LevelButton>().mode = "Lock";

						//lock img setColor  
						levelButton.transform.Find("LevelImage").GetComponent<Image>().color = new Color32(191, 180, 151, 255);
						levelButton.GetComponent<Button>().enabled = false ;

						if (Test.Instance.IsTest) {
							levelButton.GetComponent<Button>().enabled = true ;
							levelButton.GetComponent<Button>().onClick
								.AddListener( delegate () { levelButton.GetComponent<LevelButton>().OnButtonClick();} );
						}
					}
				}
				else {
					solvedImage.ImageName = "Lock";
					solvedTextes.Add(string.Empty);

					levelButton.GetComponent<LevelButton>().mode = "Lock";

					levelButton.transform.Find("LevelImage").GetComponent<Image>().color = new Color32(191, 180, 151, 255);

					levelButton.GetComponent<Button>().enabled = Test.Instance.IsTest;

					if (Test.Instance.IsTest) {
						levelButton.GetComponent<Button>().onClick
							.AddListener( delegate () { levelButton.GetComponent<LevelButton>().OnButtonClick();} );
					}
				}
			}
		}
	}
}
