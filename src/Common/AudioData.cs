/*
 * A serializable record that pairs an audio type with a clip and a text string.
 */
using UnityEngine;

[System.Serializable]
public struct AudioData
{
    public AudioType m_Type;
    public AudioClip m_Clip;
    public string m_Content;
}
