/*
 * VIP purchase button: a click opens VipBuyPanel, and the show animation fires at random 5–6
 * second gaps. The VIP valid flag is polled each frame and copied to every image and to vipFlag.
 */
using UnityEngine;

public class VipBuyBtt : MonoBehaviour
{
    public Animator ani;
    public GameObject vipFlag;
    public VipButBttImg[] imgs;
    public void OnBttClick()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        VipBuyPanel.Instance.Show();
    }

    private string _showParam = "show";
    public float minInterval = 5;
    public float maxInterval = 6;

    private float _nextPlayTime;

    void OnEnable()
    {
        _nextPlayTime = Time.time + Random.Range(minInterval, maxInterval);
        
    }

    void OnDisable()
    {
        // Snaps the animator to idle at once, so the button comes back in its rest pose.
        ani.Play("idle");
        ani.Update(0);
        
    }


    void Update()
    {
        if (_nextPlayTime < Time.time)
        {
            ani.SetTrigger(_showParam);
            _nextPlayTime = Time.time + Random.Range(minInterval, maxInterval);
        }

        for (int i = 0; i < imgs.Length; i++)
        {
            imgs[i].SetValid(GameData.Instance.VipData.valid);
        }

        vipFlag.SetActive(GameData.Instance.VipData.valid);
    }
}
