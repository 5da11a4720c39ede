/*
 * Holds the ping-word quota, loaded on first access. When nothing loads, it is created full with
 * the current time and left unsaved.
 */
using System;

public class PingWordData
{
    public static PingWordDataEntity _data;

    public static PingWordDataEntity Data
    {
        get
        {
            if (_data == null)
            {
                _data = PingWordDao.LoadData();
                if (_data == null) //仍然为空
                {
                    _data = new PingWordDataEntity();
                    _data.lastRefreshDate = DateUtil.FormateDateTime(DateTime.Now);
                    _data.nowCount = PingWordConfig.Instance.countPerRefresh;
                }
            }

            return _data;
        }
    }
}
