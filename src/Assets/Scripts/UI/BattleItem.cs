using UnityEngine;

/// <summary>
/// 战斗选关界面的一项
/// </summary>
public class BattleItem : MonoBehaviour
{
}
