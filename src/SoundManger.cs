/*
 * Keeps the music and sound-effect on/off choices in PlayerPrefs and starts the map music when the
 * scene starts. The getters read PlayerPrefs on every call and default to on; other audio code
 * relies on them rather than on the public fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class SoundManger : MonoSingleton<SoundManger> {

    [HideInInspector]
    public bool IsMusicOpen = true;
    [HideInInspector]
    public bool IsAudioOpen = true;
    protected override void Initialize()
    {
        IsMusicOpen = getIsMusicOpen();
        IsAudioOpen = getIsAudioOpen();


    }
    void Start()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        Glb<SndMgr>.Inst.
            changeBgm("map", true);
    }
    public bool getIsAudioOpen()
    {
        return PlayerPrefs.GetInt("IsAudioOpen", 1).IntToBool();
    }
    /// <param name="isReal">是否手动操作播放关闭</param>
    public void setIsAudioOpen(bool Open,bool isReal = false)
    {
        // The preference is always saved; the public field changes only when isReal is true.
        PlayerPrefs.SetInt("IsAudioOpen", Open.BoolToInt());
        if (isReal)
        {
            IsAudioOpen = Open;
        }
    }
    public void setIsMusicOpen(bool Open, bool isReal = false)
    {
        PlayerPrefs.SetInt("IsMusicOpen", Open.BoolToInt());
        if (isReal)
        {
            IsMusicOpen = Open;
        }
    }
    public bool getIsMusicOpen()
    {
        return PlayerPrefs.GetInt("IsMusicOpen", 1).IntToBool();
    }
}
