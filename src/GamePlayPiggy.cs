/*
 * Drives the piggy bank widget during play: it slides in from off-screen, counts the balance up in
 * steps toward the manager's overflow cap, and shows a full label and the purchase panel once the
 * cap is reached. Show must run before BalanceIncrease, because Show copies the manager's balance
 * into dullBalance, the base every counting step adds to. Hide slides the widget back out and
 * stops the looping halo spin that Show starts. Show uses fixed 0.3 s and 0.15 s timings and does
 * not read its dur argument, while Hide slides over dur.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class GamePlayPiggy : MonoBehaviour
{
    public Text balanceTxt;
    public Text incrementTxt;

    /// <summary>
    /// Balance displayed before the current increase; only Show sets it, so each BalanceIncrease
    /// counts up from the value taken at the last Show.
    /// </summary>
    private int dullBalance;
    public Transform collectPoint;
    private RectTransform _rectTransform;
    private float _canvaswidth;
    public Animator pigAnim;
    public GameObject band;
    public GameObject halo;
    private Tween _rotate;

    /// <summary>
    /// Anchored X of the hidden position, computed in Awake; showX is the layout position the
    /// widget starts at.
    /// </summary>
    private float hideX;
    private float showX;

    public Text FullTxt;

    public ParticleSystem overflow;

    private void Awake()
    {
        Debug.Log("Awake");
        _rectTransform = transform as RectTransform;
        _canvaswidth = Util.CanvasWidth(this);



        showX = _rectTransform.anchoredPosition.x;
        // Shifting left by the larger of the widget width and the canvas width puts it fully
        // off-screen; e.g. x 50, width 300, canvas 1080 gives hideX -1030.
        hideX = _rectTransform.anchoredPosition.x - Mathf.Max(_rectTransform.rect.width, _canvaswidth);
        Debug.Log($"width: {_rectTransform.rect.width} canvas width: {_canvaswidth}");
        Debug.Log(_rectTransform.anchoredPosition);
        _rectTransform.anchoredPosition = new Vector2(hideX, _rectTransform.anchoredPosition.y);
        Debug.Log(_rectTransform.anchoredPosition);

        incrementTxt.text = "+0";
    }

    public void BalanceIncrease(int amount, float duration)
    {
        StartCoroutine(_animBalanceIncrease(amount, duration));
    }

    private IEnumerator _animBalanceIncrease(int amount, float duration)
    {
        // Clamp so the count never passes the cap: with cap 100, dullBalance 95 and amount 20,
        // only 5 are counted.
        amount = System.Math.Min(
            PiggyBankManager.Instance.PiggyBankConfig.overFlowAmount - dullBalance, 
            amount
        );
        // At most 10 text updates; no room left or a zero amount ends the coroutine with nothing
        // shown.
        int step = System.Math.Min(10, amount);
        if (step == 0)
            yield break;
        // Each step shows the running total cut to an int; e.g. amount 25 gives 10 steps of 2.5,
        // shown as +2, +5, +7, +10 ... +25.
        float stepAmount = (float)amount/step;
        float stepDur = duration/step;
        for (int i = 0; i < step; i++)
        {
            float incr = stepAmount * (i+1);
            int incrInt = (int)incr;
            updateBalanceText(dullBalance + incrInt);
            incrementTxt.text = "+" + incrInt;
            yield return new WaitForSeconds(stepDur);
        }

        // Uses the manager's real balance rather than the displayed one, so a full bank opens the
        // purchase panel after the count finishes.
        if(PiggyBankManager.Instance.balance>= PiggyBankManager.Instance.PiggyBankConfig.overFlowAmount)
        {
            incrementTxt.gameObject.SetActive(false);
            // The full label pops in from zero scale and half alpha to full size and alpha over
            // 0.4 s.
            FullTxt.transform.localScale = Vector3.zero;
            Common_Expand.setAlpha(FullTxt, 0.5f);
            FullTxt.gameObject.SetActive(true);
            FullTxt.DOFade(1, 0.4f);
            FullTxt.transform.DOScale(new Vector3(1f, 1f, 1f), 0.4f);
            openPurchase();
        }
    }

    public void Overflow()
    {
        // Particles play only when the displayed base balance is already at or over the cap.
        if(dullBalance >= PiggyBankManager.Instance.PiggyBankConfig.overFlowAmount)
        {
            overflow.Play();
        }
    }

    private void updateBalanceText(int balance)
    {
        balanceTxt.text = string.Format(
            "{0}/{1}", 
            balance,PiggyBankManager.Instance.PiggyBankConfig.overFlowAmount
        );
    }

    private void textRefresh(int balance, int inc, bool anim = false)
    {
        // Only exact equality with the cap shows the full label; any other balance, including one
        // above the cap, shows the increment text.
        if(balance == PiggyBankManager.Instance.PiggyBankConfig.overFlowAmount)
        {
            FullTxt.gameObject.SetActive(true);
            incrementTxt.gameObject.SetActive(false);
        }
        else {
            incrementTxt.text = "+" + inc;
        }
    }

    public void Jump()
    {
        pigAnim.Play("pig_jump");
    }

    public void Show(float dur)
    {
        // Snapshot taken here is the base that later BalanceIncrease calls add to.
        dullBalance = PiggyBankManager.Instance.balance;
        updateBalanceText(dullBalance);
        gameObject.SetActive(true);

        incrementTxt.gameObject.SetActive(false);
        FullTxt.gameObject.SetActive(false);

        var sequence = DOTween.Sequence();

        // Slide-in takes the first 0.3 s; the callbacks below are placed by absolute time within
        // the sequence.
        sequence.Append(_rectTransform.DOAnchorPosX(showX, 0.3f).SetEase(Ease.InOutCirc));

        sequence.InsertCallback(0.3f, () => 
        {
            pigAnim.Play("pig_come_out");
        });

        //小猪露出来再更新数据
        sequence.InsertCallback(0.6f,()=> {
            // At 0.6 s, 0.3 s after the come-out animation starts, shows either the full label or
            // a reset "+0" increment.
            if (PiggyBankManager.Instance.balance >= PiggyBankManager.Instance.PiggyBankConfig.overFlowAmount)
            {
                FullTxt.gameObject.SetActive(true);
                incrementTxt.gameObject.SetActive(false);
            }
            else
            {
                FullTxt.gameObject.SetActive(false);
                incrementTxt.gameObject.SetActive(true);
                incrementTxt.text = "+0";
            }
        });


        // Band wobble is appended after the slide, tilting to -10 degrees and back over 0.3 s in
        // total.
        sequence.Append(band.transform.DOLocalRotate(new Vector3(0,0,-10), 0.15f));
        sequence.Append(band.transform.DOLocalRotate(new Vector3(0,0,0), 0.15f));

        // Halo turns -60 degrees every 2 s without end, because incremental loops keep adding to
        // the angle; the tween is kept so Hide can stop it.
        _rotate = halo.transform.DORotate(new Vector3(0,0,-60), 2, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
        

    }

    public void Hide(float dur)
    {
        _rectTransform.DOAnchorPosX(hideX, dur);

        // Killed without completing, then the rotation is reset so the halo starts upright on the
        // next Show.
        if(_rotate != null)
        {
            _rotate.Kill(false);
            halo.transform.rotation = Quaternion.identity;
        }
    }

    public void Button_Open()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        openPurchase();
    }


    private void openPurchase()
    {
        // The callback refreshes the shown count from the manager's balance when the purchase
        // panel invokes it.
        PiggyPurchaseUI.Instance.Show(()=>{
            updateBalanceText(PiggyBankManager.Instance.balance);
        });
    }

}
