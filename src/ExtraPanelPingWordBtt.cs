/*
 * Extra-mode button for PingWordPanel, with counts and refresh time from PingWordData and
 * PingWordConfig.
 */
using UnityEngine;
using System;

public class ExtraPanelPingWordBtt : ExtraPanelBaseBtt
{

    public override void OnClick()
    {
        if (PingWordData.Data.nowCount > 0)
        {
            // With at least one use left, input is disabled, ExtraPlayPanel hidden and
            // stopBgm(false) called; after a plain 0.5 second delay with no preload, the opening
            // UI is hidden, the panel shown and input restored.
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
                PingWordPanel.Instance.Show();
                UIEventSystem.EnableInput = true;
            }, 0.5f);
        }
    }

    public override void CheckRefreshTime()
    {
        PingWordDao.CheckRefreshTime();
    }
    public override int NowCount
    {
        get { return PingWordData.Data.nowCount; }
    }

    public override int TotalCount
    {
        get { return PingWordConfig.Instance.countPerRefresh; }
    }

    public override float NextRefreshTime
    {
        get
        {
            DateTime now = DateTime.Now;
            DateTime lastTime = DateUtil.ParseDateTimeOrNow(PingWordData.Data.lastRefreshDate);
            var passTime = now - lastTime;
            // The result lies on the realtimeSinceStartup timeline: realtime 50, last refresh 7200
            // s ago and interval 3 hours give 50 - 7200 + 10800 = 3650.
            return (float)(Time.realtimeSinceStartup - passTime.TotalSeconds + PingWordConfig.Instance.refreshInterval * 3600f);
        }
    }
}
