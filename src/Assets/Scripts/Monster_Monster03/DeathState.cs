/*
 * Terminal state for Monster03: entering clears the agent's stop flag, disables the agent and
 * plays Death; its tick and exit do nothing.
 */
using UnityEngine;

namespace Monster_Monster03
{
    public class DeathState : State.AiState
    {
        public Monster03 monster;
        public void onDoIt(State.Entity ent)
        {
        }

        public void onEnter(State.Entity ent)
        {
            monster.agent.isStopped = false;
            monster.agent.enabled = false;
            monster.animator.Play("Death");
        }

        public void onExit(State.Entity ent)
        {
        }
    }
}
