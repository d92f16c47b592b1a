/*
 * Chase state. Entry resumes the agent and plays Move. Each tick re-targets the player, or drops
 * back to idle when the player is gone or within attackDistance.
 */
using UnityEngine;

namespace Monster_Monster04
{
    public class MoveState : State.AiState
    {
        public Monster04 monster;
        public void onDoIt(State.Entity ent)
        {
            if (!MonoSingleton<PlayerManager>.Instance.currentPlayer || Vector3.Distance(monster.transform.position, MonoSingleton<PlayerManager>.Instance.currentPlayer.transform.position) <= monster.attackDistance)
            {
                monster.GotoNextState(monster.idleState);
            }
            else
            {
                // The destination is refreshed every tick so the path follows a moving player.
                monster.agent.SetDestination(MonoSingleton<PlayerManager>.Instance.currentPlayer.transform.position);
            }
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
}
