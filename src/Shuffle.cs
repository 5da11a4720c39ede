/*
 * Lays the level's letter tiles on a circle around selectWord and reshuffles them with tweens.
 * OnEnable sizes the arrays from WordsCount, takes the tiles from CreateGameLevel, places them at
 * once and gives each a random tilt. The shuffle button gathers all tiles to the centre, permutes
 * the circle slots, and after delayTimer tweens each tile to its new slot. WordsCount is read from
 * CreateGameLevel on every access, while the arrays are sized from it once per enable, and
 * OnDisable destroys the tiles by their Picture component.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Shuffle : MonoSingleton<Shuffle>
{
    [HideInInspector]
    public int WordsCount { get { return CreateGameLevel.Instance.GetWordLength(); } }

    private GameObject[] Words;
    private Vector3[] selectedWordsPosition;
    private Vector3[] rotateAngles;

    public GameObject ShuffleImage;
    public GameObject ShuffleButton;
    public GameObject selectWord;
    /// <summary>
    /// Five tilt angles, filled as -30, -15, 0, 15 and 30 degrees.
    /// </summary>
    private int anglesCount = 5;
    public float radius = 100;
    public float delayTimer = 0.5f;

    private float scale = 1.0f;
    private float endScale = 1.05f;
    private float duration = 0.5f;

    override protected void Initialize()
    {
    }

    public void OnEnable()
    {
        selectedWordsPosition = new Vector3[WordsCount];
        Words = new GameObject[WordsCount];
        rotateAngles = new Vector3[anglesCount];
        InitRotateAngles();
        InitSelectedWordsPosition(radius, WordsCount);
        InitWords();
        WordsRotate();
        WordsMoveToPosition();
    }

    public void OnDisable()
    {
        Picture[] pictures = selectWord.GetComponentsInChildren<Picture>();
        foreach (Picture picture in pictures)
        {
            Destroy(picture.gameObject);
        }
    }

    /// <summary>
    /// True only when every tile is within 0.1 world units of the centre, as after the gather
    /// tween.
    /// </summary>
    public bool CheckCenterPosition()
    {
        bool isSuccess = true;
        foreach (GameObject go in Words)
        {
            if ((go.transform.position - selectWord.transform.position).magnitude > 0.1f)
            {
                isSuccess = false;
                break;
            }
        }
        return isSuccess;
    }

    private void InitRotateAngles()
    {
        for (int i = 0; i < anglesCount; i++)
        {
            rotateAngles[i] = new Vector3(0, 0, i * 15 - 30);
        }
    }

    private void InitSelectedWordsPosition(float radius, int wordsCount)
    {
        // The radius grows 3% for each tile beyond three: a base of 100 with 7 tiles gives 112.
        radius = radius * (1 + (wordsCount - 3) * 0.03f);
        float fullTurn = 360.0f;
        float fullTurnRad = Mathf.Deg2Rad * fullTurn;
        // Starting at a full turn and stepping backward, with sin for x and cos for y, puts slot 0
        // straight above the centre and later slots counterclockwise.
        float angle = fullTurnRad;
        float angleStep = fullTurnRad / wordsCount;
        for (var i = 0; i < wordsCount; i++)
        {
            var x = Mathf.Cos(angle);
            var y = Mathf.Sin(angle);
            selectedWordsPosition[i] = new Vector3(radius * y, radius * x, 0) + selectWord.transform.position;
            angle -= angleStep;
        }
    }

    private void InitWords()
    {
        CreateGameLevel.Instance.InitWords().CopyTo(Words, 0);
        for (int i = 0; i < WordsCount; i++)
        {
            // Each enable reparents the tiles under selectWord and adds fresh line-drawing
            // components to them.
            Words[i].transform.SetParent(selectWord.transform);
            Words[i].transform.localScale = Vector3.one;
            Words[i].AddComponent<WordDrawLine>();
            Words[i].AddComponent<ClearDrawLine>();
        }
    }

    private void WordsRotate()
    {
        for (int i = 0; i < WordsCount; i++)
        {
            int chooseAngle = Random.Range(0, anglesCount);
            // Reset to upright first so each tween turns from zero to one of the five tilts.
            Words[i].transform.rotation = Quaternion.identity;
            Words[i].transform.DORotate(rotateAngles[chooseAngle], delayTimer);
        }
    }

    private void WordsMoveToPositionAnimation(float delayTimer = 0.0f)
    {
        for (int i = 0; i < WordsCount; i++)
        {
            // The parameter hides the delayTimer field; a call without an argument moves the tiles
            // over 0 s.
            Words[i].transform.DOMove(selectedWordsPosition[i], delayTimer);
        }
    }

    private void WordsMoveToPosition()
    {
        for (int i = 0; i < WordsCount; i++)
        {
            Words[i].transform.position = selectedWordsPosition[i];
        }
    }

    public void OnShuffleBtnClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        MonoSingleton<LevelSounds>.Instance.PlayAudio("shuffle");
        foreach (GameObject go in Words)
        {
            go.transform.DOMove(selectWord.transform.position, delayTimer);
        }

        // The gather tween and the slot shuffle start together; after delayTimer the tiles spread
        // out to the shuffled slots and get new tilts.
        ShuffleSequence();
        OnShuffleAnimation();
        Function.delayCall(() =>
        {
            WordsMoveToPositionAnimation(delayTimer);
            WordsRotate();
        }, delayTimer);
    }

    private void OnShuffleAnimation()
    {
        ShuffleImage.transform.DOScale(endScale, duration);
        ShuffleButton.transform.DOScale(endScale, duration);

        // Both timer tweens only wait out duration before scaling each target back to 1, giving a
        // 0.5 s grow then a 0.5 s shrink.
        float timer = 0f;
        DOTween.To(() => timer, x => timer = x, 1, duration).OnComplete(() =>
        {
            ShuffleImage.transform.DOScale(scale, duration);
        });

        DOTween.To(() => timer, x => timer = x, 1, duration).OnComplete(() =>
        {
            ShuffleButton.transform.DOScale(scale, duration);
        });
    }

    private void ShuffleSequence()
    {
        for (int i = 0; i < WordsCount; i++)
        {
            // Each slot is swapped with a random one, possibly itself; e.g. order A B C with picks
            // 2, 0, 1 becomes C B A, then B C A, then B A C.
            int ran = Random.Range(0, WordsCount);
            Vector3 tmp = selectedWordsPosition[i];
            selectedWordsPosition[i] = selectedWordsPosition[ran];
            selectedWordsPosition[ran] = tmp;
        }
    }
}
