/*
 * The boss-level variant of the process. The first arrival at the pause point plays an intro from
 * the Cinematics/BossAnim prefab before spawning monsters, and victory plays the end animation
 * before the usual success steps. One instance serves one level, because Game creates a new
 * process on every level change.
 */
using UnityEngine;
using UnityEngine.Events;

public class BossLevelProcess : BasicProcess
{
    private BossLevelCineatics levelCineatics;

    /// <summary>
    /// Set once the intro starts, so any later arrival, such as after a death and respawn, goes
    /// straight to StartBossFight.
    /// </summary>
    private bool animated;

    public override void OnPlayerSucced()
    {
        // The cinematic object is destroyed only after the end animation completes; the same steps
        // as BasicProcess.OnPlayerSucced then follow.
        levelCineatics.PlayEndAnim(() =>
        {
            GameObject.Destroy(levelCineatics.gameObject);
            MonoSingleton<Game>.Instance.rebackBloodCoroutine = MonoSingleton<Game>.Instance.StartCoroutine(MonoSingleton<Game>.Instance.RebackBlood());

            MonoSingleton<UIManager>.GetSingleton().ShowResultView(true, 3f, () =>
            {
                MonoSingleton<RedEnvelopeManager>.Instance.CheckPassLevel(MonoSingleton<LevelManager>.Instance.GetCurrentLevel() - 1);
                MonoSingleton<Game>.Instance.dialogueTempData.ShowSuccessDialogue();
            });
            MonoSingleton<Game>.Instance.StopCoroutine(MonoSingleton<Game>.Instance.fightDialogueCoroutine);

            MonoSingleton<Game>.Instance.ToNextLevel();
        });
    }

    public override void OnPlayerArrivedPausePos()
    {
        //播放动画
        if (!levelCineatics)
        {
            // Created once per process and placed at the current block's position.
            GameObject levelCinematicsObj = GameObject.Instantiate(Resources.Load<GameObject>("Cinematics/BossAnim"));
            levelCinematicsObj.transform.position = MonoSingleton<LevelManager>.Instance.GetCurrenBlock().transform.position;
            levelCineatics = levelCinematicsObj.GetComponent<BossLevelCineatics>();
        }

        if (!animated)
        {
            levelCineatics.StartAnim00(StartBossFight);

            animated = true;
        }
        else
        {
            StartBossFight();
        }
    }

    private void StartBossFight()
    {
        MonoSingleton<MonsterManager>.Instance.SpawnMonsters(MonoSingleton<LevelManager>.Instance.GetCurrenBlock());

        MonoSingleton<PlayerManager>.Instance.currentPlayer.BehavPattern = BehavPattern.Fight;
        //停止血条恢复        
        if (MonoSingleton<Game>.Instance.rebackBloodCoroutine != null)
            MonoSingleton<Game>.Instance.StopCoroutine(MonoSingleton<Game>.Instance.rebackBloodCoroutine);

        MonoSingleton<Game>.Instance.fightDialogueCoroutine = MonoSingleton<Game>.Instance.StartCoroutine(MonoSingleton<Game>.Instance.FightDialogue());
    }
}
