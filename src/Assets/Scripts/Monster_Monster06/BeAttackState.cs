/*
 * Hit-reaction state. On entry it plays the BeAttack clip. On each tick it hands Monster06 back to
 * idle once normalized time reaches 0.99, which is 99% of one play.
 */
using UnityEngine;

namespace Monster_Monster06
{
    public class BeAttackState : State.AiState
    {
        public Monster06 monster;
        public void onDoIt(State.Entity ent)
        {
            if (monster.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
            {
                monster.GotoNextState(monster.idleState);
            }
        }

        public void onEnter(State.Entity ent)
        {
            monster.animator.Play("BeAttack");
            // The zero-time update applies Play at once, so the first onDoIt reads the BeAttack
            // clip's progress rather than the previous clip's.
            monster.animator.Update(0);
        }

        public void onExit(State.Entity ent)
        {
        }
    }
}
