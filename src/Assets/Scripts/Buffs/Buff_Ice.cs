/*
 * Buff_Ice freezes the actor, tints its renderers blue through emission, and attaches an ice
 * effect. OnUpdate counts time and removes the buff once more than 2 seconds have passed. If the
 * actor dies first, DeathEvent removes it earlier. DealBuffSystem clears earlier buffs with the
 * same ID, so a new freeze restarts the 2-second count.
 */
using UnityEngine;
namespace Buffs
{
    public class Buff_Ice : BuffBase
    {
        float timer;
        float time = 2;
        GameObject effect;
        Color iceColor = Color.blue;
        Color originalColor = Color.white;
        public override void OnEnter()
        {
            // The freeze starts before the prefab loads. If the prefab is missing, the early
            // return skips the tint and the death subscription, but the freeze stays until the
            // timer removes the buff.
            buffSystem.actor.Freeze();
            GameObject prefab = Resources.Load<GameObject>("Effects/Prefabs/bingdong");
            if (!prefab)
            {
                return;
            }
            effect = GameObject.Instantiate(prefab, buffSystem.actor.transform.position + Vector3.up * 0.05f, prefab.transform.rotation, buffSystem.actor.transform);
            SetColor();
            buffSystem.actor.deathEvent += DeathEvent;
        }

        public override void OnExit()
        {
            buffSystem.actor.deathEvent -= DeathEvent;
            // The actor's method is named EndFrezze, and this call ends the freeze started in
            // OnEnter.
            buffSystem.actor.EndFrezze();
            SetOriginalColor();
            GameObject.Destroy(effect);
        }

        public override void OnUpdate()
        {
            timer += Time.deltaTime;
            // The check is strictly greater than, so removal happens on the first frame after 2
            // seconds have passed.
            if (timer > time)
            {
                buffSystem.RemoveBuff(key);
            }
        }

        public override bool DealBuffSystem()
        {
            // A dead actor makes this return false before any existing buffs are touched.
            if (buffSystem.actor.IsDeath)
            {
                return false;
            }
            // This finds every buff sharing this buffID, and the loop removes each one by its key.
            // A new freeze therefore replaces the old one instead of stacking.
            var re =  buffSystem.FindBuffs((x) => x.buffID == buffID);
            foreach (var item in re)
            {
                buffSystem.RemoveBuff(item.key);
            }

            return true;
        }

        public void DeathEvent()
        {
            buffSystem.RemoveBuff(key);
        }

        void SetColor()
        {
            foreach (var item in buffSystem.actor.meshRenderers)
            {
                // This sets the emission color to blue with emission value 1 on each renderer's
                // material.
                item.material.SetColor("_EmissionColor", iceColor);
                item.material.SetFloat("_EmissionValue", 1f);
            }
            
        }

        void SetOriginalColor()
        {
            foreach (var item in buffSystem.actor.meshRenderers)
            {
                // This resets emission to white, keeping the emission value at 1, on each
                // renderer.
                item.material.SetColor("_EmissionColor", originalColor);
                item.material.SetFloat("_EmissionValue", 1f);
            }
        }
    }
}
