/*
 * Buff09 registers a block check that always returns true, under its own key. It also shows a
 * shield effect parented to the actor. OnExit removes both.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Buffs
{
    /// <summary>
    /// ЗРЛЄ
    /// </summary>
    public class Buff09 : BuffBase
    {
        long actionKey;
        GameObject effect;
        public override void OnEnter()
        {
            actionKey = MathTools.GuidToLongID();
            // The block entry is added before the prefab loads. If the prefab is missing, the
            // block still applies and only the visual is absent.
            buffSystem.actor.blockActionsDic.Add(actionKey, () => { return true; });
            GameObject prefab = Resources.Load<GameObject>("Effects/Other/DunEffect");
            if (!prefab)
            {
                return;
            }
            effect = GameObject.Instantiate(prefab, buffSystem.actor.transform.position, prefab.transform.rotation, buffSystem.actor.transform);
        }

        public override void OnExit()
        {
            buffSystem.actor.blockActionsDic.Remove(actionKey);
            if (effect)
            {
                GameObject.Destroy(effect);
            }
        }

        public override void OnUpdate()
        {
        }
    }
}
