/*
 * Creates the player at the current level's pause position and keeps hero level and experience,
 * stored in the saved user data, in step with the HUD. SpawnPlayer applies temp data, registers
 * the player with SyntheticManager, notifies Game, replaces any earlier health bar and refreshes
 * the level display. AddExp adds experience, applies as many level-ups as the level table allows,
 * and on a level-up reapplies player data and plays an effect. GetHeroInfo looks up the next
 * level's requirement, which UpdateHeroInfoUI turns into a progress fraction.
 */
using Data;
using UnityEngine;


//玩家管理器
public class PlayerManager:MonoSingleton<PlayerManager>
{
    public GameObject playerPrefab;
    //当前玩家
    public Player currentPlayer;
    private PlayerTempData playerTempData = new PlayerTempData();
    private GameObject hpUI;
    //在当前位置生成玩家
    public void SpawnPlayer()
    {
        var p = Instantiate(playerPrefab, MonoSingleton<LevelManager>.Instance.GetCurrentPausePos(),Quaternion.identity);
        currentPlayer = p.GetComponent<Player>();
        playerTempData.UpdateDo(currentPlayer);
        SyntheticManager.Instance.UpdateDealPlayer(currentPlayer);
        
        Game.Instance.OnPlayerCreated();
        // A health bar left from an earlier spawn is destroyed first, so only one bar is kept in
        // hpUI.
        if (hpUI)
        {
            Destroy(hpUI);
        }
        hpUI = UIManager.Instance.AddBloodUI(currentPlayer).gameObject;
        UpdateHeroInfoUI();
    }

    public void AddExp(int expAddtion)
    {
        if(expAddtion<=0)
        {
            return;
        }
        int addCount = 0;
        // Experience is stored as progress into the current level; each level-up subtracts the
        // next level's need. Example: level 3 with 50 exp gains 120 → 170; level 4 needs 100, so
        // it becomes level 4 with 70; level 5 needs 80, 70 < 80, so it stops.
        DataManager.Instance.userData.heroData.exp += expAddtion;
        var nextLevelData = SyntheticManager.Instance.staticDatas.playerLevelDatas.Find(x=>x.level == DataManager.Instance.userData.heroData.level + 1);
        // When the table has no entry for the next level the loop stops, so experience keeps
        // accumulating at the top level.
        while(nextLevelData!=null &&DataManager.Instance.userData.heroData.exp>= nextLevelData.needexp)
        {
            addCount++;
            DataManager.Instance.userData.heroData.level++;
            DataManager.Instance.userData.heroData.exp -= nextLevelData.needexp;
            nextLevelData = SyntheticManager.Instance.staticDatas.playerLevelDatas.Find(x => x.level == DataManager.Instance.userData.heroData.level + 1);
        }
        UpdateHeroInfoUI();

        if(addCount>0)
        {
            // Reapplied only when the level changed, so the player object is updated for the new
            // level.
            playerTempData.UpdateDo(currentPlayer);
            HintManager.GetSingleton().ShowLevelUpHint(currentPlayer);
            GameObject txPrefab = Resources.Load<GameObject>("Effects/Prefabs/shengji 1");
            if(!txPrefab)
            {
                return;
            }

            if(currentPlayer==null)
            {
                return;
            }
            
            var obj = GameObject.Instantiate(txPrefab, currentPlayer.transform.position, txPrefab.transform.rotation, currentPlayer.transform);
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio04);
            // The level-up effect is parented to the player and removed after one second.
            GameObject.Destroy(obj, 1);

        }
    }

    private void UpdateHeroInfoUI()
    {
        var (level, exp, needExp) = GetHeroInfo();
        UIManager.GetSingleton().HeadItem.ShowPlayerLevel(level);
        // With no next level needExp is 0, and the bar shows full instead of dividing by zero.
        UIManager.GetSingleton().HeadItem.UpdateExperice(needExp <= 0 ? 1 : (float)exp / (float)needExp);
    }


    public (int,int,int) GetHeroInfo() 
    {
        
        var nextLevelData = SyntheticManager.Instance.staticDatas.playerLevelDatas.Find(x => x.level == DataManager.Instance.userData.heroData.level + 1);
        // The third value is 0 when the table has no next level.
        return (DataManager.Instance.userData.heroData.level, DataManager.Instance.userData.heroData.exp, nextLevelData != null? nextLevelData.needexp : 0);
    }


    //清除玩家
    public void Clear()
    {
        if (currentPlayer)
        {
            Destroy(currentPlayer.gameObject);
        }
    }
}
