/*
 * Buff05 heals the actor by a tenth of its calculated blood every two seconds while it is active.
 * It also keeps a looping effect parented to the actor and replays its particles on each heal.
 * OnExit removes that effect.
 */
using UnityEngine;

namespace Buffs
{
    /// <summary>
    /// ЩњУќЛжИДBuff
    /// </summary>
    public class Buff05 : BuffBase
    {
        float timer;
        GameObject effect;//ЬиаЇвЛТъ

        public override void OnEnter()
        {
            GameObject prefab = Resources.Load<GameObject>("Effects/Prefabs/huixue");
            if (!prefab)
            {
                return;
            }
            effect = GameObject.Instantiate(prefab, buffSystem.actor.transform.position, prefab.transform.rotation, buffSystem.actor.transform);

        }

        public override void OnExit()
        {
            if (effect)
            {
                GameObject.Destroy(effect);
            }
        }

        public override void OnUpdate()
        {
            timer += Time.deltaTime;
            if (timer < 2)
            {
                return;
            }
            // Setting the timer to zero drops any time past 2 seconds, so heals can drift slightly
            // later than every 2 seconds.
            timer = 0;
            // The cast to int truncates, so calculated blood of 155 heals 15.
            buffSystem.actor.AddBlood((int)(buffSystem.actor.actorAttribute.calculateAttribute.blood * 0.1f));
            if (effect)
            {
                effect.GetComponent<ParticleSystem>().Play();
            }
        }
    }
}
