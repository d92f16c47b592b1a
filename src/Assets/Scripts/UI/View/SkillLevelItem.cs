using UnityEngine;

/// <summary>
/// 技能星级显示，子物体为星星
/// </summary>
public class SkillLevelItem : MonoBehaviour
{
    /// <summary>
    /// Child i is shown when i &lt; star, so a star above childCount shows every child.
    /// </summary>
    public void InitShowData(int star)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i < star);
        }
    }
}
