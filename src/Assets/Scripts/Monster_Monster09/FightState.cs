/*
 * Plays the attack clip while turning toward the current player, and goes back to idle once 95% of
 * the clip has played. On entry it resets the attack flags and makes the current player the attack
 * target.
 */
using Cinemachine;
using UnityEngine;
using Monster_Monster09;
using UnityEngine.UI;
using State;

namespace Monster_Monster09 {
    /// <summary>
    /// ′˙√Ê◊¥Ã¨
    /// </summary>
    public class FightState : AiState {
        public Monster09 monster;

        public void onDoIt(Entity ent) {
            // There is no return after this switch, so the monster still turns toward the player
            // on the frame it goes back to idle.
            if (monster.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f) {
                monster.GotoNextState(monster.idleState);
            }
            // A missing player skips only the facing step; the idle check above has already run.
            if (!PlayerManager.Instance.currentPlayer) {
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
