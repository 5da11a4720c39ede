/*
 * Input of the word-spelling bonus game: a dragged letter swaps slots with those it passes over;
 * a spelled word flies into the word counter (FlyingWord meanwhile), then the next word comes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PingWordControler : MonoBehaviour
{
    [System.NonSerialized]
    public PingWordContent content;
    public float rightShowTime = 0.5f;
    public float flyTime = 0.5f;

    /// <summary>
    /// The letter being dragged; null when none is. Only one drag can run at a time.
    /// </summary>
    private PingLetterText _dragLetter;
    /// <summary>
    /// True from Accept until the letters reach the counter. While it is true, no new drag can
    /// start.
    /// </summary>
    private bool _flyingWord;

    public bool FlyingWord
    {
        get { return _flyingWord; }
    }

    public void Listen(PingLetterText letter)
    {
        // Handlers are assigned, not added, so a pooled letter that is reused does not pile up
        // handlers.
        letter.onClickDown = OnClickDown;
        letter.onDrag = OnDrag;
        letter.onEnter = OnEnter;
        letter.onClickUp = OnRelease;
    }

    public void ResetState()
    {
        // Called when a word is built, passed or leaves, so the controller stops tracking the
        // current drag.
        _dragLetter = null;
    }

    private void OnClickDown(PingLetterText letter)
    {
        if (!UIEventSystem.EnableInput || _flyingWord || _dragLetter != null)
        {
            return;
        }
        _dragLetter = letter;
        letter.ShowPressAni();
        // Raycasts are turned off so the pointer reaches the letters underneath, which lets
        // OnEnter fire. Being the last sibling draws the dragged letter on top.
        letter.EnableRaycast(false);
        letter.transform.SetAsLastSibling();
    }

    private void OnDrag(PingLetterText letter)
    {
        if (letter != _dragLetter)
        {
            return;
        }
        // The letter follows the mouse through the main camera and keeps its own z.
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = letter.transform.position.z;
        letter.transform.position = pos;
    }

    private void OnEnter(PingLetterText other)
    {
        if (_dragLetter == null || other == _dragLetter)
        {
            return;
        }
        // The two letters swap slots. Dragging slot 0 over slot 2 sends the other letter to index
        // 0 and moves it home there. The dragged letter takes index 2, but it stays under the
        // pointer until it is released.
        int index = other.index;
        Vector2 pos = other.InitPos;
        other.index = _dragLetter.index;
        other.SetInitAnchorPos(_dragLetter.InitPos);
        other.BackToInitPos();
        _dragLetter.index = index;
        _dragLetter.SetInitAnchorPos(pos);
    }

    private void OnRelease(PingLetterText letter)
    {
        if (letter != _dragLetter)
        {
            return;
        }
        _dragLetter = null;
        letter.EnableRaycast(true);
        letter.ShowNormalAni(true);
        letter.BackToInitPos();
        // The word is checked only on release, so a word passes when its last letter is dropped.
        if (content.SpelledWord() == content.Word)
        {
            Accept();
        }
    }

    private void Accept()
    {
        _flyingWord = true;
        // Input is switched off globally here; nothing shown in this class switches it back on.
        UIEventSystem.EnableInput = false;
        MonoSingleton<LevelSounds>.Instance.PlayAudio("word_got");
        // Taking the letters means the content no longer holds them, so building the next word
        // cannot release the flying ones.
        List<PingLetterText> letters = content.TakeLetters();
        for (int i = 0; i < letters.Count; i++)
        {
            letters[i].ban = true;
            letters[i].ShowRightAni();
        }
        // The panel is read now, before the delays; the callbacks use this reference.
        PingWordPanel panel = content.Panel;
        // The right-answer animation plays for rightShowTime before the letters fly to the counter
        // over flyTime.
        this.delayCall(() =>
        {
            Vector3 target = panel.countShow.transform.position;
            for (int i = 0; i < letters.Count; i++)
            {
                letters[i].transform.DOMove(target, flyTime).SetEase(Ease.InSine);
                letters[i].transform.DOScale(0.3f, flyTime);
            }
            this.delayCall(() =>
            {
                panel.countShow.AddCount();
                PingWordContent.ReleaseLetters(letters);
                _flyingWord = false;
                // A new word is built only if the round's timer is still running.
                if (panel.timeBar.Active)
                {
                    panel.CreateConent();
                }
            }, flyTime);
        }, rightShowTime);
    }
}
