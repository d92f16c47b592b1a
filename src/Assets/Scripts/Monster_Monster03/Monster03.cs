/*
 * Melee monster driven by five AiState objects. OnInit builds them bound to this instance, starts
 * in idle and uses idle after a freeze ends. A hit hook logs a message and switches to the hit
 * reaction unless the monster is fighting, dead or frozen. OnDeath runs the death events, reports
 * to MonsterManager, can declare victory, and removes the HP UI and shadow. Attack hits
 * attackTarget directly.
 */
using State;
using UnityEngine;
using UnityEngine.Events;

namespace Monster_Monster03
{
    public class Monster03 : Monster
    {
        public IdleState idleState;
        public MoveState moveState;
        public FightState fightState;
        public DeathState deathState;
        public BeAttackState beAttackState;

        /// <summary>
        /// 在初始化的时候执行，用于Monster的初始化
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();
            idleState = new IdleState { monster = this };
            moveState = new MoveState { monster = this };
            fightState = new FightState { monster = this };
            deathState = new DeathState { monster = this };
            beAttackState = new BeAttackState { monster = this };

            // This runs after the states are built, since idleState would still be null earlier.
            GotoNextState(idleState);

            endFrezzState = idleState;

            beAttackAfterEvent += () =>
            {
                Debug.Log("被攻击了");
                // Skipping fight keeps a hit from cancelling an attack swing, and skipping death
                // keeps a corpse from replaying the hit clip.
                if (GetCurrentState() == fightState || GetCurrentState() == deathState || IsFrezz) return;
                GotoNextState(beAttackState);
            };
        }
        /// <summary>
        /// 死亡的时候执行的内容
        /// </summary>
        protected override void OnDeath()
        {
            deathEvent?.Invoke();
            GotoNextState(deathState);
            MonoSingleton<MonsterManager>.Instance.OnMonsterDeath(gameObject);

            //当场上还存在敌人的时候，则不进行游戏的结束
            if (MonoSingleton<MonsterManager>.Instance.AliveEnemyCount == 0 && MonoSingleton<PlayerManager>.Instance.currentPlayer.blood > 0)
            {
                // Victory fires only when the alive count is zero and the player's blood is still
                // above zero.
                MonoSingleton<Game>.Instance.OnPlayerSucced();
            }

            //Monster销毁之前血量UI需要被销毁
            if (hpUI)
            {
                Destroy(hpUI);
            }

            Dissolve();
            deathAfterEvent?.Invoke();

            if (shadowObj)
            {
                shadowObj.SetActive(false);
            }
        }
        /// <summary>
        /// 进行一次攻击
        /// </summary>
        protected override void Attack()
        {
            // The attacker built from this monster goes straight to attackTarget's Actor.
            // FightState sets attackTarget on entry, so this needs that state entered first.
            Attacker attacker = new GeneralAttacker();
            attacker.InitFromActor(this);
            //调用
            attackTarget.GetComponent<Actor>().BeAttack(attacker);
        }
        /// <summary>
        /// 在销毁的时候销毁对应的血量UI
        /// </summary>
        private void OnDestroy()
        {
            if (hpUI)
            {
                Destroy(hpUI);
            }
        }


    }
}
