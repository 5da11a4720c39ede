/*
 * Extra-mode button for UIScrollWordPanel, with counts and refresh time from ScrollWordData and
 * ScrollWordConfig.
 */
using UnityEngine;
using System;

public class ExtraPanelScrollWordBtt : ExtraPanelBaseBtt
{

    public override void OnClick()
    {
        if (ScrollWordData.Data.nowCount > 0)
        {
            // Runs only with nowCount above zero; input stays off from here until the delayed call
            // half a second later has hidden PlayUIManager's root or the start UI, depending on
            // where ExtraPlayPanel was opened from, and shown the panel.
            UIEventSystem.EnableInput = false;
            ExtraPlayPanel.Instance.Hide();
            Glb<SndMgr>.Inst.stopBgm(false);
            if (ExtraPlayPanel.Instance.From == ExtraPlayPanel.FromUI.StartUI)
            {
                StartUIManager.Instance.HideLogo();
            }
            Function.delayCall(() =>
            {
                if (ExtraPlayPanel.Instance.From == ExtraPlayPanel.FromUI.PlayUI)
                {
                    PlayUIManager.Instance.Root.SetActive(false);
                }
                else
                {
                    StartUIManager.Instance.gameObject.SetActive(false);
                }
                UIScrollWordPanel.Instance.Show();
                UIEventSystem.EnableInput = true;
            }, 0.5f);
        }
    }

    public override void CheckRefreshTime()
    {
        ScrollWordDao.CheckRefreshTime();
    }
    public override int NowCount
    {
        get { return ScrollWordData.Data.nowCount; }
    }

    public override int TotalCount
    {
        get { return ScrollWordConfig.Instance.countPerRefresh; }
    }

    public override float NextRefreshTime
    {
        get {
            DateTime now = DateTime.Now;
            DateTime lastTime = DateUtil.ParseDateTimeOrNow(ScrollWordData.Data.lastRefreshDate);
            var passTime = now - lastTime;
            // Seconds since the last refresh are subtracted from the current realtime and the
            // interval, in hours, is added; realtime 200, 1800 s elapsed and interval 1 give 200 -
            // 1800 + 3600 = 2000.
            return (float)(Time.realtimeSinceStartup - passTime.TotalSeconds + ScrollWordConfig.Instance.refreshInterval * 3600f);
        }
    }
}
