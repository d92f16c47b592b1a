using UnityEngine;

/// <summary>
/// 地图界面的一个关卡项
/// </summary>
public class MapBattleItem : MonoBehaviour
{
}
