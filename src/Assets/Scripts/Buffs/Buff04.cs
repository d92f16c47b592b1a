/*
 * Buff04 gives the player extra attack speed, swaps its look, and heals it by the full damage it
 * deals. OnEnter adds half of the base attack speed under a stored key. It shows body meshes 1 and
 * 3, hides 0 and 2, and switches renderer 2 to material 1. OnExit reverses each of these steps.
 * The actor must be a Player01, because both methods read its materials array.
 */
using Player_Player01;
using UnityEngine;

namespace Buffs
{
    /// <summary>
    /// ЕдЖЏДОЫЎгЁМгЙЅЫйЃЌИДЛюТ§ЭѕМгЙЅЫйЃЌЫЋЗжЩњУќЃЌБЛЙЅЛїГхСїЪЕЯждЫгУ
    /// </summary>
    public class Buff04 : BuffBase
    {
        /// <summary>
        /// Key returned by AddAttr. OnExit passes it to RemoveAttr so that only this buff's bonus
        /// is removed.
        /// </summary>
        public long attackSpeedKey;
        GameObject effect;//ЬиаЇвЛТъ
        float timer;
        public override void OnEnter()
        {
            // The bonus is half of the base value, not the calculated one. For example, a base
            // speed of 2.0 gives +1.0.
            float attackSpeedAddition = buffSystem.actor.actorAttribute.baseAttribute.attackSpeed * 0.5f;
            attackSpeedKey = buffSystem.actor.actorAttribute.AddAttr(AttrType.AttackSpeed, attackSpeedAddition);
            buffSystem.actor.bodyMeshs[0].SetActive(false);
            buffSystem.actor.bodyMeshs[1].SetActive(true);
            buffSystem.actor.bodyMeshs[2].SetActive(false);
            buffSystem.actor.bodyMeshs[3].SetActive(true);
            buffSystem.actor.meshRenderers[2].material = ((buffSystem.actor as Player01).materials[1]);

            GameObject prefab = Resources.Load<GameObject>("Effects/Prefabs/douqi");
            // If the prefab at this path fails to load, the method returns here, before the swap
            // effect plays and before LifeSteal is subscribed.
            if (!prefab)
            {
                return;
            }
            effect = GameObject.Instantiate(prefab, buffSystem.actor.transform.position, prefab.transform.rotation, buffSystem.actor.transform);
            PlayExchangeEffect();
            buffSystem.actor.attackActorEvent += LifeSteal;
        }

        public override void OnExit()
        {
            buffSystem.actor.actorAttribute.RemoveAttr(AttrType.AttackSpeed, attackSpeedKey);
            buffSystem.actor.bodyMeshs[0].SetActive(true);
            buffSystem.actor.bodyMeshs[1].SetActive(false);
            buffSystem.actor.bodyMeshs[2].SetActive(true);
            buffSystem.actor.bodyMeshs[3].SetActive(false);
            buffSystem.actor.meshRenderers[2].material = ((buffSystem.actor as Player01).materials[0]);
            if (effect)
            {
                GameObject.Destroy(effect);
            }
            PlayExchangeEffect();
            // In C#, removing a handler that was never added leaves the event as it was.
            buffSystem.actor.attackActorEvent -= LifeSteal;
        }

        public override void OnUpdate()
        {
            
        }

        /// <summary>
        /// Damage of zero or less is ignored. Any other damage heals the actor by the same amount,
        /// so 40 damage restores 40 blood.
        /// </summary>
        public void LifeSteal(Actor actor,int attack,bool isCrit)
        {
            if (attack <= 0)
            {
                return;
            }
            buffSystem.actor.AddBlood(attack);
        }

        void PlayExchangeEffect()
        {
            GameObject prefab = Resources.Load<GameObject>("Effects/Prefabs/qiehuan");
            if (!prefab)
            {
                return;
            }
            // The effect is spawned one unit above the actor with no parent, so it does not follow
            // the actor. It is destroyed after 3 seconds.
            GameObject effectObj = GameObject.Instantiate(prefab, buffSystem.actor.transform.position + Vector3.up, prefab.transform.rotation);
            GameObject.Destroy(effectObj, 3);
        }
    }
}
