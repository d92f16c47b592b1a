/*
 * Plays the attack clip while turning toward the current player, and goes back to idle once 95% of
 * the clip has played. On entry it resets the attack flags and makes the current player the attack
 * target.
 */
using Cinemachine;
using UnityEngine;
using Monster_Monster08;
using UnityEngine.UI;
using State;

namespace Monster_Monster08 {
    /// <summary>
    /// ′˙√Ê◊¥Ã¨
    /// </summary>
    public class FightState : AiState {
        public Monster08 monster;

        public void onDoIt(Entity ent) {
            // The early return means the monster does not turn toward the player on the frame it
            // hands control back to idle.
            if (monster.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f) {
                monster.GotoNextState(monster.idleState);
                return;
            }
            monster.FaceToTargetRotation(PlayerManager.Instance.currentPlayer.transform.position, 300);
            
        }

        public void onEnter(Entity ent) {
            monster.ResetAttackStates();
            monster.attackTarget = PlayerManager.Instance.currentPlayer.gameObject;
            monster.animator.Play("Attack");
            monster.animator.Update(0);
        }

        public void onExit(Entity ent) {
          
        }
    }
}
