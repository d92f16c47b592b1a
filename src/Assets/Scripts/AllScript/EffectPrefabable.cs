/*
 * Asset listing the Effectdata entries that EffectManager searches by type name.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "数据/创建特效资源管理器")]
public class EffectPrefabable : ScriptableObject
{
    public List<Effectdata> m_EffectData = new List<Effectdata>();
}
