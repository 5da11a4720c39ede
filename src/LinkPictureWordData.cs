/*
 * Caches the picture-word quota on first access by loading it from PlayerPrefs. If nothing loads,
 * it creates a full quota stamped with the current time, which is not saved until SaveData runs.
 */
using System;

public class LinkPictureWordData
{
    public static LinkPictureWordDataEntity _data;

    public static LinkPictureWordDataEntity Data
    {
        get
        {
            if (_data == null)
            {
                _data = LinkPictureWordDao.LoadData();
                if (_data == null) //仍然为空
                {
                    _data = new LinkPictureWordDataEntity();
                    _data.lastRefreshDate = DateUtil.FormateDateTime(DateTime.Now);
                    _data.nowCount = LinkPictureWordConfig.Instance.countPerRefresh;
                }
            }

            return _data;
        }
    }
}
