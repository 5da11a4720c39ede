/*
 * Animates one tag, which rests at anchored x -180 and slides to -40. An active tag is scaled to
 * 1.3 and uses the second entry of each colour array; an inactive one keeps scale 1 and uses the
 * first. InitTag staggers the entry, RefreshTag swaps the content by sliding out and back in, and
 * changeState tweens between the two styles in place.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Dic_Tags : MonoBehaviour
{
    [SerializeField]
    protected RectTransform _rectTag;
    [SerializeField]
    protected Text _textHead;
    [SerializeField]
    protected Image _imageTag;
    [SerializeField]
    protected Color[] _colorTag;
    [SerializeField]
    protected Color[] _colorText;
    private bool _isActive;


	

    public void InitTag(string head, bool isActive, float moveInTime)
    {
        _isActive = isActive;
        // _colorTag and _colorText each need at least two entries.
        int index = _isActive ? 1 : 0;
        transform.localScale = Vector3.one * (1 + 0.3f * index);
        _textHead.text = head;
        _textHead.color = _colorText[index];
        _imageTag.color = _colorTag[index];

        _rectTag.anchoredPosition = new Vector2(-180, _rectTag.anchoredPosition.y);
        // A random delay between 60% and 100% of moveInTime, so tags given the same moveInTime
        // arrive staggered.
        Common_Expand.delayCall(this, () => { MoveIn(); }, Random.Range(0.6f * moveInTime, moveInTime));
    }
    private void MoveIn()
    {
        _rectTag.DOAnchorPosX(-40, 0.3f).SetEase(Ease.OutSine);
    }

    /// <summary>
    /// After a random delay of up to 30% of moveInTime, the tag slides out. Then a head equal to
    /// Dic_HeadNull hides it. Any other head restyles the tag, making it active only when head
    /// matches Dic_CurrentTagHead, and slides it back in.
    /// </summary>
    public void RefreshTag(string head, float moveInTime)
    {
        Common_Expand.delayCall(this, () =>
        {
            gameObject.SetActive(true);
            _rectTag.DOAnchorPosX(-180, 0.3f)
                .SetEase(Ease.InSine)
                .OnComplete(() =>
                {
                    if (head == GameData.Dic_HeadNull)
                    {
                        gameObject.SetActive(false);
                        return;
                    }
                    else
                    {
                        if (head == GameData.Dic_CurrentTagHead)
                        {
                            _isActive = true;
                        }
                        else
                        {
                            _isActive = false;
                        }
                        int index = _isActive ? 1 : 0;
                        transform.localScale = Vector3.one * (1 + 0.3f * index);
                        _textHead.text = head;
                        _textHead.color = _colorText[index];
                        _imageTag.color = _colorTag[index];
                        MoveIn();
                    }
                });
        }, Random.Range(0, 0.3f * moveInTime));
    }


    public void changeState(bool isActive)
    {
        // Nothing is tweened when the state is unchanged.
        if (isActive != _isActive)
        {
            _isActive = isActive;
            int index = _isActive ? 1 : 0;
            transform.DOScale(Vector3.one * (1 + 0.3f * index), 0.5f).SetEase(Ease.InOutBack);
            _textHead.DOColor(_colorText[index], 0.5f);
            _imageTag.DOColor(_colorTag[index], 0.5f);
        }
    }
}
