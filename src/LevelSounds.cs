/*
 * Plays named sound effects. One-shot clips are cached and queued on SndMgr, while tagged clips
 * loop on their own child objects until they are stopped by tag. Both paths return early when the
 * saved audio setting in SoundManger is off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelSounds : MonoSingleton<LevelSounds>
{
    /// <summary>
    /// Each entry is a two-element ArrayList: the tag at index 0 and the looping GameObject at
    /// index 1.
    /// </summary>
    ArrayList m_tagAudios = new ArrayList();
    protected override void Initialize()
    {
    }

    Dictionary<string, AudioClip> audios = new Dictionary<string, AudioClip>();

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlayAudio(string Name)
    {
        if (MonoSingleton<SoundManger>.Instance.getIsAudioOpen() == false)
            return;
        // A missing clip is cached too, as null, and playSnd then ignores it.
        if (!audios.ContainsKey(Name))
        {
            AudioClip audio = Resources.Load("Sounds/Audios/" + Name) as AudioClip;
            audios[Name] = audio;
        }
        // A delay of -1 queues the clip for SndMgr's next Update at volume 0.6.
        Glb<SndMgr>.Inst.playSnd(audios[Name], -1f, 0.6f);
    }

    public void PlayAudio(string Name,string tag)
    {
        if (MonoSingleton<SoundManger>.Instance.getIsAudioOpen() == false)
            return;
        ArrayList entry = new ArrayList();
        GameObject player = new GameObject();
        player.transform.parent = this.transform;
        AudioClip audio = Resources.Load("Sounds/Audios/" + Name) as AudioClip;
        AudioSource source =  player.AddComponent<AudioSource>();
        source.clip = audio;
        source.loop = true;
        source.Play();
        entry.Add(tag);
        entry.Add(player);
        m_tagAudios.Add(entry);
       
    }

    public void StopTagAudio(string tag)
    {
        // Only the first entry with a matching tag is removed, so a tag started twice needs two
        // calls.
        for (int i = 0; i < m_tagAudios.Count; i++)
        {
            if (tag == (((ArrayList)m_tagAudios[i])[0] as string))
            {
                Destroy(((ArrayList)m_tagAudios[i])[1] as GameObject);
                m_tagAudios.RemoveAt(i);
                break;
            }
        }
        
    }



}
