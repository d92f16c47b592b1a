/*
 * Buff06 hits nearby monsters once per second with a tenth of the actor's attack. It holds a
 * visual effect on the actor from OnEnter to OnExit.
 */
using UnityEngine;

namespace Buffs
{
    public class Buff06 : BuffBase
    {
        GameObject effect;
        float timer;
        public override void OnEnter()
        {
            GameObject prefab = Resources.Load<GameObject>("Effects/Prefabs/lieyanzhiqi");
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
            if (timer < 1)
            {
                return;
            }
            timer = 0; 
            // One attacker object is built from the actor and reused for every monster hit in this
            // tick. Only its attack and crit are overridden.
            Attacker attacker = new GeneralAttacker();
            attacker.InitFromActor(buffSystem.actor);
            attacker.attack = (int)(buffSystem.actor.actorAttribute.calculateAttribute.attack * 0.1f);
            attacker.crit = 0;
            // The radius is 1.5 times the actor's attack distance, so an attack distance of 4
            // reaches monsters up to 6 units away.
            foreach (var item in MonoSingleton<MonsterManager>.Instance.monsters.FindAll(x=> Vector3.Distance(x.transform.position,buffSystem.actor.transform.position) <= buffSystem.actor.attackDistance * 1.5f))
            {
                item.GetComponent<Actor>().BeAttack(attacker);
            }
        }
    }
}
