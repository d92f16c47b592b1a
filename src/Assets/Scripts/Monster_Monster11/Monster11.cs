/*
 * Builds a Monster11 its own idle, move, fight, death and hit states, and starts it in idle. Hits
 * switch it to the hit state unless it is fighting, dead or frozen. On death it notifies
 * MonsterManager, may call Game.OnPlayerSucced, and removes its health UI and shadow before
 * dissolving. Attack applies damage directly to attackTarget.
 */
using Monster_Monster11;
using UnityEngine;
using State;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using UnityEngine.AI;
using static UnityEngine.Networking.UnityWebRequest;

namespace Monster_Monster11 {
    public class Monster11 : Monster {
        public IdleState idleState;
        public MoveState moveState;
        public FightState fightState;
        public DeathState deathState;
        public BeAttackState beAttackState;

        protected override void OnInit() {
            base.OnInit();
            // Each state holds a back-reference to this monster, so all five must exist before
            // GotoNextState runs below.
            idleState = new IdleState() { monster = this };
            moveState = new MoveState() { monster = this };
            fightState = new FightState() { monster = this };
            deathState = new DeathState() { monster = this };
            beAttackState = new BeAttackState() { monster = this };

            GotoNextState(idleState);
            endFrezzState = idleState;

            beAttackAfterEvent += () => {
                Debug.Log("被攻击了");
                // An attack in progress and a death are never cut short by a hit reaction, and
                // neither is a freeze.
                if (GetCurrentState() == fightState || GetCurrentState() == deathState || IsFrezz) {
                    return;
                }

                GotoNextState(beAttackState);
            };


        }

        protected override void OnDeath() {
            deathEvent?.Invoke();
            GotoNextState(deathState);
            MonsterManager.Instance.OnMonsterDeath(this.gameObject);
            // Victory needs both conditions: no enemies counted alive after OnMonsterDeath, and a
            // player with blood above zero. If the player is also dead, no success is raised.
            if (MonsterManager.Instance.AliveEnemyCount == 0&&PlayerManager.Instance.currentPlayer.blood>0) {
                Game.Instance.OnPlayerSucced();
            }
            if (hpUI) {
                Destroy(hpUI);
            }
            Dissolve();
            deathAfterEvent?.Invoke();
            if (shadowObj) {
                shadowObj.SetActive(false);
            }
        }

        protected override void Attack() {

            var attacker = new GeneralAttacker();
            attacker.InitFromActor(this);
            // attackTarget is the object FightState.onEnter stored. The hit is delivered through
            // that object's Actor component as a GeneralAttacker initialised from this monster.
            attackTarget.GetComponent<Actor>().BeAttack(attacker);
        }

        void OnDestroy() {
            if (hpUI) {
                Destroy(hpUI);
            }
        }
    }
}
