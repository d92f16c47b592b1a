using UnityEngine;

/// <summary>
/// 地图按钮(Button在同一物体上，点击由UIManager打开MapView)
/// </summary>
public class MapItem : MonoBehaviour
{
}
