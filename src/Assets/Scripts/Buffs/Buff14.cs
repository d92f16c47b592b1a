/*
 * Buff14 combines four effects while it is active. It adds a tenth of the calculated attack
 * (truncated) and adds 0.1 dodge and 0.1 crit. It also heals a tenth of each positive amount
 * dealt.
 */
using UnityEngine;

namespace Buffs
{
    public class Buff14 : BuffBase
    {
        long attackKey;
        /// <summary>
        /// Each attribute addition has its own key, and OnExit passes each key back to RemoveAttr.
        /// </summary>
        long dodgeKey;
        long critKey;
        public override void OnEnter()
        {
            int attackAddition = (int)(buffSystem.actor.actorAttribute.calculateAttribute.attack * 0.1f);
            attackKey = buffSystem.actor.actorAttribute.AddAttr(AttrType.Attack, attackAddition);

            buffSystem.actor.attackActorEvent += AddBloodAction;
            dodgeKey = buffSystem.actor.actorAttribute.AddAttr(AttrType.Dodge, 0.1f);
            critKey = buffSystem.actor.actorAttribute.AddAttr(AttrType.Crit, 0.1f);
        }

        public override void OnExit()
        {
            buffSystem.actor.actorAttribute.RemoveAttr(AttrType.Attack, attackKey);

            // Unsubscribing the heal and removing the dodge bonus share this line. Both are part
            // of the same teardown that mirrors OnEnter.
            buffSystem.actor.attackActorEvent -= AddBloodAction; buffSystem.actor.actorAttribute.RemoveAttr(AttrType.Dodge, dodgeKey);
            buffSystem.actor.actorAttribute.RemoveAttr(AttrType.Crit, critKey);
        }

        public override void OnUpdate()
        {
        }
        public void AddBloodAction(Actor actor, int attack, bool isCrit)
        {
            if (attack <= 0)
            {
                return;
            }
            // Truncated like the other heals, so 25 damage heals 2.
            buffSystem.actor.AddBlood((int)(attack * 0.1f));
        }
    }
}
