/*
 * Detail popup for one equipment type (weapon, armor or horse) that rebuilds its content every
 * time it is enabled. Awake records the scroll content's starting size and each skill row's
 * starting position. InitData restores those, hides the attribute rows after the first, and fills
 * the title, level and the one stat row for the type from SyntheticManager data. InitSkillDetails
 * then writes the skill text and shifts rows down for long entries. Restoring the saved layout
 * first keeps those shifts from piling up across openings.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class EquipView : MonoBehaviour
{
    public EquipType EquipType;
    public Text TitleText;
    public Button CloseBtn;
    public GameObject Attributes;
    public List<Text> SkillDetails = new List<Text>();
    public Text LevelText;
    public Text AttackText;
    public Text HealthText;
    public Text CritText;
    public Text EvadeText;
    public ScrollRect ScrollRect;

    /// <summary>
    /// Anchored positions of each SkillDetails row's parent, captured once and indexed the same way
    /// as SkillDetails.
    /// </summary>
    List<Vector2> startStarPos = new List<Vector2>();
    Vector2 startSizeDelta;
    /// <summary>
    /// Awake runs before this object's first OnEnable, so the baselines exist before InitData first
    /// uses them.
    /// </summary>
    void Awake()
    {
        startSizeDelta = ScrollRect.content.GetComponent<RectTransform>().sizeDelta;
        for (int i = 0; i < SkillDetails.Count; i++)
        {
            startStarPos.Add(SkillDetails[i].transform.parent.GetComponent<RectTransform>().anchoredPosition);
        }
    }
    private void OnEnable()
    {
        
        // Content is filled before the scale-in starts, so the popup never grows in showing old
        // values.
        InitData();
        transform.GetChild(0).transform.localScale = Vector3.zero;
        transform.GetChild(0).DOScale(1, 0.5f);
    }
    void Start()   
    {
        CloseBtn.onClick.AddListener(delegate
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13, false);
            this.gameObject.SetActive(false);
        });
    }

    private void InitData()
    {
        ScrollRect.content.GetComponent<RectTransform>().sizeDelta = startSizeDelta;
        for (int i = 0; i < SkillDetails.Count; i++)
        {
            SkillDetails[i].transform.parent.GetComponent<RectTransform>().anchoredPosition = startStarPos[i];
        }
        // Starts at index 1, so child 0 is left untouched; the switch below re-enables only the
        // stat row that belongs to the type.
        for (int i = 1; i < Attributes.transform.childCount; i++)
        {
            Attributes.transform.GetChild(i).gameObject.SetActive(false);
        }
        // The level is written as text and parsed back below; level L reads entry L-1 of the level
        // table, so level 1 uses index 0.
        LevelText.text = MonoSingleton<SyntheticManager>.GetSingleton().GetEquipLevel(EquipType.ToString()).ToString();
        switch (EquipType)
        {
            case EquipType.Weapon:
                TitleText.text = MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.weapon.name;
                AttackText.text = MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.weaponLevels[int.Parse(LevelText.text) - 1].atk.ToString();
                AttackText.transform.parent.gameObject.SetActive(true);        
                break;
            case EquipType.Armor:
           
                TitleText.text = MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.armor.name;
                HealthText.text = MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.armorLevels[int.Parse(LevelText.text) - 1].hp.ToString();
                HealthText.transform.parent.gameObject.SetActive(true);
                break;
            case EquipType.Horse:
                TitleText.text = MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.horse.name;
                // Horse reuses HealthText, the same row as armor, filled from the horse table's
                // hp.
                HealthText.text = MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.horseLevels[int.Parse(LevelText.text) - 1].hp.ToString();
                HealthText.transform.parent.gameObject.SetActive(true);
                break;
        }
        InitSkillDetails();
    }

    /// <summary>
    /// Row i shows the skill name as bold, coloured rich text plus its description, read from index
    /// i of the type's skill table. The length test counts the markup characters too. Each long row
    /// moves every later row down 30 units; content height grows 30 for the second and each later
    /// long row. Example with 4 rows where rows 0 and 2 are long: rows 1-3 drop 30, then row 3
    /// drops another 30 and the content grows 30.
    /// </summary>
    private void InitSkillDetails()
    {
        switch (EquipType)
        {
            case EquipType.Weapon:
                int weCount = 0;
                for (int i = 0; i < SkillDetails.Count; i++)
                {
                    SkillDetails[i].text = "<color=#A34C00><b>" + MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.weaponSkillLevels[i].name + "</b></color>：" +
                       MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.weaponSkillLevels[i].describe;
                    // Weapon and horse use a threshold of 48 characters; armor uses 50.
                    if (SkillDetails[i].text.Length > 48)
                    {
                        weCount++;
                        if (weCount >= 2)
                        {
                            ScrollRect.content.GetComponent<RectTransform>().sizeDelta += new Vector2(0, 30);

                        }
                        // The last row has nothing below it, so no rows are shifted for it.
                        if (i != SkillDetails.Count - 1)
                        {
                            for (int j = i + 1; j < SkillDetails.Count; j++)
                            {
                                SkillDetails[j].transform.parent.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, 30);
                            }
                        }
                    }
                }
                break;
            case EquipType.Armor:
                int armCount = 0;
                for (int i = 0; i < SkillDetails.Count; i++)
                {
                    SkillDetails[i].text = "<color=#A34C00><b>" + MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.armorSkillLevels[i].name + "</b></color>：" +
                       MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.armorSkillLevels[i].describe;
                    if (SkillDetails[i].text.Length > 50)
                    {
                        armCount++;
                        if (armCount >= 2)
                        {
                            ScrollRect.content.GetComponent<RectTransform>().sizeDelta += new Vector2(0, 30);

                        }
                        if (i != SkillDetails.Count - 1)
                        {
                            for (int j = i + 1; j < SkillDetails.Count; j++)
                            {
                                SkillDetails[j].transform.parent.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, 30);
                            }
                        }
                    }
                }
                break;
            case EquipType.Horse:
                int horCount = 0;
                for (int i = 0; i < SkillDetails.Count; i++)
                {
                    SkillDetails[i].text = "<color=#A34C00><b>" + MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.horseSkillLevels[i].name + "</b></color>：" +
                       MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.horseSkillLevels[i].describe;
                    if (SkillDetails[i].text.Length > 48)
                    {
                        horCount++;
                        if (horCount >= 2)
                        {
                            ScrollRect.content.GetComponent<RectTransform>().sizeDelta += new Vector2(0, 30);

                        }
                        if (i != SkillDetails.Count - 1)
                        {
                            for (int j = i + 1; j < SkillDetails.Count; j++)
                            {
                                SkillDetails[j].transform.parent.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, 30);
                            }
                        }
                    }
                }
                break;
        }
    }
}
