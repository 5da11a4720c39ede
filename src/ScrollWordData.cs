/*
 * Caches the scroll-word quota on first access. When nothing loads, it starts full, is stamped
 * with the current time and stays unsaved until SaveData is called.
 */
using System;

public class ScrollWordData
{
    public static ScrollWordDataEntity _data;

    public static ScrollWordDataEntity Data
    {
        get
        {
            if (_data == null)
            {
                _data = ScrollWordDao.LoadData();
                if (_data == null) //仍然为空
                {
                    _data = new ScrollWordDataEntity();
                    _data.lastRefreshDate = DateUtil.FormateDateTime(DateTime.Now);
                    _data.nowCount = ScrollWordConfig.Instance.countPerRefresh;
                }
            }

            return _data;
        }
    }
}
