/*
 * Shows the Monster12 hit reaction, then returns it to idle once the clip on animator layer 0 has
 * almost finished.
 */
using Cinemachine;
using UnityEngine;
using State;
using Monster_Monster12;
using UnityEngine.Playables;

namespace Monster_Monster12 {
    public class BeAttackState : AiState {
        public Monster12 monster;
        public void onDoIt(Entity ent) {
         
            if (monster.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f) {
                monster.GotoNextState(monster.idleState);
            }
        }

        public void onEnter(Entity ent) {
            monster.animator.Play("BeAttack");
            // The zero-time update applies Play at once, so the next onDoIt reads the new clip's
            // progress instead of the one it replaced.
            monster.animator.Update(0);
           
        }

        public void onExit(Entity ent) {
        }
    }

}
