/*
 * Settings popup that, on each enable, copies the saved audio switches and volumes from
 * DataManager's user data into two toggle buttons and two sliders. It then forwards the player's
 * changes to AudioManager. Each switch's on/off state is held only in whether its button's child 0
 * is active.
 */
using Data;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SetView : MonoBehaviour
{
    public Button CloseBtn;//关闭按钮

    public Button EffSelectBtn;//音效按钮
    public Button BgSelectBtn;//背景按钮

    public Slider EffSlider;//音效滑动条
    public Slider BgSlider;//背景滑动条

    private void OnEnable()
    {
        transform.GetChild(0).transform.localScale = Vector3.zero;
        transform.GetChild(0).DOScale(1, 0.5f);

        // Child 0 of each button is its on indicator, and it mirrors the saved isSfx and isMusic
        // flags.
        EffSelectBtn.transform.GetChild(0).gameObject.SetActive(MonoSingleton<DataManager>.Instance.userData.audioData.isSfx);
        BgSelectBtn.transform.GetChild(0).gameObject.SetActive(MonoSingleton<DataManager>.Instance.userData.audioData.isMusic);

        EffSlider.value = MonoSingleton<DataManager>.Instance.userData.audioData.sfxVolume;
        BgSlider.value = MonoSingleton<DataManager>.Instance.userData.audioData.musicVolume;

    }

    private void Start()
    {
        CloseBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13);
            gameObject.SetActive(false);
        }
        );

        EffSelectBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13);
            // Flips the indicator first and then passes its new activeSelf to SetSfxPlay, so the
            // indicator and the sound setting change together.
            EffSelectBtn.transform.GetChild(0).gameObject.SetActive(!EffSelectBtn.transform.GetChild(0).gameObject.activeSelf);
            //设置音效开关
            MonoSingleton<AudioManager>.GetSingleton().SetSfxPlay(EffSelectBtn.transform.GetChild(0).gameObject.activeSelf);
        }
        );

        BgSelectBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13);
            // Same pattern for music through SetBGPlay.
            BgSelectBtn.transform.GetChild(0).gameObject.SetActive(!BgSelectBtn.transform.GetChild(0).gameObject.activeSelf);
            //设置音乐开关
            MonoSingleton<AudioManager>.GetSingleton().SetBGPlay(BgSelectBtn.transform.GetChild(0).gameObject.activeSelf);
        }
        );
    }
    /// <summary>
    /// 设置背景音乐的音量大小
    /// </summary>
    public void SetMusicVolume()
    {
        // Sends the slider's value at call time; SetSfxVolume does the same with EffSlider.
        MonoSingleton<AudioManager>.GetSingleton().SetAudioBg(BgSlider.value);
    }
    /// <summary>
    /// 设置音效的音量的大小
    /// </summary>
    public void SetSfxVolume()
    {
        MonoSingleton<AudioManager>.GetSingleton().SetAudioEff(EffSlider.value);
    }




    private void Update()
    {

    }
}
