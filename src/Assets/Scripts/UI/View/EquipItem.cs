/*
 * Shows one equipment slot's skill: a level number, a star display and a slider that drains while
 * the skill's timed effect runs. Start wires the button to open the shared equip panel for this
 * EquipType, then reads the total duration, the levels and the saved remaining timer from
 * SyntheticManager. Update advances an elapsed counter only while the skill is active, and
 * SynContinueTime redraws the slider every unpaused frame and switches the skill off once the
 * elapsed time reaches ContinueTime. SetAllData repeats the same reads after a change, and because
 * SetSkillActive zeroes the counter on every call, any toggle restarts timing from zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipItem : MonoBehaviour {
    
    //装备类型
    public EquipType EquipType;
    /// <summary>
    /// Gates the elapsed counter in Update and is only changed through SetSkillActive.
    /// </summary>
    private bool isActive;
    //装备持续时间
    private float time;
    //装备总持续时间
    private float totalContinueTime;

    //共计持续时间
    public float ContinueTime;

    public Slider SkillTimeSlider;
    public Image SkillImg;
    public Text SkillNum;
    public SkillLevelItem SkillLevelItem;
    public Button ClickBtn;
    
    /// <summary>
    /// Order matters: GetSkillTotalTime fills totalContinueTime before the first Update divides by
    /// it, and ContinueTime is loaded last, after SetSkillActive has zeroed the counter.
    /// </summary>
    private void Start() {
        ClickBtn.onClick.AddListener(() => {
            // The equip panel is shared by all slots, so its EquipType is set before it is shown
            // to tell it which slot opened it.
            MonoSingleton<UIManager>.GetSingleton().EquipUI.EquipType = EquipType;
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio10);
            MonoSingleton<UIManager>.GetSingleton().EquipUI.gameObject.SetActive(true);
        });
        //初始化持续总时间
        GetSkillTotalTime();
        SetSkillActive(true);
        //初始化数据
        InitShowData(MonoSingleton<SyntheticManager>.GetSingleton().GetEquipLevel(EquipType.ToString()),
            MonoSingleton<SyntheticManager>.GetSingleton().GetSkillLevel(EquipType.ToString()));
        //根据存储的值赋值
        ContinueTime = MonoSingleton<SyntheticManager>.GetSingleton().GetSkillTimer(EquipType.ToString());
    }

    /// <summary>
    ///获取技能的总时间
    /// </summary>
    private void GetSkillTotalTime() {
        //装备持续总时间
        switch (EquipType) {
            case EquipType.Weapon:
                // When the stored skill level is at or past the end of the level table, entry 1 is
                // read instead of the level; for example, with 4 entries, level 4 reads entry 1
                // while level 2 reads entry 2.
                if (MonoSingleton<SyntheticManager>.GetSingleton().GetSkillLevel(EquipType.ToString()) >=
                    MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.weaponSkillLevels.Count) {
                    //武器技能总持续总时间
                    totalContinueTime = MonoSingleton<SyntheticManager>.GetSingleton().staticDatas
                        .weaponSkillLevels[1].timeLeft;
                }else {
                    //武器技能总持续总时间
                    totalContinueTime = MonoSingleton<SyntheticManager>.GetSingleton().staticDatas
                        .weaponSkillLevels[MonoSingleton<SyntheticManager>.GetSingleton().GetSkillLevel(EquipType.ToString())]
                        .timeLeft;
                }
                break;
            // Same lookup and fallback as Weapon, against the armor table.
            case EquipType.Armor:
                if (MonoSingleton<SyntheticManager>.GetSingleton().GetSkillLevel(EquipType.ToString()) >=
                    MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.armorSkillLevels.Count) {
                    totalContinueTime = MonoSingleton<SyntheticManager>.GetSingleton().staticDatas
                        .armorSkillLevels[1]
                        .timeLeft;
                }
                else {
                    totalContinueTime = MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.armorSkillLevels[
                            MonoSingleton<SyntheticManager>.GetSingleton().GetSkillLevel(EquipType.ToString())]
                        .timeLeft;
                }
                break;
            // Same lookup and fallback as Weapon, against the horse table.
            case EquipType.Horse:
                if (MonoSingleton<SyntheticManager>.GetSingleton().GetSkillLevel(EquipType.ToString()) >=
                    MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.horseSkillLevels.Count) {
                    totalContinueTime = MonoSingleton<SyntheticManager>.GetSingleton().staticDatas
                        .horseSkillLevels[1]
                        .timeLeft;
                }
                else {
                    totalContinueTime = MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.horseSkillLevels[
                            MonoSingleton<SyntheticManager>.GetSingleton().GetSkillLevel(EquipType.ToString())]
                        .timeLeft;
                }

                break;
        }
    }

    /// <summary>
    /// Refills the slider; skillNum is shown as text and is the equipment level at every call site,
    /// while star is the skill level passed to SkillLevelItem.
    /// </summary>
    public void InitShowData(int skillNum, int star) {
        SkillTimeSlider.value = 1;
        SkillNum.text = skillNum.ToString();
        SkillLevelItem.InitShowData(star);
    }
    
    private void Update() {
        // Returning while timeScale is 0 keeps the slider and the counter frozen during a pause.
        if (Time.timeScale == 0) return;
        
        //技能持续
        SynContinueTime();

        //计时
        if (isActive) {
            time += Time.deltaTime;
        }
        
    }

    /// <summary>
    /// 技能持续时间
    /// </summary>
    private void SynContinueTime() {
        // Remaining share of the full duration: with ContinueTime 10, time 4 and totalContinueTime
        // 20, the slider shows 0.3.
        SkillTimeSlider.value = (ContinueTime - time) / totalContinueTime;
        // Reaching ContinueTime turns the skill off, which zeroes time and hides the slider; the
        // counter then stays at zero until SetSkillActive(true) is called.
        if (time >= ContinueTime) {
            //时间结束，开始下一次的时间
            SetSkillActive(false);
        }
    }

    /// <summary>
    /// 设置技能的激活状态
    /// </summary>
    /// <param name="value"></param>
    public void SetSkillActive(bool value) {
        // Every call restarts the count, whether it activates or deactivates.
        time = 0;
        isActive = value;
        SkillLevelItem.gameObject.SetActive(value);
        SkillTimeSlider.gameObject.SetActive(value);
    }

    /// <summary>
    /// 设置技能数据
    /// </summary>
    public void SetAllData() {
        //初始化数据
        InitShowData(MonoSingleton<SyntheticManager>.GetSingleton().GetEquipLevel(EquipType.ToString()), MonoSingleton<SyntheticManager>.GetSingleton().GetSkillLevel(EquipType.ToString()));
        // Refreshes with the same reads as Start; GetSkillTotalTime runs after the level may have
        // changed, so the slider's denominator follows the new level.
        ContinueTime = MonoSingleton<SyntheticManager>.GetSingleton().GetSkillTimer(EquipType.ToString());
        GetSkillTotalTime();
        // Activating last restarts the elapsed count against the newly loaded ContinueTime.
        SetSkillActive(true);
    }
}
