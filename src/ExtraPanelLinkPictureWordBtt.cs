/*
 * Extra-mode button that, while uses remain, switches to LinkPictureWordPanel and reports its
 * counts and refresh time from LinkPictureWordData and LinkPictureWordConfig.
 */
using UnityEngine;
using System;

public class ExtraPanelLinkPictureWordBtt : ExtraPanelBaseBtt
{

    public override void OnClick()
    {
        if(LinkPictureWordData.Data.nowCount > 0)
        {
            // Input stays off while GlobalCoroutineExecutor runs LinkPictureWordPanel.AsyPreLoad
            // (with 0.5f), and its callback hides whichever UI opened ExtraPlayPanel before
            // showing the panel.
            UIEventSystem.EnableInput = false;
            ExtraPlayPanel.Instance.Hide();
            Glb<SndMgr>.Inst.stopBgm(false);
            if (ExtraPlayPanel.Instance.From == ExtraPlayPanel.FromUI.StartUI)
            {
                StartUIManager.Instance.HideLogo();
            }
            GlobalCoroutineExecutor.Execute(LinkPictureWordPanel.AsyPreLoad(), 0.5f, () =>
            {
                if (ExtraPlayPanel.Instance.From == ExtraPlayPanel.FromUI.PlayUI)
                {
                    PlayUIManager.Instance.Root.SetActive(false);
                }
                else
                {
                    StartUIManager.Instance.gameObject.SetActive(false);
                }
                LinkPictureWordPanel.Instance.Show();
                UIEventSystem.EnableInput = true;
            });
        }
    }

    public override void CheckRefreshTime()
    {
        LinkPictureWordDao.CheckRefreshTime();
    }
    public override int NowCount
    {
        get { return LinkPictureWordData.Data.nowCount; }
    }

    public override int TotalCount
    {
        get { return LinkPictureWordConfig.Instance.countPerRefresh; }
    }

    public override float NextRefreshTime
    {
        get {
            DateTime now = DateTime.Now;
            DateTime lastTime = DateUtil.ParseDateTimeOrNow(LinkPictureWordData.Data.lastRefreshDate);
            var passTime = now - lastTime;
            // Maps the next refresh onto the realtimeSinceStartup clock: current realtime, minus
            // the seconds since the last refresh, plus the interval in hours; realtime 100, last
            // refresh 3600 s ago and interval 4 give 100 - 3600 + 14400 = 10900.
            return (float)(Time.realtimeSinceStartup - passTime.TotalSeconds + LinkPictureWordConfig.Instance.refreshInterval * 3600f);
        }
    }
}
