/*
 * Attack state. Entry resets the attack bookkeeping, targets the current player and plays Attack.
 * Each tick turns toward the player and returns to idle once the clip passes 95%, for example at
 * normalized time 0.96.
 */
using UnityEngine;

namespace Monster_Monster02
{
    public class FightState : State.AiState
    {
        public Monster02 monster;
        public void onDoIt(State.Entity ent)
        {
            if (monster.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f)
            {
                monster.GotoNextState(monster.idleState);
            }

            // This turn still runs on the tick that switches to idle, because there is no return
            // after GotoNextState.
            monster.FaceToTargetRotation(MonoSingleton<PlayerManager>.Instance.currentPlayer.transform.position, 300);
        }

        public void onEnter(State.Entity ent)
        {
            monster.ResetAttackStates();
            monster.attackTarget = MonoSingleton<PlayerManager>.Instance.currentPlayer.gameObject;
            monster.animator.Play("Attack");
            // The zero-time update makes the Attack clip current before the first tick reads its
            // progress.
            monster.animator.Update(0);
        }

        public void onExit(State.Entity ent)
        {
        }
    }
}
