/*
 * Buff10 adds 0.1 to the actor's crit while active. It keeps the returned key so that OnExit
 * removes exactly that bonus.
 */
using UnityEngine;

namespace Buffs
{
    public class Buff10 : BuffBase
    {
        long critKey;
        public override void OnEnter()
        {
            critKey = buffSystem.actor.actorAttribute.AddAttr(AttrType.Crit, 0.1f);
        }

        public override void OnExit()
        {
            buffSystem.actor.actorAttribute.RemoveAttr(AttrType.Crit, critKey);
        }

        public override void OnUpdate()
        {
        }
    }
}
