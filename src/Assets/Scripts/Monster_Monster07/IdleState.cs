/*
 * Decision state for Monster07. It halts the agent, plays Idle, and on each tick picks chase or
 * fight from the player's distance.
 */
using UnityEngine;

namespace Monster_Monster07
{
    public class IdleState : State.AiState
    {
        public Monster07 monster;
        public void onDoIt(State.Entity ent)
        {
            // Stays idle while there is no player or the player's blood is zero or below.
            if (!MonoSingleton<PlayerManager>.Instance.currentPlayer || MonoSingleton<PlayerManager>.Instance.currentPlayer.blood <= 0)
            {
                return;
            }
            // Beyond attackDistance the monster chases. Within it, it fights only when CanAttack
            // is true; otherwise it waits for a later tick.
            if (Vector3.Distance(monster.transform.position, MonoSingleton<PlayerManager>.Instance.currentPlayer.transform.position) > monster.attackDistance)
            {
                monster.GotoNextState(monster.moveState);
            }
            else
            {
                if (monster.CanAttack)
                {
                    monster.GotoNextState(monster.fightState);
                }
            }
        }

        public void onEnter(State.Entity ent)
        {
            monster.agent.isStopped = true;
            monster.animator.Play("Idle");
        }

        public void onExit(State.Entity ent)
        {

        }
    }
}
