using UnityEngine;

/// <summary>
/// 引导遮罩，_target为高亮的位置(为空时全遮)
/// </summary>
public class GuideMask : MonoBehaviour
{
    public RectTransform _target;
}
