/*
 * Terminal state for Monster07: entering disables the navigation agent, then plays Death; its tick
 * and exit do nothing.
 */
using UnityEngine;

namespace Monster_Monster07
{
    public class DeathState : State.AiState
    {
        public Monster07 monster;
        public void onDoIt(State.Entity ent)
        {
        }

        public void onEnter(State.Entity ent)
        {
            monster.agent.enabled = false;
            monster.animator.Play("Death");
        }

        public void onExit(State.Entity ent)
        {
        }
    }
}
