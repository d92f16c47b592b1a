/*
 * Buff13 adds a tenth of the actor's calculated attack, measured once on entry. For example, 155
 * gives +15.
 */
using UnityEngine;

namespace Buffs
{
    public class Buff13 : BuffBase
    {
        long attackKey;
        public override void OnEnter()
        {
            int attackAddition = (int)(buffSystem.actor.actorAttribute.calculateAttribute.attack * 0.1f);
            // The amount is fixed when added. The key-based removal takes back this entry whatever
            // attack has become since.
            attackKey = buffSystem.actor.actorAttribute.AddAttr(AttrType.Attack, attackAddition);
        }

        public override void OnExit()
        {
            buffSystem.actor.actorAttribute.RemoveAttr(AttrType.Attack, attackKey);
        }

        public override void OnUpdate()
        {
        }
    }
}
