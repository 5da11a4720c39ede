/*
 * The decorations of the shared background (the pie and the rob images), faded out while a bonus
 * game covers the background and faded back in afterwards.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CommonUIBgObjManager : MonoBehaviour
{
    private static CommonUIBgObjManager _instance;

    public static CommonUIBgObjManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CommonUIBgObjManager>();
                if (_instance == null)
                {
                    _instance = CommonUIManager.Instance.bgObjManager;
                }
            }
            return _instance;
        }
    }

    public Image pieImage;
    public Image robImage;
    public float fadeTime = 0.3f;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    public void PieFadeOut()
    {
        Fade(pieImage, 0f);
    }

    public void PieFadeIn()
    {
        Fade(pieImage, 1f);
    }

    public void RobFadeOut()
    {
        Fade(robImage, 0f);
    }

    public void RobFadeIn()
    {
        Fade(robImage, 1f);
    }

    private void Fade(Image image, float alpha)
    {
        image.DOKill();
        image.DOFade(alpha, fadeTime);
    }
}
