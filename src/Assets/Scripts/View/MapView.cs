/*
 * Map screen: Back hides UIManager's MapUI and Battle shows its BattleUI. Start gathers a
 * MapBattleItem from each child of Battles and labels the chapter with LevelManager's current
 * level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapView : MonoBehaviour
{
    public Button BackBtn;
    public Button BattleBtn;

    public Text TitleText;
    public Text CharpterText;

    public List<MapBattleItem> MapBattleItems = new List<MapBattleItem>();
    public GameObject Battles;

    private void Start()
    {
        BackBtn.onClick.AddListener(() => { MonoSingleton<UIManager>.GetSingleton().MapUI.gameObject.SetActive(false); });
        BattleBtn.onClick.AddListener(() => { MonoSingleton<UIManager>.GetSingleton().BattleUI.gameObject.SetActive(true); });

        // Appends, so entries set in the Inspector stay ahead of the gathered ones; a child
        // without the component adds null.
        for (var i = 0; i < Battles.transform.childCount; i++)
            MapBattleItems.Add(Battles.transform.GetChild(i).GetComponent<MapBattleItem>());

        InitData();
    }

    private void InitData()
    {
        // For example, level 3 gives "第 3 关".
        CharpterText.text = "第 " + MonoSingleton<LevelManager>.GetSingleton().GetCurrentLevel().ToString() + " 关";
    }
}
