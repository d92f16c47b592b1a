using UnityEngine;

/// <summary>
/// 通用攻击者
/// </summary>
public class GeneralAttacker : Attacker
{
    public Actor actor;

    public override void InitFromActor(Actor actor)
    {
        base.InitFromActor(actor);
        this.actor = actor;
    }

    public override void Attack(Actor targetActor)
    {
        //判断闪避
        var re= targetActor.actorAttribute.CalculateBeAttack(attack, crit);

        //0会显示Miss----- 
        //是否闪避--是否暴击
        int beHitNum = targetActor.BeAttack(re.Item1);

        // Item3 only suppresses the popup number.
        if (!re.Item3)
        {
            MonoSingleton<BeHitNumManager>.GetSingleton().ShowBeHitNum(beHitNum, re.Item2, targetActor);
        }

        // Raised even when no hit number is shown; actor stays null until InitFromActor runs.
        actor.attackActorEvent?.Invoke(targetActor, re.Item1, re.Item2);
    }

}
