// Stand-in for DragonBones' Unity runtime (DragonBones is not available here): an armature component whose
// animation player only records what it was asked to play (nothing is animated or drawn).
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public class UnityArmatureComponent : MonoBehaviour
    {
        private Animation m_Animation;

        /// <summary>The armature's animation player.</summary>
        public Animation animation { get { return m_Animation ?? (m_Animation = new Animation()); } }
    }

    /// <summary>DragonBones' animation player: Play records the name and play count.</summary>
    public class Animation
    {
        /// <summary>Every Play call, oldest first (a stand-in hook for tests).</summary>
        public readonly List<string> played = new List<string>();

        public string lastAnimationName { get; private set; }
        public int lastPlayTimes { get; private set; }
        public bool isPlaying { get { return lastAnimationName != null; } }

        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            if (animationName != null) lastAnimationName = animationName;
            lastPlayTimes = playTimes;
            played.Add(lastAnimationName);
            return new AnimationState(lastAnimationName, playTimes);
        }

        public void Stop(string animationName = null) { lastAnimationName = null; }
    }

    public class AnimationState
    {
        public readonly string name;
        public readonly int playTimes;
        public AnimationState(string name, int playTimes) { this.name = name; this.playTimes = playTimes; }
    }
}
