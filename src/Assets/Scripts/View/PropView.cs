/*
 * Prop popup that shows PropsManager's remaining counts of props "00" and "01" and lets the player
 * use them. Every button plays the same click sound, and counts refresh on enable and after each
 * use. A successful use of "01" activates the Weapon, Armor and Horse equip items through
 * UIManager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PropView : MonoBehaviour
{
    public Button CloseBtn;
    public Button HelpBtn;
    public Text HelpNum;
    public Button AngerBtn;
    public Text AngerNum;

    private void Start()
    {
        CloseBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13, false);
            gameObject.SetActive(false);
        });
        HelpBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13, false);
            // Consumes without checking the result; the refresh then shows the new count.
            MonoSingleton<PropsManager>.GetSingleton().ConsumeProps("00");
            InitData();
        });
        AngerBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13, false);
            // The equip items are activated only when ConsumeProps reports success.
            if (MonoSingleton<PropsManager>.GetSingleton().ConsumeProps("01"))
            {
                MonoSingleton<UIManager>.GetSingleton().SetEquipItemActive("Weapon");
                MonoSingleton<UIManager>.GetSingleton().SetEquipItemActive("Armor");
                MonoSingleton<UIManager>.GetSingleton().SetEquipItemActive("Horse");
            }

            InitData();
        });
    }

    private void OnEnable()
    {
        InitData();
        // Pops in each time it is shown, scaling the first child from zero to full size over half
        // a second.
        transform.GetChild(0).transform.localScale = Vector3.zero;
        transform.GetChild(0).DOScale(1f, 0.5f);
    }

    private void InitData()
    {
        //00 药剂  01 愤怒药剂
        var helpProp = MonoSingleton<PropsManager>.GetSingleton().GetPropsCount("00");
        // Green when at least one is left, red at zero or below.
        if (helpProp > 0)
            HelpNum.text = "<color=#1B7024>剩余：" + helpProp + "</color>";
        else
            HelpNum.text = "<color=#B64040>剩余：" + helpProp + "</color>";

        var angerProp = MonoSingleton<PropsManager>.GetSingleton().GetPropsCount("01");
        if (angerProp > 0)
            AngerNum.text = "<color=#1B7024>剩余：" + angerProp + "</color>";
        else
            AngerNum.text = "<color=#B64040>剩余：" + angerProp + "</color>";
    }
}
