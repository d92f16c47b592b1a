/*
 * Drives a level-select panel: Start loads a grey material, makes both arrow buttons rebuild the
 * item list, and makes the close button hide the BattleUI panel held by UIManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleView : MonoBehaviour
{
    public List<BattleItem> BattleItems = new List<BattleItem>();
    public Text TitleText;

    public Button LeftBtn;
    public Button RightBtn;


    public GameObject Battles;
    public Button CloseBtn;

    Material GreyMaterial;

    // Start is called before the first frame update
    void Start()
    {
        GreyMaterial = Resources.Load<Material>("Materials/GreyImage");
        LeftBtn.onClick.AddListener(() => {
            InitData();
        });

        RightBtn.onClick.AddListener(() => {
            InitData();
        });

        CloseBtn.onClick.AddListener(() => {
            MonoSingleton<UIManager>.GetSingleton().BattleUI.gameObject.SetActive(false);
        });

        InitData();
    }

    //初始化战斗选关数据
    private void InitData()
    {
        // Re-enables every child first, so the activeInHierarchy filter below keeps all children
        // whenever Battles itself is active in the hierarchy.
        for (int i = 0; i < Battles.transform.childCount; i++)
        {
            Battles.transform.GetChild(i).gameObject.SetActive(true);
        }
        TitleText.text = "";

        BattleItems.Clear();
        for (int i = 0; i < Battles.transform.childCount; i++)
        {
            if (Battles.transform.GetChild(i).gameObject.activeInHierarchy)
            {
                BattleItems.Add(Battles.transform.GetChild(i).GetComponent<BattleItem>());
            }
        }
        // Each item beyond four adds 180 units of height to the current sizeDelta, e.g. six items
        // add 360.
        if(BattleItems.Count > 4)
        {
            Battles.GetComponent<RectTransform>().sizeDelta += new Vector2(0, 180 * (BattleItems.Count - 4));
        }

    }
}
