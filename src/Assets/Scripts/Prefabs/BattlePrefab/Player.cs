/*
 * Base class for the controlled hero: it starts in the ToPausePos pattern, reports its death to
 * the game and refills blood on revive. Movement is left to subclasses.
 */
using UnityEngine;
using UnityEngine.Events;

public class Player : Actor
{
    /// <summary>
    /// 行为模式
    /// </summary>
    public BehavPattern behavPattern;
    public virtual BehavPattern BehavPattern
    {
        get
        {
            return behavPattern;
        }
        set
        {
            behavPattern = value;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        behavPattern = BehavPattern.ToPausePos;
    }

    protected override void OnDeath()
    {
        base.OnDeath();
        MonoSingleton<Game>.Instance.OnPlayerDeath();
    }

    //行为控制
    /// <summary>
    /// 走向目标点
    /// </summary>
    /// <param name="targetPos"></param>
    public virtual void GotoTargetPos(Vector3 targetPos, UnityAction finishedAction = null)
    {
    }

    /// <summary>
    /// 复活
    /// </summary>
    public virtual void Revive()
    {
        // Refills blood from the calculated attribute value; nothing else is reset here.
        blood = actorAttribute.calculateAttribute.blood;
    }
}
