using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡数显示
/// </summary>
public class LevelItem : MonoBehaviour
{
    public Text LevelText;

    public void ShowLevelText(int level)
    {
        // Level 3 displays as "第3关".
        LevelText.text = "第" + level.ToString() + "关";
    }
}
