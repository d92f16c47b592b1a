/*
 * Runs an auto-battling player whose behaviour pattern (Idle, ToPausePos or Fight) picks the group
 * of states it uses. IdleState and FightIdleState read the pattern each frame and switch to the
 * matching state. In Fight, FightIdleState moves toward the nearest monster beyond attackDistance,
 * or attacks when in range and allowed. Movement here sets the transform directly at 5 units per
 * second instead of using navigation. The player starts heading to the level's current pause
 * position, and on arrival sets the pattern to Idle and tells the game.
 */
using UnityEngine;
using State;

namespace Player_Player00
{
    public class FightIdleState : State.AiState
    {
        public Player00 player;

        public void onDoIt(State.Entity ent)
        {
            // The pattern is checked before combat, so a change of pattern takes effect even in
            // the middle of a fight.
            if (player.behavPattern == BehavPattern.ToPausePos)
            {
                player.GotoNextState(player.toPausePosState);
                return;
            }
            else if(player.behavPattern == BehavPattern.Idle)
            {
                player.GotoNextState(player.idleState);
                return;
            }
            // With no living monsters the player stays here until the pattern changes.
            if (MonsterManager.Instance.AliveEnemyCount == 0)
                return;
            //如果敌人超过指定距离，就移动到离敌人x米的位置
            if (MonsterManager.Instance.GetNearstMonster(player.transform.position).distance > player.attackDistance)
            {
                // Example: the nearest monster 6 away with attackDistance 4 sends the player
                // closing in instead of attacking.
                player.GotoNextState(player.fightMoveState);
                return;
            }
            else
            {
                //进入攻击状态
                if (player.CanAttack)
                    player.GotoNextState(player.fightState);
            }
        }

        public void onEnter(State.Entity ent)
        {
        }

        public void onExit(State.Entity ent)
        {
        }
    }

    public class FightMoveState : State.AiState
    {
        public Player00 player;
        public void onDoIt(State.Entity ent)
        {
            if (MonsterManager.Instance.AliveEnemyCount == 0)
            {
                // When every monster is dead, fight idle takes over and waits for a pattern
                // change.
                player.GotoNextState(player.fightIdleState);
                return;
            }
            if (MonsterManager.Instance.GetNearstMonster(player.transform.position).distance > player.attackDistance)
            {
                // MoveTowards moves at most 5 × deltaTime and never overshoots. At 60 fps that is
                // about 0.083 units a frame, always toward whichever monster is currently nearest.
                player.transform.position = Vector3.MoveTowards(player.transform.position, MonsterManager.Instance.GetNearstMonster(player.transform.position).monster.transform.position, Time.deltaTime * 5f);
            }
            else
            {
                // In range but without CanAttack, the player stands in this state until attacking
                // is allowed.
                if (player.CanAttack)
                {
                    player.GotoNextState(player.fightState);
                }
            }
        }

        public void onEnter(State.Entity ent)
        {
        }

        public void onExit(State.Entity ent)
        {
        }
    }

    public class FightSkillState : State.AiState
    {
        public Player player;

        public void onDoIt(State.Entity ent)
        {
        }

        public void onEnter(State.Entity ent)
        {
        }

        public void onExit(State.Entity ent)
        {
        }
    }

    public class FightState : State.AiState
    {
        public Player00 player;

        public void onDoIt(State.Entity ent)
        {
        }

        /// <summary>
        /// The whole attack happens here: one hit on the nearest monster, then an immediate switch
        /// back to fight idle, which is why onDoIt is empty.
        /// </summary>
        public void onEnter(State.Entity ent)
        {
            player.Attack(MonsterManager.Instance.GetNearstMonster(player.transform.position).monster.GetComponent<Actor>());
            player.GotoNextState(player.fightIdleState);
        }

        public void onExit(State.Entity ent)
        {
        }
    }


    public class IdleState : State.AiState
    {
        public Player00 player;

        public void onDoIt(State.Entity ent)
        {
            // Idle only waits for the pattern to change. Fight goes through fight idle, so combat
            // starts with its range check.
            if (player.behavPattern == BehavPattern.Fight)
            {
                player.GotoNextState(player.fightIdleState);
                return;
            }
            else if (player.behavPattern == BehavPattern.ToPausePos)
            {
                player.GotoNextState(player.toPausePosState);
                return;
            }
        }

        public void onEnter(State.Entity ent)
        {
        }

        public void onExit(State.Entity ent)
        {

        }
    }

    public class ToPausePosState : State.AiState
    {
        public Player00 player;

        public void onDoIt(State.Entity ent)
        {
            // The pause position is read again every frame, so if it changes the player walks to
            // the new point.
            Vector3 pausePos = LevelManager.Instance.GetCurrentPausePos();
            // At 5 units a second, a pause point 12 units away takes about 2.4 seconds to reach.
            player.transform.position = Vector3.MoveTowards(player.transform.position, pausePos, Time.deltaTime * 5f);
            //到达暂停位置后转为空闲
            if (Vector3.Distance(pausePos, player.transform.position) <= 0.1f)
            {
                // The pattern is set to Idle before the state change, so IdleState does not send
                // the player straight back here. The game is told last, once the player is already
                // idle.
                player.behavPattern = BehavPattern.Idle;
                player.GotoNextState(player.idleState);
                Game.Instance.OnPlayerArrivedPausePos();
            }
        }

        public void onEnter(State.Entity ent)
        {
        }

        public void onExit(State.Entity ent)
        {
        }
    }

    /// <summary>
    /// 角色0
    /// </summary>
    public class Player00 : Player
    {
        public IdleState idleState;
        /// <summary>
        /// Each state object holds this player as its owner and is created once in OnInit.
        /// </summary>
        public FightIdleState fightIdleState;    //战斗空闲状态
        public FightMoveState fightMoveState;    //mov状态
        public FightState fightState;            //攻击状态
        public FightSkillState fightSkillState;  //攻击技能状态
        public ToPausePosState toPausePosState;  //前往暂停位置

        protected override void OnInit()
        {
            base.OnInit();
            //状态初始化
            idleState = new IdleState() { player = this };
            fightIdleState = new FightIdleState() { player = this };
            fightMoveState = new FightMoveState() { player = this };
            fightState = new FightState() { player = this };
            fightSkillState = new FightSkillState() { player = this };
            toPausePosState = new ToPausePosState() { player = this };

            // The pattern and the first state are both set to the pause-position run, so the first
            // frame already moves the player.
            behavPattern = BehavPattern.ToPausePos;

            GotoNextState(toPausePosState);
        }

    }
}
