/*
 * Buff08 registers a damage filter that halves incoming values while the buff is active. The
 * filter is keyed so that OnExit removes only this filter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Buffs
{
    /// <summary>
    /// ЭЕзх debuff
    /// </summary>
    public class Buff08 : BuffBase
    {
        long actionKey;
        public override void OnEnter()
        {
            actionKey = MathTools.GuidToLongID();
            buffSystem.actor.damageFilterActionsDic.Add(actionKey, DamageFilter);
        }

        public override void OnExit()
        {
            buffSystem.actor.damageFilterActionsDic.Remove(actionKey);
        }

        public override void OnUpdate()
        {
        }

        public int DamageFilter(int re)
        {
            // Integer division rounds toward zero, so 7 becomes 3 and 1 becomes 0.
            re = re/2;
            return re;
        }
    }

}
