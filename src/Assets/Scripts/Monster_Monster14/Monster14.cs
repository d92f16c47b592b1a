/*
 * Moves a single enemy between idle, chase, attack, hit-reaction and death states, each an AiState
 * holding a reference back to its monster. OnInit creates the states, enters idle and subscribes a
 * hit handler. After that, each frame's onDoIt checks animator progress, the player's distance
 * against attackDistance, and the player's presence, then switches state through GotoNextState.
 * Idle acts as the centre: move, attack and hit reaction all go back to it, and it is restored
 * after a freeze. Once reached, death has no way out in these states.
 */
using UnityEngine;
using State;
using UnityEngine.Events;

namespace Monster_Monster14
{
    /// <summary>
    /// Hit reaction: plays once, then hands back to idle near the end of the clip.
    /// </summary>
    public class BeAttackState : State.AiState
    {
        public Monster14 monster;

        public void onDoIt(State.Entity ent)
        {
            // normalizedTime is whole loops plus the current fraction, so this fires within the
            // last 1% of the first play.
            if(monster.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >=0.99f)
            {
                monster.GotoNextState(monster.idleState);
            }
        }

        public void onEnter(State.Entity ent)
        {
            monster.animator.Play("BeAttack");
            // Forcing an update with zero time makes the new clip current immediately. Without it,
            // the first check could still see the previous clip near its end and leave at once.
            monster.animator.Update(0f);
        }

        public void onExit(State.Entity ent)
        {
        }
    }

    public class DeathState : State.AiState
    {
        public Monster14 monster;

        public void onDoIt(State.Entity ent)
        {
        }

        public void onEnter(State.Entity ent)
        {
            // With the agent disabled, navigation no longer moves the monster during the death
            // clip.
            monster.agent.enabled = false;
            monster.animator.Play("Death");
        }

        public void onExit(State.Entity ent)
        {
        }
    }

    /// <summary>
    /// A single attack aimed at the player, returning to idle once 95% of the clip has played.
    /// </summary>
    public class FightState : State.AiState
    {
        public Monster14 monster;

        public void onDoIt(State.Entity ent)
        {
            if(monster.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f)
            {
                monster.GotoNextState(monster.idleState);
            }
            // Turns toward the player each frame, including the frame of the state change, because
            // there is no return above. The second argument is passed through to
            // FaceToTargetRotation.
            monster.FaceToTargetRotation(PlayerManager.Instance.currentPlayer.transform.position, 300f);
        }

        public void onEnter(State.Entity ent)
        {
            // Reset on every entry, so each swing begins from a fresh attack state.
            monster.ResetAttackStates();
            // Stored for Attack, which looks up the Actor on this object to deal damage.
            monster.attackTarget = PlayerManager.Instance.currentPlayer.gameObject;
            monster.animator.Play("Attack");
            monster.animator.Update(0);
        }

        public void onExit(State.Entity ent)
        {
        }
    }


    /// <summary>
    /// Chooses the next action: wait, chase or attack.
    /// </summary>
    public class IdleState : State.AiState
    {
        public Monster14 monster;

        public void onDoIt(State.Entity ent)
        {
            // A destroyed player object counts as false in Unity. Either that or blood of zero or
            // less leaves the monster waiting here.
            if(!PlayerManager.Instance.currentPlayer || PlayerManager.Instance.currentPlayer.blood <=0)
            {
                return;
            }
            // Example: the player 3 away with attackDistance 2.5 leads to MoveState, while 2.5 or
            // less stays here.
            if(Vector3.Distance(monster.transform.position, PlayerManager.Instance.currentPlayer.transform.position) > monster.attackDistance)
            {
                monster.GotoNextState(monster.moveState);
                return;
            }
            // Without CanAttack the monster holds in idle and rechecks on the next frame.
            if(monster.CanAttack)
                monster.GotoNextState(monster.fightState);
        }

        public void onEnter(State.Entity ent)
        {
            // Stops the agent but keeps it enabled, which lets MoveState resume by clearing the
            // flag.
            monster.agent.isStopped = true;
            monster.animator.Play("Idle");
        }

        public void onExit(State.Entity ent)
        {
        }
    }

    public class MoveState : State.AiState
    {
        public Monster14 monster;

        public void onDoIt(State.Entity ent)
        {
            // Uses <= where IdleState uses >, so both states treat the boundary the same and idle
            // makes the attack choice.
            if(!PlayerManager.Instance.currentPlayer || Vector3.Distance(monster.transform.position, PlayerManager.Instance.currentPlayer.transform.position) <= monster.attackDistance)
            {
                monster.GotoNextState(monster.idleState);
                return;
            }
            // Re-set every frame so the monster keeps tracking a moving player.
            monster.agent.SetDestination(PlayerManager.Instance.currentPlayer.transform.position);
        }

        public void onEnter(State.Entity ent)
        {
            monster.agent.isStopped = false;
            monster.animator.Play("Move");
        }

        public void onExit(State.Entity ent)
        {
        }
    }

    public class Monster14 : Monster
    {
        public IdleState idleState;         //空闲状态
        public MoveState moveState;         //移动状态
        public FightState fightState;       //战斗状态
        public DeathState deathState;       //死亡状态
        public BeAttackState beAttackState; //遭受攻击状态

        protected override void OnInit()
        {
            base.OnInit();
            //状态初始化
            idleState = new IdleState() { monster = this };
            // Every state receives this monster as owner for its animator, agent and state
            // switches.
            moveState = new MoveState() { monster = this };
            fightState = new FightState() { monster = this };
            deathState = new DeathState() { monster = this };
            beAttackState = new BeAttackState() { monster = this };

            // The monster starts idle, and idle is also where it goes after a freeze.
            GotoNextState(idleState);
            endFrezzState = idleState;


            // Fires after each hit. Idle, move or a running hit reaction get replaced, while
            // attacks, death and freezes are left alone.
            beAttackAfterEvent += () =>
            {
                Debug.Log("被攻击了");
                //攻击、死亡或冰冻状态下，不执行该功能
                if (GetCurrentState() == fightState || GetCurrentState() == deathState|| IsFrezz)
                    return;

                GotoNextState(beAttackState);
            };
        }

        protected override void OnDeath()
        {
            // Listeners run first, before the state change and the manager update.
            if (deathEvent != null)
                deathEvent();
            GotoNextState(deathState);
            //通知怪物管理器怪物死亡
            MonsterManager.Instance.OnMonsterDeath(gameObject);
            // OnMonsterDeath has already run, so the count excludes this monster. The level only
            // counts as won while the player has blood left.
            if(MonsterManager.Instance.AliveEnemyCount == 0 && PlayerManager.Instance.currentPlayer.blood >0)
            {
                Game.Instance.OnPlayerSucced();
            }


            // The health bar lives outside this object and is destroyed both here and on
            // OnDestroy.
            if (hpUI)
                Destroy(hpUI);

            Dissolve();

            if (deathAfterEvent != null)
                deathAfterEvent();

            if (shadowObj)
            {
                shadowObj.SetActive(false);
            }
        }

        protected override void Attack()
        {
            // Creates an attacker initialised from this monster and hits the Actor on the target
            // FightState stored.
            Attacker attacker = new GeneralAttacker();
            attacker.InitFromActor(this);
            attackTarget.GetComponent<Actor>().BeAttack(attacker);
        }

        private void OnDestroy()
        {
            if (hpUI)
                Destroy(hpUI);
        }
    }
}
