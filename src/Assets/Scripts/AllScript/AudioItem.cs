/*
 * Records the clip's type, then adds a fresh AudioSource to this GameObject, sets its clip, loop
 * and volume, and starts playback at once; repeated calls add further sources.
 */
using UnityEngine;

/// <summary>
/// 一个声音物体
/// </summary>
public class AudioItem : MonoBehaviour
{
    public AudioType AudioType;
    public AudioSource audioSource;

    public void CreateAudio(int guid, AudioClip clip, AudioType type, bool loop, float volume)
    {
        AudioType = type;
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.clip = clip;
        audioSource.loop = loop;
        audioSource.volume = volume;
        audioSource.Play();
    }
}
