/*
 * Shows remaining uses as a row of icons cloned from a hidden template.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExtraPanelCountShow : MonoBehaviour {
    public Image imgPre;
    public float imageWidth = 100f;
    private List<Image> _nowIcons = new List<Image>();
	// Use this for initialization
	void Start () {
        imgPre.gameObject.SetActive(false);
	}

    public void Show(int validCount,int totalCount)
    {
        // Drops destroyed icons, clones more until totalCount exist, each imageWidth further left
        // (the third at -200 with width 100), then activates only the first validCount; icons
        // beyond a smaller totalCount are kept.
        _nowIcons.RemoveAll(obj => obj == null);
        if (_nowIcons.Count < totalCount)
        {
            for (int i = _nowIcons.Count; i < totalCount; i++)
            {
                var img = Instantiate(imgPre, transform);
                img.rectTransform.anchoredPosition = new Vector2(-_nowIcons.Count * imageWidth, 0);
                _nowIcons.Add(img);
                img.gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < _nowIcons.Count; i++)
        {
            _nowIcons[i].gameObject.SetActive(i < validCount);
        }
    }
}
