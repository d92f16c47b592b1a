/*
 * Buff07 registers a block check on the actor under a freshly generated key while the buff is
 * active. The check returns true about 30% of the time.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Buffs
{
    /// <summary>
    /// ЗжЩэdebuff
    /// </summary>
    public class Buff07 : BuffBase
    {
        long actionKey;
        public override void OnEnter()
        {
            actionKey = MathTools.GuidToLongID();
            // The unique key lets OnExit remove only this buff's entry from the shared dictionary.
            buffSystem.actor.blockActionsDic.Add(actionKey, BeAttackAction);
        }

        public override void OnExit()
        {
            buffSystem.actor.blockActionsDic.Remove(actionKey);
        }

        public override void OnUpdate()
        {
        }

        public bool BeAttackAction()
        {
            // The check succeeds when a roll between 0 and 100 is below 30. On success it also
            // shows a hit hint on the actor.
            if (Random.Range(0f, 100f) < 30f)
            {
                MonoSingleton<HintManager>.GetSingleton().ShowBeHitHint(0, buffSystem.actor);
                return true;
            }
            return false;
        }
    }

}
