/*
 * Buff11 heals the actor by a tenth of each positive amount it deals. The handler is on
 * attackActorEvent from OnEnter to OnExit.
 */
using UnityEngine;

namespace Buffs
{
    public class Buff11 : BuffBase
    {
        public override void OnEnter()
        {
            buffSystem.actor.attackActorEvent += AddBloodAction;
        }

        public override void OnExit()
        {
            buffSystem.actor.attackActorEvent -= AddBloodAction;
        }

        public override void OnUpdate()
        {
        }

        public  void AddBloodAction(Actor actor, int attack,bool isCrit)
        {
            if (attack <= 0)
            {
                return;
            }
            // The cast truncates, so 25 damage heals 2, and any hit below 10 heals nothing.
            buffSystem.actor.AddBlood((int)(attack * 0.1f));
        }
    }
}
