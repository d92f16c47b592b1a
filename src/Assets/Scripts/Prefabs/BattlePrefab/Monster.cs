/*
 * Battle enemy that owns a floating blood bar, kept hidden until the first hit. On death it tells
 * the monster manager, then declares victory once no enemies remain while the player still has
 * blood. Freezing moves the AI into a freeze state, and thawing moves it into a follow-up state.
 */
using UnityEngine;

public class Monster : Actor
{
    [Header("怪物类型")]
    public MonsterType monsterType;

    protected GameObject hpUI;

    /// <summary>
    /// 冰冻状态
    /// </summary>
    protected State.AiState frezzState;
    /// <summary>
    /// 冰冻结束后状态
    /// </summary>
    protected State.AiState endFrezzState;

    protected override void OnInit()
    {
        base.OnInit();
        // Re-initialising destroys the previous bar, so each monster keeps a single one.
        if (hpUI)
        {
            Destroy(hpUI);
        }
        hpUI = MonoSingleton<UIManager>.Instance.AddBloodUI(this).gameObject;
        hpUI.GetComponent<HPItem>().Show(false);
        beAttackEvent += () =>
         {
             if (!hpUI)
             {
                 return;
             }
             hpUI.GetComponent<HPItem>().Show(true);
         };
        beAttackAfterEvent += BeAttackFlash;
    }

    /// <summary>
    /// 死亡
    /// </summary>
    protected override void OnDeath()
    {
        deathEvent?.Invoke();//死亡事件
        base.OnDeath();

        // Must run before the alive count is read below, so the death of the last monster brings
        // the count to 0.
        MonoSingleton<MonsterManager>.Instance.OnMonsterDeath(gameObject);//告知怪物管理器死亡的消息

        if (MonoSingleton<MonsterManager>.Instance.AliveEnemyCount == 0 && MonoSingleton<PlayerManager>.Instance.currentPlayer.blood > 0)
        {
            MonoSingleton<Game>.Instance.OnPlayerSucced();//游戏胜利
        }

        if (hpUI)
        {
            Destroy(hpUI);
        }

        if (shadowObj)
        {
            shadowObj.SetActive(false);
        }

        deathAfterEvent?.Invoke();
    }

    public override void Freeze()
    {
        // Stops a running hit flash before freezing.
        if (flashCoroutine != null)
        {
            StopCoroutine(flashCoroutine);
        }
        base.Freeze();
        GotoNextState(frezzState);
    }

    public override void EndFrezze()
    {
        base.EndFrezze();
        // Skips the state change for a dead monster, so thawing never sends it back into AI
        // states.
        if (!IsDeath)
        {
            GotoNextState(endFrezzState);
        }
    }
}
