/*
 * Chases the current player with the NavMeshAgent, resetting the destination on every tick. It
 * falls back to idle when the player is gone or within attackDistance.
 */
using Cinemachine;
using UnityEngine;
using Monster_Monster11;
using Monster_Monster07;
using State;

namespace Monster_Monster11 {
    /// <summary>
    /// “∆∂Ø◊¥Ã¨
    /// </summary>
    public class MoveState : AiState {
        public Monster11 monster;

        public void onDoIt(Entity ent) {
            // Using <= here while idle uses > means that at exactly attackDistance the monster
            // settles in idle instead of switching back and forth.
            if (!PlayerManager.Instance.currentPlayer
                || Vector3.Distance(monster.transform.position, PlayerManager.Instance.currentPlayer.transform.position) <= monster.attackDistance) {
                monster.GotoNextState(monster.idleState);
                return;
            }


            monster.agent.SetDestination(PlayerManager.Instance.currentPlayer.transform.position);
        }

        public void onEnter(Entity ent) {
            monster.agent.isStopped = false;
            monster.animator.Play("Move");
        }

        public void onExit(Entity ent) {
        }
    }
}
