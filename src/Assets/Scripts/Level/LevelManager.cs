/*
 * Keeps a rolling strip of level blocks built from one prefab. levels holds the current block at
 * index 0 plus the blocks ahead; preLevels holds up to two blocks already passed, oldest first.
 * Blocks are chained by aligning anchors: forward through GetBlockPos and backward through
 * GetPreBlocksPos. PreLoad must run first to build the initial blocks. Each ToNextLevel then
 * advances the saved level index, adds a block ahead, and shifts the passed block into preLevels.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
/// <summary>
/// 关卡管理器
/// </summary>
public class LevelManager : MonoSingleton<LevelManager>
{
    public LevelMonsterDatas levelMonsterDatas;

    public GameObject levelPrefab;

    public Transform navmeshPlane;

    public List<GameObject> levels = new List<GameObject>();

    public List<GameObject> preLevels = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Looks up bubble dialogue for the current level (levelIndex + 1). Returns an empty string and
    /// false when that level has none.
    /// </summary>
    public (string, bool) GetLevelDialog()
    {
        string dialogue = "";
        bool useShow = false;
        var levelEgg = levelMonsterDatas.levelBublleEggs.Find(x =>
        {
            return x.level == MonoSingleton<DataManager>.Instance.userData.levelIndex + 1;
        });
        if (levelEgg != null)
        {
            dialogue = levelEgg.dialogue;
            useShow = true;
        }
        return (dialogue, useShow);
    }

    public void PreLoad()
    {
        //创建3个关卡
        while (levels.Count < 3)
        {
            LoadLevel();
        }
        //加载前置关卡,每次加载2个
        int index = MonoSingleton<DataManager>.Instance.userData.levelIndex - 1;
        GameObject currentLevel = levels[0];
        // Runs twice and builds two blocks behind levels[0]. The first attaches to levels[0]; the
        // second attaches to preLevels[0], the block just built. Reverse then puts the farthest
        // block first, matching the oldest-first order that LoadNextLevel trims.
        for (; index >= MonoSingleton<DataManager>.Instance.userData.levelIndex - 2; index--)
        {
            if (index >= 0)
            {
                LoadPreLevel(currentLevel.GetComponent<Block>());
            }
            else
            {
                LoadPreLevel(currentLevel.GetComponent<Block>());
            }
            currentLevel = preLevels[0];
        }
        preLevels.Reverse();
        //显示关卡数据
        MonoSingleton<UIManager>.Instance.ShowLevelData(GetCurrentLevel());
    }

    #region 前往下一关
    public void ToNextLevel()
    {
        MonoSingleton<DataManager>.Instance.userData.levelIndex++;

        LoadNextLevel();

        //保存黑匣子数据（保存游戏主要进度，暂用）
        MonoSingleton<DataManager>.Instance.Save();
        //刷新UI关卡数据
        MonoSingleton<UIManager>.Instance.ShowLevelData(GetCurrentLevel());

        //寻路面片处理
        navmeshPlane.transform.position = levels[0].transform.position;
    }
    #endregion

    #region 取得pausePos
    public Vector3 GetCurrentPausePos()
    {
        return levels[0].GetComponent<Block>().pauseAnchor.position;
    }
    #endregion

    #region 取得当前关
    public int GetCurrentLevel()
    {
        return MonoSingleton<DataManager>.Instance.userData.levelIndex + 1;
    }
    #endregion

    public Block GetCurrenBlock()
    {
        return levels[0].GetComponent<Block>();
    }

    #region 加载下一关

    private void LoadNextLevel()
    {
        LoadLevel();
        // Nothing shifts until more than three blocks exist. After that, the old current block
        // moves to preLevels, and once more than two blocks have been passed, the oldest is
        // destroyed.
        if (levels.Count <= 3)
        {
            return;
        }
        preLevels.Add(levels[0]);
        levels.RemoveAt(0);
        if (preLevels.Count > 2)
        {
            //销毁关卡
            GameObject releaseLevel = preLevels[0];
            preLevels.RemoveAt(0);
            Destroy(releaseLevel);
        }

    }
    #endregion

    #region 加载关卡
    private void LoadLevel()
    {
        GameObject go = Instantiate(levelPrefab, transform);
        if (levels.Count == 0)
        {
            go.transform.position = Vector3.zero;
        }
        else
        {
            go.transform.position = GetBlockPos(levels[levels.Count - 1].GetComponent<Block>(), go.GetComponent<Block>());
        }
        levels.Add(go);
    }
    #endregion

    private void LoadPreLevel(Block preBlock)
    {
        GameObject go = Instantiate(levelPrefab, transform);
        if (levels.Count == 0)
        {
            go.transform.position = Vector3.zero;
        }
        else
        {
            go.transform.position = GetPreBlocksPos(preBlock, go.GetComponent<Block>());
        }
        preLevels.Add(go);
    }

    public bool IsBossLevel
    {
        get
        {
            // Every 20th level is a boss level; for example, levelIndex 19 gives level 20.
            return GetCurrentLevel() % 20 == 0;
        }
    }


    /// <summary>
    /// Places b01 so its anchor00 lands on b00's anchor01. With b00.anchor01 at (0,0,10) and b01's
    /// anchor00 5 units behind its pivot, the result is (0,0,15). GetPreBlocksPos mirrors this by
    /// putting b01's anchor01 on b00's anchor00.
    /// </summary>
    public Vector3 GetBlockPos(Block b00, Block b01)
    {
        Vector3 pos = b00.anchor01.position;

        Vector3 offset = b01.transform.position - b01.anchor00.position;

        return pos + offset;
    }

    public Vector3 GetPreBlocksPos(Block b00, Block b01)
    {
        Vector3 pos = b00.anchor00.position;

        Vector3 offset = b01.transform.position - b01.anchor01.position;

        return pos + offset;
    }
}
