/*
 * Keeps the agent stopped and, on each tick, picks the next state from the distance to a living
 * player. It switches to move when the player is beyond attackDistance. Within that range it
 * switches to fight, but only while CanAttack allows it.
 */
using Cinemachine;
using UnityEngine;
using Monster_Monster10;
using State;

namespace Monster_Monster10 {
    /// <summary>
    /// ¥˝ª˙◊¥Ã¨
    /// </summary>
    public class IdleState : AiState {
        public Monster10 monster;
        public void onDoIt(Entity ent) {
            // With no player, or a player whose blood is zero or less, the monster stays in idle
            // indefinitely.
            if (!PlayerManager.Instance.currentPlayer|| PlayerManager.Instance.currentPlayer.blood <= 0) { 
                return;
            }

            if (Vector3.Distance(monster.transform.position, PlayerManager.Instance.currentPlayer.transform.position) > monster.attackDistance) {
                monster.GotoNextState(monster.moveState);
            }
            else if(monster.CanAttack){
                // When the player is in range but CanAttack is false, nothing changes and the
                // check runs again on the next tick.
                monster.GotoNextState(monster.fightState);
            }
        }

        public void onEnter(Entity ent) {
            monster.agent.isStopped = true;
            monster.animator.Play("Idle");
        }

        public void onExit(Entity ent) {
          
        }
    }
}
