/*
 * Asset listing the AudioData entries that AudioManager.Play searches by type.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "数据/创建音效资源管理器")]
public class AudioPrefabable : ScriptableObject
{
    public List<AudioData> m_AudioData = new List<AudioData>();
}
