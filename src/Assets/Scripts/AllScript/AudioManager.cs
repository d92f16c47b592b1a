/*
 * Plays sound clips as child GameObjects of this singleton, each keyed by an integer id from GUID,
 * and lets callers pause, resume, re-volume, mute and stop them in groups. Play looks the clip up
 * in the AudioPrefabable asset that Start loads, copies it, and uses bgTypeList to treat it as
 * music or effect, which picks its volume and mute state; then it registers the sound in audioDic.
 * Non-looping sounds and looping music pass a time based on their clip length to UIDGTools with a
 * callback that stops them; for music the callback also starts the next track of the Audio12,
 * Audio17, Audio18, Audio19 cycle. The four volume and mute setters that Init calls walk the child
 * transforms and write their values back into DataManager's user data. Every stop path ends in
 * Stop(long), which keeps audioDic and audioVolumeDic in step with the destroyed objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class AudioManager : MonoSingleton<AudioManager>
{
    /// <summary>
    /// Start overwrites any Inspector value with the asset at Resources path Data/AudioDatas; Play
    /// searches its m_AudioData list, so Play depends on Start having run unless the field was
    /// assigned.
    /// </summary>
    public AudioPrefabable m_AudioPrefabable;
    public bool IsMusicOpen = false;
    public bool IsEffOpen = false;
    private bool isInit = false;

    // 背景广播音效
    public float musicVolume = 1f;

    // 特效广播音效
    public float effectVolume = 1f;
    /// <summary>
    /// Live sounds by id; an entry is added only when Play finds a clip, and is removed by
    /// Stop(long), which also destroys the GameObject.
    /// </summary>
    private Dictionary<long, GameObject> audioDic = new Dictionary<long, GameObject>();
    private List<long> audioOnces = new List<long>();

    /// <summary>
    /// Volume each sound had right after creation; entries are added and removed together with the
    /// audioDic entry.
    /// </summary>
    private Dictionary<long, float> audioVolumeDic = new Dictionary<long, float>();
    /// <summary>
    /// Id of the current background loop, or -1 before any music was played or when Play found no
    /// clip for the requested type.
    /// </summary>
    private long bgGuid = -1;

    /// <summary>
    /// Last type PlayBg started; it picks the next track in the music cycle and is the one type
    /// that Pause(false), Continue, SetAllVolume and StopAllAudio leave alone.
    /// </summary>
    public AudioType curBgType = AudioType.Audio12;
    /// <summary>
    /// Types treated as music: they get musicVolume and the isMusic mute flag, and a looping one
    /// starts the track cycle; every other type counts as an effect.
    /// </summary>
    private List<AudioType> bgTypeList = new List<AudioType>()
    {
        AudioType.Audio12, AudioType.Audio17, AudioType.Audio18, AudioType.Audio19
    };
    /// <summary>
    /// Candidates PlayMonsterDeathSound picks from, each with equal chance.
    /// </summary>
    private List<AudioType> deathTypeList = new List<AudioType>()
    {
        AudioType.Audio20, AudioType.Audio21, AudioType.Audio22, AudioType.Audio23
    };

    /// <summary>
    /// Clip copies made by Play, kept so ClearAudioClip can destroy them.
    /// </summary>
    private List<AudioClip> clearAudioList = new List<AudioClip>();
    
    // Start is called before the first frame update
    void Start()
    {
        m_AudioPrefabable = Resources.Load<AudioPrefabable>("Data/AudioDatas");
    }

    /// <summary>
    /// Turns music on and pushes the saved volumes and on/off flags from DataManager into every
    /// existing child sound; each setter writes its value back to the same user data, so that data
    /// ends unchanged.
    /// </summary>
    public void Init()
    {
        IsMusicOpen = true;
        if (isInit == false)
        {
            isInit = true;
        }

        SetAudioBg(MonoSingleton<DataManager>.Instance.userData.audioData.musicVolume);
        SetAudioEff(MonoSingleton<DataManager>.Instance.userData.audioData.sfxVolume);
        SetBGPlay(MonoSingleton<DataManager>.Instance.userData.audioData.isMusic);
        SetSfxPlay(MonoSingleton<DataManager>.Instance.userData.audioData.isSfx);
    }

    /// <summary>
    /// Stops the previous background loop before starting the new one, so bgGuid tracks one loop at
    /// most; when IsMusicOpen is false the old loop is still stopped but nothing replaces it, and
    /// bgGuid keeps the stopped id, which Stop then ignores.
    /// </summary>
    public void PlayBg(AudioType type)
    {
        if (bgGuid >= 0)
        {
            Stop(bgGuid);
        }
        if (IsMusicOpen)
        {
            bgGuid = Play(type, true);
            curBgType = type;
        }
    }

    /// <summary>
    /// Acts only when IsMusicOpen is false and a background id exists; Stop ignores ids already
    /// removed.
    /// </summary>
    public void StopBg()
    {
        if (bgGuid >= 0 && IsMusicOpen == false)
        {
            Stop(bgGuid);
        }
    }
    /// <summary>
    /// Returns the new id, or -1 if no AudioData entry has this type; in that case the GameObject
    /// created first is destroyed again. Ids are ints from GUID stored as long keys.
    /// </summary>
    public int Play(AudioType _type, bool _loop = false)
    {
        var isKeepUntilUsedOff = true;
        var guid = GUID.NewGuid;
        var go = new GameObject(string.Format("sound_id={0}", guid));
        go.transform.parent = transform;
        AudioItem audioItem = go.AddComponent<AudioItem>();

        AudioClip clip = null;
        // The first entry with a matching type wins; later entries of the same type are never
        // used.
        for (int i = 0; i < m_AudioPrefabable.m_AudioData.Count; i++)
        {
            if (m_AudioPrefabable.m_AudioData[i].m_Type == _type)
            {
                clip = m_AudioPrefabable.m_AudioData[i].m_Clip;
                break;
            }
        }

        if (clip == null)
        {
            GameObject.Destroy(go);
            return -1;
        }
        // Playback uses a copy of the asset clip, which clearAudioList tracks so ClearAudioClip
        // can free it later.
        var newClip = GameObject.Instantiate<AudioClip>(clip);
        // Music and effects take their volume from different fields and their mute state from
        // different user-data flags, so a sound created while its group is switched off starts
        // muted.
        if (bgTypeList.Contains(_type))
        {
            audioItem.CreateAudio(guid, newClip, _type, _loop, musicVolume); 
            audioItem.audioSource.mute = !MonoSingleton<DataManager>.Instance.userData.audioData.isMusic;
        }
        else
        {
            audioItem.CreateAudio(guid, newClip, _type, _loop, effectVolume);
            audioItem.audioSource.mute = !MonoSingleton<DataManager>.Instance.userData.audioData.isSfx;
        }
        if (isKeepUntilUsedOff) clearAudioList.Add(newClip);

        audioDic.Add(guid, go);
        audioVolumeDic.Add(guid, audioItem.audioSource.volume);
        // One-shot sounds get a UIDGTools callback, given their clip length, that stops them; a
        // looping effect gets none and lives until it is stopped by id, by type or by a StopAll
        // call.
        if (_loop == false)
        {
            GetTimeAndStop(_type, go, guid);
            audioOnces.Add(guid);
        }
        else
        {
            if (bgTypeList.Contains(_type))
            {
                StopAndRePlayBg(go, guid);
            }
        }
        return guid;
    }

    /// <summary>
    /// Passes five times the clip length to UIDGTools. The callback does nothing if this id was
    /// already stopped, for example by PlayBg. Otherwise it stops the loop and plays the next
    /// track: Audio12 to Audio17 to Audio18 to Audio19 and back to Audio12. Because PlayBg goes
    /// back through Play, the new track gets its own callback and the cycle continues. A curBgType
    /// outside the cycle ends the loop with no successor.
    /// </summary>
    void StopAndRePlayBg(GameObject _go, long _guid)
    {
        if (_go.GetComponent<AudioSource>() != null)
        {
            float time = _go.GetComponent<AudioSource>().clip.length;
            UIDGTools.GetSingleton().DOTweenToUnScaled(time * 5, 0, () => {
                if (!audioDic.ContainsKey(_guid))
                {
                    return;
                }
                Stop(_guid);
                switch (curBgType)
                {
                    case AudioType.Audio12:
                        PlayBg(AudioType.Audio17);
                        break;
                    case AudioType.Audio17:
                        PlayBg(AudioType.Audio18);
                        break;
                    case AudioType.Audio18:
                        PlayBg(AudioType.Audio19);
                        break;
                    case AudioType.Audio19:
                        PlayBg(AudioType.Audio12);
                        break;
                    default:
                        break;
                }
            });
        }
    }

    /// <summary>
    /// The callback stops the sound; for Audio06 it also stops all coroutines on this component and
    /// brings the current music back up.
    /// </summary>
    void GetTimeAndStop(AudioType type, GameObject _go, long _guid)
    {
        if (_go.GetComponent<AudioSource>() != null)
        {
            float time = _go.GetComponent<AudioSource>().clip.length;
            UIDGTools.GetSingleton().DOTweenToUnScaled(time, 0, () => {
                Stop(_guid);
                if (type == AudioType.Audio06)
                {
                    StopAllCoroutines();
                    if (musicVolume > 0.2f)
                    {
                        float vol = 0.2f;
                        // Each callback run raises vol by 0.08 and clamps it at musicVolume,
                        // passing isResur true so musicVolume itself is not overwritten; with
                        // musicVolume 0.5 the runs give 0.28, 0.36, 0.44, then 0.5.
                        UIDGTools.GetSingleton().DOTweenToUnScaled(0.05f, 10, () => {
                            vol += 0.08f;
                            if (vol >= musicVolume)
                            {
                                vol = musicVolume;
                            }
                            SetVolume(curBgType, vol, true);
                        });
                    }
                    else
                    {
                        // Music saved at or below 0.2 is set straight to that saved level.
                        SetVolume(curBgType, musicVolume, false);
                    }
                }
            });
        }
    }

    public void PlayMonsterDeathSound()
    {
        // Random.Range with ints excludes the upper bound, so the index is 0 to 3 for the four
        // death sounds.
        int index = Random.Range(0, deathTypeList.Count);
        Play(deathTypeList[index]);
    }

    /// <summary>
    /// With isStopBg false, sounds whose type equals curBgType keep playing; true pauses every
    /// tracked sound.
    /// </summary>
    public void Pause(bool isStopBg)
    {
        foreach (var _go in audioDic)
        {
            if (_go.Value != null && _go.Value.GetComponent<AudioItem>())
            {
                if (isStopBg || _go.Value.GetComponent<AudioItem>().AudioType != curBgType)
                {
                    _go.Value.GetComponent<AudioSource>().Pause();
                }
            }
        }
    }
    
    /// <summary>
    /// Calls Play on every tracked sound except those of curBgType, so music paused by Pause(true)
    /// is not resumed here.
    /// </summary>
    public void Continue()
    {
        List<GameObject> dicList = new List<GameObject>();
        foreach (var _go in audioDic)
        {
            if (_go.Value != null && _go.Value.GetComponent<AudioItem>())
            {
                if (_go.Value.GetComponent<AudioItem>().AudioType != curBgType)
                {
                    dicList.Add(_go.Value);
                }
            }
        }
        for (int i = 0; i < dicList.Count; ++i)
        {
            dicList[i].GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Sets the volume of child sounds of music types, then stores the value in user data and
    /// musicVolume so sounds created afterwards use it too. It walks child transforms rather than
    /// audioDic, so it also reaches children whose Destroy has not completed this frame.
    /// </summary>
    public void SetAudioBg(float vol)
    {
        foreach (Transform musicTransform in transform)
        {
            if (bgTypeList.Contains(musicTransform.GetComponent<AudioItem>().AudioType))
            {
                musicTransform.GetComponent<AudioSource>().volume = vol;
            }
        }
        MonoSingleton<DataManager>.Instance.userData.audioData.musicVolume = vol;
        musicVolume = MonoSingleton<DataManager>.Instance.userData.audioData.musicVolume;
    }

    /// <summary>
    /// Same as SetAudioBg for every non-music child, saving to sfxVolume and effectVolume.
    /// </summary>
    public void SetAudioEff(float vol)
    {
        foreach (Transform musicTransform in transform)
        {
            if (bgTypeList.Contains(musicTransform.GetComponent<AudioItem>().AudioType) == false)
            {
                musicTransform.GetComponent<AudioSource>().volume = vol;
            }
        }
        MonoSingleton<DataManager>.Instance.userData.audioData.sfxVolume = vol;
        effectVolume = MonoSingleton<DataManager>.Instance.userData.audioData.sfxVolume;
    }

    /// <summary>
    /// Mutes or unmutes existing music and stores the flag that Play reads for new music sounds.
    /// </summary>
    public void SetBGPlay(bool isPlay)
    {
        foreach (Transform musicTransform in transform)
        {
            if (bgTypeList.Contains(musicTransform.GetComponent<AudioItem>().AudioType))
            {
                musicTransform.GetComponent<AudioSource>().mute = !isPlay;
            }
        }
        MonoSingleton<DataManager>.Instance.userData.audioData.isMusic = isPlay;
    }

    /// <summary>
    /// Same as SetBGPlay for effects, through the isSfx flag.
    /// </summary>
    public void SetSfxPlay(bool isPlay)
    {
        foreach (Transform musicTransform in transform)
        {
            if (bgTypeList.Contains(musicTransform.GetComponent<AudioItem>().AudioType) == false)
            {
                musicTransform.GetComponent<AudioSource>().mute = !isPlay;
            }
        }
        MonoSingleton<DataManager>.Instance.userData.audioData.isSfx = isPlay;
    }

    /// <summary>
    /// Sets one volume on every child sound and on both volume fields, without touching user data.
    /// </summary>
    public void SetVolume(float volume)
    {
        foreach (Transform musicTransform in transform)
        {
            musicTransform.GetComponent<AudioSource>().volume = volume;
            musicVolume = volume;
            effectVolume = volume;
        }
    }

    /// <summary>
    /// Changes only the live volume of tracked sounds not of curBgType; musicVolume, effectVolume
    /// and user data keep their values, so sounds created later use the old level.
    /// </summary>
    public void SetAllVolume(float volume)
    {
        // 除了背景音乐
        List<GameObject> dicList = new List<GameObject>();
        foreach (var _go in audioDic)
        {
            if (_go.Value != null && _go.Value.GetComponent<AudioItem>())
            {
                if (_go.Value.GetComponent<AudioItem>().AudioType != curBgType)
                {
                    dicList.Add(_go.Value);
                }
            }
        }
        for (int i = 0; i < dicList.Count; ++i)
        {
            dicList[i].GetComponent<AudioSource>().volume = volume;
        }
    }

    /// <summary>
    /// Same as SetAllVolume, but it includes the current background type.
    /// </summary>
    public void SetAllVolumes(float volume)
    {
        // 全部的声音
        List<GameObject> dicList = new List<GameObject>();
        foreach (var _go in audioDic)
        {
            if (_go.Value != null && _go.Value.GetComponent<AudioItem>())
            {
                dicList.Add(_go.Value);
            }
        }
        for (int i = 0; i < dicList.Count; ++i)
        {
            dicList[i].GetComponent<AudioSource>().volume = volume;
        }
    }

    /// <summary>
    /// Sets the volume of every child of exactly this type. For a music type, musicVolume follows
    /// only when isResur is false, which lets the Audio06 fade in GetTimeAndStop move the track
    /// without losing the saved level; for an effect type, effectVolume always follows.
    /// </summary>
    public void SetVolume(AudioType type, float volume, bool isResur = true)
    {
        foreach (Transform musicTransform in transform)
        {
            if (musicTransform.GetComponent<AudioItem>().AudioType == type)
            {
                musicTransform.GetComponent<AudioSource>().volume = volume;
                if (bgTypeList.Contains(type))
                {
                    if (isResur == false)
                    {
                        musicVolume = volume;
                    }
                }
                else
                {
                    effectVolume = volume;
                }
            }
        }
    }

    public void Stop(AudioType _type)
    {
        // Ids are gathered first because Stop(long) removes from audioDic, and removing during the
        // foreach would make the enumerator throw.
        List<long> ids = new List<long>();
        foreach (var _go in audioDic)
        {
            if (_go.Value != null && _go.Value.GetComponent<AudioItem>())
            {
                if (_go.Value.GetComponent<AudioItem>().AudioType == _type)
                {
                    ids.Add(_go.Key);
                }
            }
        }
        for (int i = 0; i < ids.Count; ++i)
        {
            Stop(ids[i]);
        }
    }

    /// <summary>
    /// Unknown or already stopped ids are ignored; otherwise the GameObject is destroyed and both
    /// dictionaries drop the id.
    /// </summary>
    public void Stop(long _guid)
    {
        if (audioDic.ContainsKey(_guid))
        {
            GameObject.Destroy(audioDic[_guid].gameObject);
            audioDic.Remove(_guid);

            audioVolumeDic.Remove(_guid);
        }
    }

    /// <summary>
    /// Stops every tracked sound except those of curBgType.
    /// </summary>
    public void StopAllAudio()
    {
        // 除了背景音乐
        List<long> ids = new List<long>();
        foreach (var _go in audioDic)
        {
            if (_go.Value != null && _go.Value.GetComponent<AudioItem>())
            {
                if (_go.Value.GetComponent<AudioItem>().AudioType != curBgType)
                {
                    ids.Add(_go.Key);
                }
            }
        }
        for (int i = 0; i < ids.Count; ++i)
        {
            Stop(ids[i]);
        }
    }

    /// <summary>
    /// Stops every tracked sound, the background loop included; bgGuid still holds its old id
    /// afterwards, and later Stop calls ignore it.
    /// </summary>
    public void StopAllAudios()
    {
        // 全部的声音
        List<long> ids = new List<long>();
        foreach (var _go in audioDic)
        {
            if (_go.Value != null && _go.Value.GetComponent<AudioItem>())
            {

                ids.Add(_go.Key);
            }
        }
        for (int i = 0; i < ids.Count; ++i)
        {
            Stop(ids[i]);
        }
    }

    /// <summary>
    /// Destroys every clip copy Play has made so far, whether or not its sound is still alive, and
    /// empties the list; entries already destroyed compare equal to null and are skipped.
    /// </summary>
    public void ClearAudioClip()
    {
        for (int i = 0; i < clearAudioList.Count; ++i)
        {
            if (clearAudioList[i] != null)
            {
                Destroy(clearAudioList[i]);
            }
        }
        clearAudioList.Clear();
    }
}

/// <summary>
/// Static counter for sound ids shared by all callers; the first read of NewGuid returns 1, each
/// later read returns the next integer, and it never resets.
/// </summary>
public class GUID
{
    private static int _index;
    public static int NewGuid
    {
        get
        {
            return _index = _index + 1;
        }
    }
}
