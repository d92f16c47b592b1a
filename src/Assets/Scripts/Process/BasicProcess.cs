/*
 * The default per-level flow that Game forwards player events to. Creation sends the player to the
 * pause point, and arrival spawns the current block's monsters and starts the fight. Victory shows
 * the result and moves to the next level; death shows the result and then respawns the player on
 * the same level. The methods are virtual so BossLevelProcess can wrap them in cinematics.
 */
using UnityEngine;
using UnityEngine.Events;

public class BasicProcess
{
    public virtual void OnPlayerCreated()
    {
        MonoSingleton<PlayerManager>.Instance.currentPlayer.BehavPattern = BehavPattern.ToPausePos;
    }

    public virtual void OnPlayerSucced()
    {
        // Regeneration starts on victory and is stopped by OnPlayerArrivedPausePos when the next
        // fight begins.
        MonoSingleton<Game>.Instance.rebackBloodCoroutine = MonoSingleton<Game>.Instance.StartCoroutine(MonoSingleton<Game>.Instance.RebackBlood());

        MonoSingleton<UIManager>.GetSingleton().ShowResultView(true, 3f, () =>
         {
             MonoSingleton<RedEnvelopeManager>.Instance.CheckPassLevel(MonoSingleton<LevelManager>.Instance.GetCurrentLevel() - 1);
             MonoSingleton<Game>.Instance.dialogueTempData.ShowSuccessDialogue();
         });
        MonoSingleton<Game>.Instance.StopCoroutine(MonoSingleton<Game>.Instance.fightDialogueCoroutine);

        MonoSingleton<Game>.Instance.ToNextLevel();
    }

    public virtual void OnPlayerDeath()
    {
        MonoSingleton<UIManager>.GetSingleton().ShowResultView(false, 5f, () =>
        {
            MonoSingleton<UIManager>.Instance.ShowBlackScreen(0.5f, () =>
            {
                OnPlayerFail();

            },
            () => { }, 0.5f);

        });
        MonoSingleton<Game>.Instance.StopCoroutine(MonoSingleton<Game>.Instance.fightDialogueCoroutine);

    }

    /// <summary>
    /// Clears the monsters and the player, respawns the player and realigns the camera; the level
    /// index is not advanced.
    /// </summary>
    public virtual void OnPlayerFail()
    {
        MonoSingleton<MonsterManager>.Instance.Clear();
        MonoSingleton<PlayerManager>.Instance.Clear();
        MonoSingleton<PlayerManager>.Instance.SpawnPlayer();
        Camera.main.GetComponent<CameraController>().AlignWithPlayer();
    }

    public virtual void OnPlayerArrivedPausePos()
    {
        MonoSingleton<MonsterManager>.Instance.Clear();

        MonoSingleton<MonsterManager>.Instance.SpawnMonsters(MonoSingleton<LevelManager>.Instance.GetCurrenBlock());

        MonoSingleton<PlayerManager>.Instance.currentPlayer.BehavPattern = BehavPattern.Fight;
        //停止血条恢复        
        if (MonoSingleton<Game>.Instance.rebackBloodCoroutine != null)
            MonoSingleton<Game>.Instance.StopCoroutine(MonoSingleton<Game>.Instance.rebackBloodCoroutine);

        // Stored so that victory or death can stop the pending fight dialogue.
        MonoSingleton<Game>.Instance.fightDialogueCoroutine = MonoSingleton<Game>.Instance.StartCoroutine(MonoSingleton<Game>.Instance.FightDialogue());
    }
}
