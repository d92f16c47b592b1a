/*
 * Controls a companion that fights the nearest monster and otherwise stays within 10 units of the
 * player, using idle, move, fight and run-away states. Idle chooses each frame. When monsters are
 * listed, it fights the nearest if it is within attackDistance and otherwise moves toward it. When
 * none are listed, it moves back once the player is farther than 10. Move re-picks the nearest
 * monster when its timer or target calls for it, then drops back to idle when close enough, so
 * idle makes the next choice. The agent is off in idle and on in move and run-away.
 */
using UnityEngine;
using State;

namespace Partner_Partner00
{
    /// <summary>
    /// One swing at the nearest monster, back to idle at 95% of the clip.
    /// </summary>
    public class FightState : State.AiState
    {
        public Partner00 partner;
        public void onDoIt(State.Entity ent)
        {
            if (partner.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f)
                partner.GotoNextState(partner.idleState);
            // The target may be destroyed mid-swing, and Unity's null check then skips the turn.
            if (partner.attackTarget)
                partner.FaceToTargetRotation(partner.attackTarget.transform.position, 300f);
        }

        public void onEnter(State.Entity ent)
        {
            partner.animator.Play("Attack");
            partner.animator.Update(0);
            partner.ResetAttackStates();
            (GameObject monster, float distance) enemy = MonsterManager.Instance.GetNearstMonster(partner.transform.position);
            // The nearest monster is picked again at entry, so it can differ from the one the
            // partner was running toward.
            partner.attackTarget = enemy.monster;
        }

        public void onExit(State.Entity ent)
        {
            
        }

       
    }

    public class IdleState : State.AiState
    {
        public Partner00 partner;

        public void onDoIt(State.Entity ent)
        {
            // Fighting is gated on the size of the monster list, not on an alive count.
            if (MonsterManager.Instance.monsters.Count > 0)
            {
                (GameObject monster, float distance) enemy = MonsterManager.Instance.GetNearstMonster(partner.transform.position);
                //如果敌人离自己比较近，那就进入攻击状态
                if (Vector3.Distance(partner.transform.position, enemy.monster.transform.position) <= partner.attackDistance)
                {
                    // Within attackDistance the partner attacks straight away, with no CanAttack
                    // check here.
                    partner.GotoNextState(partner.fightState);
                }
                else
                {
                    partner.GotoNextState(partner.moveState);
                }
            }
            else
            {
                //靠近玩家
                if (Vector3.Distance(partner.transform.position, PlayerManager.Instance.currentPlayer.transform.position) > 10)
                {
                    // Example: the player 12 away sends the partner moving, while at 10 or less it
                    // stays put. This matches the 10-unit stop in MoveState.
                    partner.GotoNextState(partner.moveState);
                }
            }
        }

        public void onEnter(State.Entity ent)
        {
            partner.animator.Play("Idle");
            partner.animator.Update(0.1f);
            // Disabling the agent keeps navigation from moving the partner while idle. MoveState
            // and RunawayState turn it back on.
            partner.agent.enabled = false;
        }

        public void onExit(State.Entity ent)
        {
        }
    }

    public class MoveState : State.AiState
    {
        public Partner00 partner;

        private float timer;

        public void onDoIt(State.Entity ent)
        {
            if (MonsterManager.Instance.monsters.Count > 0)
            {
                // Frame time adds up here. From 0.5 seconds on, the timer alone meets the retarget
                // condition below.
                timer += Time.deltaTime;
                // Short-circuit order matters: IsDeath is only read after the target is known to
                // exist, so GetComponent is not called on a destroyed object.
                if (timer >= 0.5f || !partner.attackTarget || partner.attackTarget.GetComponent<Actor>().IsDeath)
                {
                    //当前追踪的敌人已经死亡，对目标进行重新设置
                    UpdateTarget();
                }
                //跑到了敌人的附近
                if (Vector3.Distance(partner.transform.position, partner.attackTarget.transform.position) <= partner.attackDistance)
                {
                    // Reaching attackDistance goes through idle, which sends it into fight on its
                    // next check.
                    partner.GotoNextState(partner.idleState);
                }
            }
            else
            {
                // With no monsters, the partner follows a living player. The destination is
                // updated every frame, so it tracks the player's movement.
                if(PlayerManager.Instance.currentPlayer != null && !PlayerManager.Instance.currentPlayer.IsDeath)
                {
                    //向玩家跑
                    partner.agent.SetDestination(PlayerManager.Instance.currentPlayer.transform.position);
                    //如果靠近了
                    if (Vector3.Distance(partner.transform.position, PlayerManager.Instance.currentPlayer.transform.position) <= 10)
                    {
                        partner.GotoNextState(partner.idleState);
                    }
                }
                else
                {
                    // A missing or dead player leaves nothing to follow, so the partner goes back
                    // to idle.
                    partner.GotoNextState(partner.idleState);
                }
            }
        }

        public void onEnter(State.Entity ent)
        {
            partner.animator.Play("Move");
            partner.agent.enabled = true;
        }

        public void onExit(State.Entity ent)
        {
            
        }

        private void UpdateTarget()
        {
            (GameObject monster, float distance) enemy = MonsterManager.Instance.GetNearstMonster(partner.transform.position);
            partner.attackTarget = enemy.monster;
            // updatePosition lets the agent drive the transform, so setting the destination
            // actually moves the partner.
            partner.agent.updatePosition = true;
            partner.agent.SetDestination(enemy.monster.transform.position);
        }
    }

    /// <summary>
    /// Sets a single destination on entry and has no exit of its own, because onDoIt is empty.
    /// </summary>
    public class RunawayState : State.AiState
    { 
        public Partner00 partner;

        public void onDoIt(State.Entity ent)
        {

        }

        public void onEnter(State.Entity ent)
        {
            partner.animator.Play("Move");
            partner.agent.enabled = true;
            partner.agent.isStopped = false;
            partner.agent.SetDestination(partner.runawayTargetPos);

        }

        public void onExit(State.Entity ent)
        {
            
        }
    }

    public class Partner00 : Actor
    {
        public IdleState idleState;             //空闲状态
        public MoveState moveState;             //移动状态
        public FightState fightState;           //攻击状态
        public RunawayState runawayState;       //跑走状态
        public Vector3 runawayTargetPos;

        protected override void OnInit()
        {
            base.OnInit();
            //初始化状态
            idleState = new IdleState() { partner = this };
            moveState = new MoveState() { partner = this };
            fightState = new FightState() { partner = this };
            runawayState = new RunawayState() { partner = this };

            // Starts idle, and the first idle check picks the real activity.
            GotoNextState(idleState);
        }


        /// <summary>
        /// 切换跑开状态
        /// </summary>
        public void SetToRunAwayState()
        {
            // The point is 30 units along world negative Z, whatever the facing. From (5,0,40) the
            // partner runs to (5,0,10).
            runawayTargetPos = transform.position + Vector3.forward * -30;
            GotoNextState(runawayState);
        }
    }
}
