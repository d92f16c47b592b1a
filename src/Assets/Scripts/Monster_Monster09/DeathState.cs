/*
 * When entered, this state disables the NavMeshAgent and plays the death clip. It has no exit of
 * its own, because onDoIt never switches to another state.
 */
using Cinemachine;
using UnityEngine;
using State;
using Monster_Monster09;

namespace Monster_Monster09 {
    public class DeathState : AiState {
        public Monster09 monster;
        public void onDoIt(Entity ent) {
           
        }

        public void onEnter(Entity ent) {


            monster.agent.enabled = false;

            monster.animator.Play("Death");
           

        }

        public void onExit(Entity ent) {
           
        }
    }
}
