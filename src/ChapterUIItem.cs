/*
 * Builds one chapter block from GameData's runtime chapter: a header plus one section button per
 * section. The buttons are stacked downward from topPadding, one sectionHeight apart, and the item
 * then resizes its own RectTransform to fit them. SetChapter rebuilds the buttons from scratch,
 * while Refresh re-reads progress for the header and every button without rebuilding anything.
 * Each button click is forwarded through onSectionSelect as a chapter index and section index
 * pair.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChapterUIItem : MonoBehaviour
{
    public Action<int, int> onSectionSelect;

    public float topPadding = 153;
    public float sectionHeight = 100;

    public ChapterUIItemHead head;

    public ChapterUISectionBtt sectionBttPre;

    public float bottomPadding = 0;

    private int _chapterIndex = 0;

    private List<ChapterUISectionBtt> _sectionBtts = new List<ChapterUISectionBtt>();

    public bool debug = false;
    public int debugChapterIndex;

    void Start()
    {
        // The template stays hidden, and SetChapter activates each clone it makes.
        sectionBttPre.gameObject.SetActive(false);
    }


    public List<ChapterUISectionBtt> Sections
    {
        get { return _sectionBtts; }
    }

    // 根据关卡数初始化关卡按钮
    public void SetChapter(int chapterIndex)
    {
        foreach (var item in _sectionBtts)
        {
            // Destroys the old buttons first, so calling SetChapter again does not stack
            // duplicates.
            Destroy(item.gameObject);
        }

        _sectionBtts.Clear();
        _chapterIndex = chapterIndex;
        head.SetChapter(chapterIndex);
        var runtimeChapterDomain = GameData.Instance.runtimeChapters[chapterIndex];

        var y = topPadding;
        for (int i = 0; i < runtimeChapterDomain.chapter.Sections.Count; i++)
        {
            var item = Instantiate(sectionBttPre, transform);
            item.SetSection(chapterIndex, i);
            var rt = (RectTransform) item.transform;
            rt.anchoredPosition = new Vector2(0, -y);
            y += sectionHeight;
            item.gameObject.SetActive(true);
            item.onClick = OnSectionOnClick;
            _sectionBtts.Add(item);
        }

        // Example with the defaults and 3 sections: the height is 153 + 3 * 100 + 0 = 453.
        y += bottomPadding;
        var rtt = (RectTransform) transform;
        var sd = rtt.sizeDelta;
        sd.y = y;
        rtt.sizeDelta = sd;
    }

    void OnSectionOnClick(ChapterUISectionBtt btt)
    {
        if (onSectionSelect != null)
        {
            // Passes this item's stored chapter index together with the section index of the
            // clicked button.
            onSectionSelect(_chapterIndex, btt.SectionIndex);
        }
    }

    public void Refresh()
    {
        head.Refresh();
        for (int i = 0; i < _sectionBtts.Count; i++)
        {
            _sectionBtts[i].Refresh();
        }
    }

    void Update()
    {
        if (debug)
        {
            debug = false;
            SetChapter(debugChapterIndex);
        }
    }
}
