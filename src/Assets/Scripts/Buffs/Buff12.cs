/*
 * Buff12 adds 0.1 to the actor's dodge while active. It stores the key so that OnExit removes
 * exactly this addition.
 */
using UnityEngine;

namespace Buffs
{
    public class Buff12 : BuffBase
    {
        long dodgeKey;
        public override void OnEnter()
        {
            dodgeKey = buffSystem.actor.actorAttribute.AddAttr(AttrType.Dodge, 0.1f);
        }

        public override void OnExit()
        {
            buffSystem.actor.actorAttribute.RemoveAttr(AttrType.Dodge,dodgeKey);
        }

        public override void OnUpdate()
        {
        }
    }

}
