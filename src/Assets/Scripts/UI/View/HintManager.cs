/*
 * Spawns short-lived UI hints: coins that fly to the coin counter, dropped and grid-placed red
 * packets, level-up and skill-name pop-ups over the player, and hit numbers passed to
 * BeHitNumManager. World positions reach UI space through WorldToUIPos. Flying coins stay in
 * m_FlyRedList until their coroutine destroys them, pop-ups destroy themselves on a timer, and
 * dropped packets are left to the caller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 各种提示的显示
/// </summary>
public class HintManager : MonoSingleton<HintManager>
{
    [Header("飞出红包提示预制")]
    public GameObject m_FlyRedPre;
    [Header("升级提示预制")]
    public GameObject m_LevelUpPre;
    [Header("技能名称提示预制(带Text)")]
    public GameObject m_SkillNamePre;

    //正在飞的红包提示
    public List<GameObject> m_FlyRedList = new List<GameObject>();

    /// <summary>
    /// 飞出红包 +N 飞向红包币
    /// </summary>
    public void ShowFlyRedHint(int coinNum, Vector3 worldPos)
    {
        GameObject go = Instantiate(m_FlyRedPre, MonoSingleton<UIManager>.GetSingleton().RedGroup);
        go.GetComponent<FlyRedItem>().SetCoin(coinNum);
        go.transform.position = WorldToUIPos(worldPos);
        // IEFlyRed removes it again, so the list holds only hints still in flight.
        m_FlyRedList.Add(go);
        StartCoroutine(IEFlyRed(go));
    }

    private IEnumerator IEFlyRed(GameObject go)
    {
        // Timeline: 0.5 s still at the spawn point, then a 1 s tween to the coin icon's position
        // as read at that moment, then removal, destruction and a coin refresh at 1.5 s.
        yield return new WaitForSeconds(0.5f);
        go.transform.DOMove(MonoSingleton<UIManager>.GetSingleton().FundsItem.Red.transform.position, 1f);
        yield return new WaitForSeconds(1f);
        m_FlyRedList.Remove(go);
        Destroy(go);
        MonoSingleton<UIManager>.GetSingleton().FundsItem.UpdateCoin();
    }

    /// <summary>
    /// 掉落红包
    /// </summary>
    public GameObject ShowDropRedHint(int coinNum)
    {
        // Nothing here positions or destroys the result; the caller owns it.
        GameObject go = Instantiate(MonoSingleton<UIManager>.GetSingleton().m_DropRedPre, MonoSingleton<UIManager>.GetSingleton().RedGroup);
        go.GetComponent<DropRedItem>().CoinNum = coinNum;
        return go;
    }

    /// <summary>
    /// 占位红包 显示在格子上，领取后消耗并移除
    /// </summary>
    public void ShowOccupancyRedHint(int posIndex, int coinNum)
    {
        LatticeItem lattice = MonoSingleton<UIManager>.GetSingleton().m_LatticeItem;
        GameObject go = Instantiate(lattice.m_OccupancyRedPre, lattice.RedIcons);
        // posIndex must index the lattice's m_GridList; the icon copies that cell's position once.
        go.transform.position = lattice.m_GridList[posIndex].transform.position;
        go.GetComponent<Button>().onClick.AddListener(() =>
        {
            // Each click overwrites the shared OccupancyClickAction, and the icon is destroyed
            // only when ConsumeOnePlacedRedEn reports success, so a failed claim leaves it on the
            // grid.
            MonoSingleton<UIManager>.GetSingleton().GetRedUI.OccupancyClickAction = () =>
            {
                if (MonoSingleton<RedEnvelopeManager>.GetSingleton().ConsumeOnePlacedRedEn(posIndex))
                {
                    Destroy(go);
                }
            };
            MonoSingleton<UIManager>.GetSingleton().ShowRedPacketGetActionBase(MonoSingleton<RedEnvelopeManager>.GetSingleton().GetPlacedRedEnveAction(posIndex));
        });
    }

    /// <summary>
    /// 升级提示
    /// </summary>
    public void ShowLevelUpHint(Player player)
    {
        ShowUpHint(Instantiate(m_LevelUpPre, transform), player);
    }

    /// <summary>
    /// 技能名称提示
    /// </summary>
    public void ShowSkillNameHint(string skillName, Player player)
    {
        GameObject go = Instantiate(m_SkillNamePre, transform);
        go.GetComponent<Text>().text = skillName;
        ShowUpHint(go, player);
    }

    /// <summary>
    /// 受击提示
    /// </summary>
    public void ShowBeHitHint(int num, Actor actor)
    {
        MonoSingleton<BeHitNumManager>.GetSingleton().ShowBeHitNum(num, false, actor);
    }

    //在角色头顶出现，向上飘后消失
    private void ShowUpHint(GameObject go, Player player)
    {
        // Starts 4 units above the player's pivot, rises 100 local units in 1 s, then stays still
        // for 0.5 s before it is destroyed.
        go.transform.position = WorldToUIPos(player.transform.position + Vector3.up * 4f);
        go.transform.DOLocalMoveY(go.transform.localPosition.y + 100f, 1f);
        Destroy(go, 1.5f);
    }

    //世界坐标转UI坐标
    private Vector3 WorldToUIPos(Vector3 worldPos)
    {
        // The screen point's z, its depth from the main camera, is reused as the depth in front of
        // the UI camera.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
        return MonoSingleton<UIManager>.GetSingleton().UICamera.ScreenToWorldPoint(screenPos);
    }
}
