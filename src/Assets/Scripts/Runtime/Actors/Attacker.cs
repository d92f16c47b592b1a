/*
 * Snapshots an actor's attack and crit, then deals damage by having the target's attributes
 * compute the hit and applying the first tuple item.
 */
using UnityEngine;

/// <summary>
/// 角色攻击器
/// </summary>
public class Attacker
{
    public Actor actorAttacker;
    public int attack;
    public float crit;
    public virtual void InitFromActor(Actor actor)
    {
        attack = actor.actorAttribute.calculateAttribute.attack;
        crit = actor.actorAttribute.calculateAttribute.crit;
    }

    public virtual void Attack(Actor targetActor)
    {
        var result = targetActor.actorAttribute.CalculateBeAttack(attack, crit);//计算伤害
        targetActor.BeAttack(result.Item1);
    }
}
