/*
 * Runs a step-by-step tutorial overlay. Each step's text is one line of a text asset, and each
 * step's completion flag is kept in PlayerPrefs, so the guide resumes at the first unfinished
 * step. OpenGuide loads the lines and returns if the all-finished flag is set; otherwise
 * SetGuideStepData finds the resume step and calls DoGuide after a one-second delay. DoGuide
 * checks step-specific game conditions, shows the mask, the typed dialog and the finger, and
 * points the GuideMask at that step's target. CheckGuide marks the current step done, then either
 * shows the next step through DoGuide or, after the last step, sets the all-finished flag and
 * calls finishAction.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuideView : MonoBehaviour
{
    /// <summary>
    /// Gate for the whole guide. Start opens the guide only when this is true, and DoGuide clears
    /// it when a step's conditions fail; after that, every DoGuide call returns early until
    /// something sets it again.
    /// </summary>
    public bool IsOpen = false;

    /// <summary>
    /// True while a step is on screen. CheckGuide acts only when it is set, so a shown step is
    /// completed at most once.
    /// </summary>
    public bool IsInGuide = false;
    /// <summary>
    /// Zero-based index of the step being shown, or -1 when none; step i is stored under the key
    /// "IsGuideStep" + (i + 1).
    /// </summary>
    public int CurIndex = -1;
    /// <summary>
    /// Set by GetTextFromFile to the number of lines in textfile, so each line is one step.
    /// </summary>
    public int StepNum = 0;

    private List<string> saveKeys = new List<string>();

    public TextAsset textfile;
    private List<string> textList = new List<string>();


    /// <summary>
    /// Mark which step the guide resumed at on load; DoGuide uses them to drop the highlight and,
    /// for step 5, to auto-advance.
    /// </summary>
    private bool IsCurIndex5 = false;
    private bool IsCurIndex6 = false;
    private bool IsCurIndex7 = false;
    private bool IsCurIndex8 = false;
    private bool IsCurIndex9 = false;

    public GameObject Mask;
    public GameObject GuideDialog;
    public Text GuideDialogText;

    public GameObject GuideFinger;

    /// <summary>
    /// Indexed by step; a zero entry hides the finger for that step.
    /// </summary>
    [Header("每一步的手指位置")] public List<Vector2> GuideFingerPos = new List<Vector2>();

    /// <summary>
    /// Needs an entry for every step index DoGuide reaches.
    /// </summary>
    [Header("每一步的对话框位置")] public List<Vector2> GuideDialogPos = new List<Vector2>();

    /// <summary>
    /// Key into UIManager's equip item dictionary for step 7; also picks the dialog x offset in
    /// SetDialogPos.
    /// </summary>
    public string EquipType;

    public UnityAction finishAction;

    /// <summary>
    /// Set once SetDialogPos has run, so steps 8 and 9 keep the equip-based dialog position.
    /// </summary>
    private bool isDialogPos = false;

    private void Start()
    {
        if (!IsOpen) return;
        OpenGuide();
    }


    public void OpenGuide()
    {
        //读取文件
         GetTextFromFile(textfile);

        // Defaults the all-finished flag to 0; once CheckGuide sets it to 1, the guide never
        // starts again.
        if (!PlayerPrefs.HasKey("IsGuideAllFinished"))
            PlayerPrefs.SetInt("IsGuideAllFinished", 0);
        if (PlayerPrefs.GetInt("IsGuideAllFinished") == 1) return;

        // Defaults the frame index to 0, which step 5 treats as not ready and closes the guide.
        if (!PlayerPrefs.HasKey("GuideFrameIndex"))
            PlayerPrefs.SetInt("GuideFrameIndex", 0);

        SetGuideStepData();
        // Only steps 3 and 6 to 10 complete by tapping the mask; other steps need CheckGuide to be
        // called another way, or the step-5 timer.
        Mask.GetComponent<Button>().onClick.AddListener(() =>
        {
            switch (CurIndex)
            {
                case 3:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                    CheckGuide();
                    break;
            }
        });
    }

    private void SetGuideStepData()
    {
        // Creates any missing step key with 0 and builds the key list in step order.
        saveKeys.Clear();
        for (var i = 0; i < StepNum; i++)
        {
            if (!PlayerPrefs.HasKey("IsGuideStep" + (i + 1).ToString()))
                PlayerPrefs.SetInt("IsGuideStep" + (i + 1).ToString(), 0);
            saveKeys.Add("IsGuideStep" + (i + 1).ToString());
        }

        // Picks the first step still at 0. For example, with keys 1 and 2 at 1 and key 3 at 0,
        // CurIndex becomes 2. If every key is 1, CurIndex keeps its value and no step starts while
        // it stays -1.
        for (var j = 0; j < saveKeys.Count; j++)
            if (PlayerPrefs.GetInt(saveKeys[j]) == 0)
            {
                CurIndex = j;
                break;
            }

        if (CurIndex != -1)
        {
            // Records a resume at steps 5 to 9 so DoGuide can treat a resumed step differently
            // from one reached by advancing.
            if (CurIndex == 5)
                IsCurIndex5 = true;

            if (CurIndex == 6)
                IsCurIndex6 = true;

            if (CurIndex == 7)
                IsCurIndex7 = true;

            if (CurIndex == 8)
                IsCurIndex8 = true;


            if (CurIndex == 9)
                IsCurIndex9 = true;


            StartCoroutine(IEDoGuide());
        }
    }

    private IEnumerator IEDoGuide()
    {
        yield return new WaitForSeconds(1f);
        DoGuide(CurIndex);
    }

    void GetTextFromFile(TextAsset file)
    {
        textList.Clear();
        // Splitting on '\n' alone means a trailing newline adds an empty last line that still
        // counts as a step, and any '\r' stays at the end of each line.
        string[] linesArray = file.text.Split(new[] { '\n' });

        foreach (var line in linesArray) textList.Add(line);

        StepNum = textList.Count;
    }


    public void DoGuide(int index)
    {
        // The condition checks switch on CurIndex while the layout below uses index; every call
        // here passes CurIndex, so both agree.
        switch (CurIndex)
        {
            // Step 0 needs currency entries 0 and 1 to be zero when present, and
            // GetCurrencyGetCount to be at least 2; any miss closes the guide. Absent entries
            // don't block.
            case 0:
                if (DataManager.Instance.userData.currencyData.currencyDic.ContainsKey(0) &&
                    DataManager.Instance.userData.currencyData.currencyDic[0] != 0)
                    IsOpen = false;

                if (DataManager.Instance.userData.currencyData.currencyDic.ContainsKey(1) &&
                    DataManager.Instance.userData.currencyData.currencyDic[1] != 0)
                    IsOpen = false;

                if (MonoSingleton<SyntheticManager>.GetSingleton().GetCurrencyGetCount() < 2)
                    IsOpen = false;

                break;
            // Step 1 needs entry 0 equal to 1, entry 1 at zero, and a count of at least 1.
            case 1:
                if (DataManager.Instance.userData.currencyData.currencyDic.ContainsKey(0) &&
                    DataManager.Instance.userData.currencyData.currencyDic[0] != 1)
                    IsOpen = false;

                if (DataManager.Instance.userData.currencyData.currencyDic.ContainsKey(1) &&
                    DataManager.Instance.userData.currencyData.currencyDic[1] != 0)
                    IsOpen = false;
                if (MonoSingleton<SyntheticManager>.GetSingleton().GetCurrencyGetCount() < 1)
                    IsOpen = false;
                break;
            // Step 2 needs entries 0 and 1 both equal to 1 when present.
            case 2:
                if (DataManager.Instance.userData.currencyData.currencyDic.ContainsKey(0) &&
                    DataManager.Instance.userData.currencyData.currencyDic[0] != 1)
                    IsOpen = false;

                if (DataManager.Instance.userData.currencyData.currencyDic.ContainsKey(1) &&
                    DataManager.Instance.userData.currencyData.currencyDic[1] != 1)
                    IsOpen = false;
                break;
            // Step 4 allows entries 4 and 5 only at 0 or 5.
            case 4:
                if (DataManager.Instance.userData.currencyData.currencyDic.ContainsKey(4) &&
                    DataManager.Instance.userData.currencyData.currencyDic[4] != 5 &&
                    DataManager.Instance.userData.currencyData.currencyDic[4] != 0)
                    IsOpen = false;

                if (DataManager.Instance.userData.currencyData.currencyDic.ContainsKey(5) &&
                    DataManager.Instance.userData.currencyData.currencyDic[5] != 5 &&
                    DataManager.Instance.userData.currencyData.currencyDic[5] != 0)
                    IsOpen = false;
                break;
            // Step 5 needs GuideFrameIndex to be nonzero.
            case 5:
                if (PlayerPrefs.GetInt("GuideFrameIndex") == 0) IsOpen = false;

                break;
        }

        if (!IsOpen) return;
        // Hides everything first, so a finger or dialog from the previous step does not linger.
        InitUIData();
        IsInGuide = true;
        Mask.SetActive(true);

        GuideDialogText.text = "";
        // Clears the text, then types the step's line over one second.
        GuideDialogText.DOText(textList[CurIndex], 1f);

        if (GuideFingerPos[index] != Vector2.zero)
        {
            GuideFinger.SetActive(true);
            GuideFinger.GetComponent<RectTransform>().anchoredPosition = GuideFingerPos[index];
        }

        GuideDialog.SetActive(true);
        GuideDialog.GetComponent<RectTransform>().anchoredPosition = GuideDialogPos[index];

        // Each case points the GuideMask at the control to highlight, or at null when the step
        // only shows the dialog.
        switch (index)
        {
            case 0:
            case 1:
                GuideFinger.transform.GetChild(0).GetComponent<Animation>().Play("FingerClick");
                Mask.GetComponent<GuideMask>()._target =
                    MonoSingleton<UIManager>.GetSingleton().m_BuyItem.BuyBtn.GetComponent<RectTransform>();

                break;
            case 2:

                Mask.GetComponent<GuideMask>()._target = MonoSingleton<UIManager>.GetSingleton().m_LatticeItem
                    .InGuideImg1;
                GuideFinger.transform.GetChild(0).GetComponent<Animation>().Play("FingerMove");
                break;
            case 3:
                Mask.GetComponent<GuideMask>()._target = null;

                break;
            case 4:
                // Places two items through BuyCurrencyWithPosAndLevel before highlighting
                // InGuideImg2.
                MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.BuyCurrencyWithPosAndLevel(5, 4, true);
                MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.BuyCurrencyWithPosAndLevel(5, 5, true);


                Mask.GetComponent<GuideMask>()._target = MonoSingleton<UIManager>.GetSingleton().m_LatticeItem
                    .InGuideImg2;
                break;
            case 5:

                // If the guide resumed at step 5, nothing is highlighted and the step advances by
                // itself after 3 seconds; otherwise the frame at GuideFrameIndex is highlighted.
                if (IsCurIndex5)
                {
                    Mask.GetComponent<GuideMask>()._target = null;
                    StartCoroutine(IECheckGuide(5, 3f));
                }

                else
                {
                    Mask.GetComponent<GuideMask>()._target = MonoSingleton<UIManager>.GetSingleton().m_LatticeItem
                        .Frames.GetChild(PlayerPrefs.GetInt("GuideFrameIndex")).GetComponent<RectTransform>();
                }

                break;
            case 6:
                Mask.GetComponent<GuideMask>()._target = null;
                break;
            case 7:


                // When the guide resumed at step 5, 6 or 7, the slider is not highlighted and the
                // dialog keeps its GuideDialogPos position.
                if (IsCurIndex7 || IsCurIndex6 || IsCurIndex5)
                {
                    Mask.GetComponent<GuideMask>()._target = null;

                }

                else
                {
                    Mask.GetComponent<GuideMask>()._target = MonoSingleton<UIManager>.GetSingleton()
                        .m_EquipItemsDic[EquipType].SkillTimeSlider.GetComponent<RectTransform>();
                    SetDialogPos();
                }


                break;
            case 8:
                if (IsCurIndex8) Mask.GetComponent<GuideMask>()._target = null;
                if (isDialogPos) SetDialogPos();
                break;
            case 9:
                if (IsCurIndex9) Mask.GetComponent<GuideMask>()._target = null;
                if (isDialogPos) SetDialogPos();


                break;
            case 10:
                Mask.GetComponent<GuideMask>()._target = null;
                break;
        }
    }

    private void SetDialogPos()
    {
        // Offsets are Weapon -215, Armor 0 and Horse 215, all at y 980. Any other EquipType leaves
        // the GuideDialogPos position, though isDialogPos is still set.
        isDialogPos = true;
        switch (EquipType)
        {
            case "Weapon":
                GuideDialog.GetComponent<RectTransform>().anchoredPosition = new Vector2(-215f, 980f);
                break;
            case "Armor":
                GuideDialog.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 980f);
                break;
            case "Horse":
                GuideDialog.GetComponent<RectTransform>().anchoredPosition = new Vector2(215f, 980f);
                break;
        }
    }

    private IEnumerator IECheckGuide(int index, float time)
    {
        yield return new WaitForSeconds(time);
        // Step index maps to key index + 1, so step 5 checks "IsGuideStep6". It skips advancing if
        // the step was completed during the wait.
        if (PlayerPrefs.GetInt("IsGuideStep" + (index + 1).ToString()) == 0)
            CheckGuide();
    }


    private void InitUIData()
    {
        Mask.SetActive(false);
        GuideFinger.SetActive(false);
        GuideDialog.SetActive(false);
    }

    public void CheckGuide()
    {
        if (IsInGuide)
        {
            IsInGuide = false;
            PlayerPrefs.SetInt("IsGuideStep" + (CurIndex + 1).ToString(), 1);
            // For example, with 11 lines StepNum is 11, so completing index 10 finishes the guide;
            // any earlier index advances and shows the next step.
            if (CurIndex == StepNum - 1)
            {
                PlayerPrefs.SetInt("IsGuideAllFinished", 1);
                CurIndex = -1;
                InitUIData();
                if (finishAction != null) finishAction();
            }
            else
            {
                CurIndex++;
                DoGuide(CurIndex);
            }
        }
    }
}
