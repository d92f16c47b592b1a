/*
 * Animation event receivers for Player01: one plays a particle effect by index from
 * player01.effects, the other plays the attack sound.
 */
using UnityEngine;

public class Player01AnimEvents : MonoBehaviour
{
    public Player_Player01.Player01 player01;
    public void PlayEffect(int index)
    {
        player01.effects[index].GetComponent<ParticleSystem>().Play();
    }
    /// <summary>
    /// 播放攻击音效
    /// </summary>
    public void PlaySfxAttackForward()
    {
        MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio16, false);
    }
}
