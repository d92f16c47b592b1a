/*
 * Relays animation events by method name to another object through SendMessage.
 */
using UnityEngine;
/// <summary>
/// 跨物体动画事件工具
/// </summary>
public class AnimationTransEvent : MonoBehaviour
{
    public Transform target;

    public void AnimatorEvent(string messageName)
    {
        target.SendMessage(messageName);
    }
}
