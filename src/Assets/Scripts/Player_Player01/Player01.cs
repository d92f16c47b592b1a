/*
 * Controls a player that navigates with a NavMeshAgent, fights with a three-clip combo, and also
 * has a skill state, scripted moves to pause and target positions, and death. Setting the
 * BehavPattern property switches at once to idle, pause-position or fight-move. The fight states
 * then cycle between fight idle, fight move and whatever state attackState holds, which is reached
 * through GotoAttackState so attackReadyEvent fires first. Standing and attacking states disable
 * the agent, and running states enable it. Each running state turns on effects[2] and a looping
 * run sound on entry and turns both off on exit.
 */
using System.Collections.Generic;
using UnityEngine;
using State;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player_Player01
{
    /// <summary>
    /// No state here leaves death. Revive moves the player on to fight idle.
    /// </summary>
    public class DeathState : State.AiState
    {
        public Player01 player;

        public void onDoIt(State.Entity ent)
        {

        }

        public void onEnter(State.Entity ent)
        {
            player.animator.Play("Death");
            // With the agent off, navigation no longer moves the player during the death clip.
            player.agent.enabled = false;
        }

        public void onExit(State.Entity ent)
        {

        }
    }
    public class FightIdleState : State.AiState
    {
        public Player01 player;
        public void onDoIt(State.Entity ent)
        {
            // A pattern change wins over combat, so the player can leave a fight for a pause or
            // idle at any frame.
            if(player.behavPattern == BehavPattern.ToPausePos)
            {
                player.GotoNextState(player.toPausePosState);
                return;
            }
            else if(player.behavPattern == BehavPattern.Idle)
            {
                player.GotoNextState(player.idleState);
                return;
            }
            // With no living monsters the player just stands in fight idle.
            if (MonsterManager.Instance.AliveEnemyCount == 0)
                return;
            //如果敌人超过指定距离，就移动到离敌人x米的位置
            if (MonsterManager.Instance.GetNearstMonster(player.transform.position).distance > player.attackDistance)
            {
                player.GotoNextState(player.fightMoveState);
                return;
            }
            else
            {
                // Attacks go through GotoAttackState, so attackReadyEvent fires and whatever state
                // attackState holds is used.
                if (player.CanAttack)
                {
                    //进入攻击状态
                    player.GotoAttackState();
                }
            }
        }

        public void onEnter(State.Entity ent)
        {
            player.animator.Play("Idle");
            // The agent is off while standing so that navigation does not drift the player.
            // FightMoveState turns it back on.
            player.agent.enabled = false;
        }

        public void onExit(State.Entity ent)
        {
        }
    }

    public class FightMoveState : State.AiState
    {
        public Player01 player;

        public void onDoIt(State.Entity ent)
        {
            if (MonsterManager.Instance.AliveEnemyCount == 0)
            {
                player.GotoNextState(player.fightIdleState);
                return;
            }
            if (MonsterManager.Instance.GetNearstMonster(player.transform.position).distance > player.attackDistance)
            {
                // The destination is reset each frame to whichever monster is nearest now, so the
                // run can switch targets midway.
                player.agent.SetDestination(MonsterManager.Instance.GetNearstMonster(player.transform.position).monster.transform.position);
                player.agent.speed = 10;
            }
            else
            {
                if (player.CanAttack)
                {
                    player.GotoAttackState();
                }
            }
        }

        public void onEnter(State.Entity ent)
        {
            player.animator.Play("Run");
            player.animator.Update(0.1f);
            player.agent.enabled = true;
            player.agent.isStopped = false;
            // This state and both position states use effects[2], so the effects list needs at
            // least three entries.
            player.effects[2].SetActive(true);
            player.effects[2].GetComponent<ParticleSystem>().Play();

            AudioManager.GetSingleton().Play(AudioType.Audio08, true);
        }

        public void onExit(State.Entity ent)
        {
            // Exit undoes exactly what entry started, so the effect and the looping sound never
            // outlive the run.
            player.effects[2].SetActive(false);
            player.effects[2].GetComponent<ParticleSystem>().Stop();

            AudioManager.GetSingleton().Stop(AudioType.Audio08);
        }
    }

    /// <summary>
    /// Plays a combo of up to three hits plus an end clip, stopping early when the target dies, and
    /// returns to fight idle.
    /// </summary>
    public class FightState : State.AiState
    {
        public Player01 player;
        /// <summary>
        /// Shared by all instances and only read on entry, where index picks the opening clip.
        /// </summary>
        static string[] animNames = new string[3] { "ContinueAttack00", "ContinueAttack01", "ContinueAttack02" };

        /// <summary>
        /// Carries over to the next entry. If the target dies after clip 00, the end clip plays and
        /// index becomes 1, so the next combo opens with 01. Dying after 01 sets index to 2. A full
        /// combo through 02 resets it to 0.
        /// </summary>
        int index = 0;

        public void onDoIt(State.Entity ent)
        {
            // Each branch waits for its clip to reach 97%, or 96% for the end clip, before
            // advancing.
            AnimatorStateInfo animatorStateInfo = player.animator.GetCurrentAnimatorStateInfo(0);
            if (animatorStateInfo.IsName("ContinueAttack00"))
            {
                if (animatorStateInfo.normalizedTime >= 0.97f)
                {
                    if (player.attackTarget.GetComponent<Actor>().IsDeath)
                    {
                        player.animator.Play("ContinueAttackEnd");
                        index = 1;
                    }
                    else
                    {
                        player.animator.Play("ContinueAttack01");
                        // The hit sound plays again for each follow-up clip, matching the one
                        // played on entry.
                        AudioManager.GetSingleton().Play(AudioType.Audio14, false);
                    }
                    
                }
            }
            else if (animatorStateInfo.IsName("ContinueAttack01"))
            {
                if (animatorStateInfo.normalizedTime >= 0.97f)
                {
                    if (player.attackTarget.GetComponent<Actor>().IsDeath)
                    {
                        // After the second clip, a dead target ends the combo at once, without the
                        // end clip.
                        player.GotoNextState(player.fightIdleState);
                        index = 2;
                        return;
                    }
                    else
                    {
                        player.animator.Play("ContinueAttack02");
                        AudioManager.GetSingleton().Play(AudioType.Audio14, false);
                    }
                }
            }
            else
            {
                if (animatorStateInfo.IsName("ContinueAttack02"))
                {
                    if(animatorStateInfo.normalizedTime >= 0.97f)
                    {
                        // After the third clip the combo always finishes with the end clip,
                        // whether or not the target is still alive.
                        player.animator.Play("ContinueAttackEnd");
                        index = 0;
                    }
                }
                else if (animatorStateInfo.IsName("ContinueAttackEnd"))
                {
                    if (animatorStateInfo.normalizedTime >= 0.96f)
                        player.GotoNextState(player.fightIdleState);
                }
            }
            // A destroyed target counts as false, which skips the turn instead of reading a
            // missing transform.
            if (player.attackTarget)
                player.FaceToTargetRotation(player.attackTarget.transform.position, 300f);
        }

        public void onEnter(State.Entity ent)
        {
            player.ResetAttackStates();
            // The target is the nearest monster at the moment of entry. The IsDeath checks above
            // read this same object throughout the combo.
            player.attackTarget = MonsterManager.Instance.GetNearstMonster(player.transform.position).monster;
            player.animator.Play(animNames[index]);
            // The zero-time update makes the chosen clip current at once, so the first onDoIt
            // tests the combo clip and not the previous one.
            player.animator.Update(0);
            player.agent.enabled = false;

            AudioManager.GetSingleton().Play(AudioType.Audio14, false);
        }

        public void onExit(State.Entity ent)
        {
        }
    }


    public class IdleState : State.AiState
    {
        public Player01 player;

        public void onDoIt(State.Entity ent)
        {
            // Idle only reacts to pattern changes. Fight starts through fight idle, so combat
            // always begins with its range check.
            if(player.behavPattern == BehavPattern.Fight)
            {
                player.GotoNextState(player.fightIdleState);
                return;
            }
            else if(player.behavPattern == BehavPattern.ToPausePos)
            {
                player.GotoNextState(player.toPausePosState);
                return;
            }
        }

        public void onEnter(State.Entity ent)
        {
            player.animator.Play("Idle");
            player.animator.Update(0.1f);
            // Stops the agent without disabling it, keeping any further navigation on hold while
            // idle.
            player.agent.isStopped = true;
        }

        public void onExit(State.Entity ent)
        {

        }
    }

    public class Player01 : Player
    {
        public IdleState idleState;                //空闲状态 
        public ToTargetPosState toTargetPosState;   //前进到指定位置
        public FightIdleState fightIdleState;      //战斗空闲状态
        public FightMoveState fightMoveState;      //战斗移动状态
        public FightState fightState;               //战斗状态
        public Skill1State skill1State;             //技能1状态
        public ToPausePosState toPausePosState;     //前往到暂停位置
        public DeathState deathState;               //死亡状态

        public List<GameObject> effects;            //角色的特效列表
        public List<Material> materials;            //角色的材质列表

        /// <summary>
        /// GotoAttackState enters whatever state is stored here. OnInit stores the combo, and these
        /// states do not enter skill1State by name, so it is used by assigning it here.
        /// </summary>
        public State.AiState attackState;           //角色的攻击状态   

        /// <summary>
        /// Fired by GotoAttackState just before the attack state is entered.
        /// </summary>
        public UnityAction attackReadyEvent;         //攻击之前事件

        protected override void OnInit()
        {
            // base.OnInit is not called here. The agent, attributes and buff system are wired up
            // directly instead.
            agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
            //属性初始化
            actorAttribute.actor = this;
            actorAttribute.UpdateAttributes();
            //buff初始化
            buffSystem.actor = this;
            behavPattern = BehavPattern.ToPausePos;

            //初始化状态
            idleState = new IdleState() { player = this };
            toTargetPosState = new ToTargetPosState() { player = this };
            fightIdleState = new FightIdleState() { player = this };
            fightMoveState = new FightMoveState() { player = this };
            fightState = new FightState() { player = this };
            skill1State = new Skill1State() { player = this };
            toPausePosState = new ToPausePosState() { player = this };
            deathState = new DeathState() { player = this };

            // The combo is the default attack.
            attackState = fightState;

            // BeAttackFlash runs on each hit through beAttackAfterEvent.
            beAttackAfterEvent += BeAttackFlash;
        }

        public override BehavPattern BehavPattern
        {
            get => base.BehavPattern;
            set
            {
                // The base value is stored first, then the matching state is entered at once, so
                // callers do not wait for a state to notice. Fight begins in fight move, which
                // drops to fight idle when no monsters are alive. Values not tested below, such as
                // None, leave the state unchanged.
                base.BehavPattern = value;
                if(value == global::BehavPattern.Idle)
                {
                    GotoNextState(idleState);
                }
                else if(value == global::BehavPattern.ToPausePos)
                {
                    GotoNextState(toPausePosState);
                }
                else if(value == global::BehavPattern.Fight)
                {
                    GotoNextState(fightMoveState);
                }
            }
        }

        //角色死亡的时候调用
        protected override void OnDeath()
        {
            // The state changes before the game is told, so the death clip is already playing when
            // the game reacts.
            GotoNextState(deathState);
            Game.Instance.OnPlayerDeath();
        }

        protected override void Attack()
        {
            Attacker attacker = new GeneralAttacker();
            attacker.InitFromActor(this);
            attackTarget.GetComponent<Actor>().BeAttack(attacker);
            //生成特效
            GameObject prefab = Resources.Load<GameObject>("Effects/Prefabs/daoguangbaodian");
            // Damage is applied before the effect prefab is loaded, so a missing prefab only skips
            // the visual.
            if (!prefab)
                return;

            // The effect spawns 1 unit above the target, keeps the prefab's own rotation, and is
            // destroyed after 1 second.
            GameObject.Destroy(GameObject.Instantiate(prefab, attackTarget.transform.position + Vector3.up, prefab.transform.rotation), 1);
        }

        public void GotoAttackState()
        {
            if (attackReadyEvent != null)
                attackReadyEvent();
            GotoNextState(attackState);
        }

        public override void Revive()
        {
            base.Revive();
            // A revived player goes straight back into the fight loop.
            GotoNextState(fightIdleState);
        }

        public override void GotoTargetPos(Vector3 targetPos, UnityAction finishedAction = null)
        {
            // The pattern is set to None so that no pattern check or property setter pulls the
            // player away mid-move. The callback is cleared first, so only this call's action runs
            // on arrival.
            behavPattern = global::BehavPattern.None;
            toTargetPosState.finishedAction = null;
            toTargetPosState.finishedAction += finishedAction;
            toTargetPosState.targetPos = targetPos;
            GotoNextState(toTargetPosState);
        }
    }

    /// <summary>
    /// Plays the skill clip once at the nearest monster, then returns to fight idle at 95%.
    /// </summary>
    public class Skill1State : State.AiState
    {
        public Player01 player;

        public void onDoIt(State.Entity ent)
        {
            if (player.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f)
                player.GotoNextState(player.fightIdleState);
            if (player.attackTarget)
                player.FaceToTargetRotation(player.attackTarget.transform.position, 300f);
        }

        public void onEnter(State.Entity ent)
        {
            player.ResetAttackStates();
            player.attackTarget = MonsterManager.Instance.GetNearstMonster(player.transform.position).monster;
            // Like the combo, the clip is made current by a zero-time update, so the 95% check
            // reads the skill clip from the first frame.
            player.animator.Play("Skill1");
            player.animator.Update(0);
            player.agent.enabled = false;

            AudioManager.GetSingleton().Play(AudioType.Audio15, false);
        }

        public void onExit(State.Entity ent)
        {

        }
    }

    /// <summary>
    /// Runs the agent to the level's pause position and reports arrival once per entry, then waits
    /// here until the pattern becomes Idle.
    /// </summary>
    public class ToPausePosState : State.AiState
    {
        public Player01 player;
        bool isArrived = false;
        public void onDoIt(State.Entity ent)
        {
            // isArrived lets the arrival call run only once. Later frames fall through to the
            // pattern check, and so does the arrival frame itself only on the following frame,
            // because of the return.
            if (Vector3.Distance(LevelManager.Instance.GetCurrentPausePos(), player.transform.position) <= 0.5f && !isArrived)
            {
                isArrived = true;
                Game.Instance.OnPlayerArrivedPausePos();
                return;
            }
            else
            {
                //行为模式修改为空闲时，转到空闲状态
                if (player.behavPattern == BehavPattern.Idle)
                {
                    player.GotoNextState(player.idleState);
                }
            }
        }

        public void onEnter(State.Entity ent)
        {
            // The run clip is only restarted if it is not already playing, so going from one
            // running state to another does not reset it.
            if(!player.animator.GetCurrentAnimatorStateInfo(0).IsName("Run"))
                player.animator.Play("Run");
            player.agent.enabled = true;
            player.agent.isStopped = false;
            player.FaceToTarget(LevelManager.Instance.GetCurrentPausePos());
            // The destination is read once on entry. Unlike the pause-position state in other
            // players, this one does not follow later changes.
            player.agent.SetDestination(LevelManager.Instance.GetCurrentPausePos());
            player.agent.speed = 10f;

            // Cleared on every entry, so each run to a pause point reports its own arrival.
            isArrived = false;
            player.effects[2].SetActive(true);
            player.effects[2].GetComponent<ParticleSystem>().Play();

            AudioManager.GetSingleton().Play(AudioType.Audio08, true);
        }

        public void onExit(State.Entity ent)
        {
            player.effects[2].GetComponent<ParticleSystem>().Stop();
            player.effects[2].SetActive(false);

            AudioManager.GetSingleton().Stop(AudioType.Audio08);
        }
    }

    /// <summary>
    /// Runs the agent to a given point, then goes idle and invokes the one-shot callback that
    /// GotoTargetPos installed.
    /// </summary>
    public class ToTargetPosState : State.AiState
    {
        public Player01 player;

        public Vector3 targetPos;

        bool isArrived = false;

        public UnityAction finishedAction;



        public void onDoIt(State.Entity ent)
        {
            // Example: 0.4 units from targetPos counts as arrived, and isArrived keeps it from
            // triggering twice.
            if (Vector3.Distance(targetPos, player.transform.position) <= 0.5f && !isArrived)
            {
                isArrived = true;
                // The state changes to idle before the callback runs, so the callback may send the
                // player somewhere else without being overridden.
                player.GotoNextState(player.idleState);
                // The callback is copied and cleared before it is invoked. If it calls
                // GotoTargetPos again, the new callback it installs survives.
                UnityAction action = finishedAction;
                finishedAction = null;
                if (action != null)
                    action.Invoke();
                return;
            }
        }

        public void onEnter(State.Entity ent)
        {
            if(!player.animator.GetCurrentAnimatorStateInfo(0).IsName("Run"))
            {
                player.animator.Play("Run");
                player.animator.Update(0f);
            }
            player.agent.enabled = true;
            player.agent.isStopped = false;
            player.FaceToTarget(targetPos);
            // The agent does the actual moving at speed 10. onDoIt only watches the distance.
            player.agent.SetDestination(targetPos);
            player.agent.speed = 10f;

            isArrived = false;
            player.effects[2].SetActive(true);
            player.effects[2].GetComponent<ParticleSystem>().Play();

            AudioManager.GetSingleton().Play(AudioType.Audio08, true);
        }

        public void onExit(State.Entity ent)
        {
            player.effects[2].GetComponent<ParticleSystem>().Stop();
            player.effects[2].SetActive(false);

            AudioManager.GetSingleton().Stop(AudioType.Audio08);
        }
    }
}
