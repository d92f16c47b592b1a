using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 自动合成按钮
/// </summary>
public class AutoItem : MonoBehaviour
{
    //倒计时圆圈
    public Image CircleImg;
    //倒计时
    public Text m_Time;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13);
            MonoSingleton<RedEnvelopeManager>.GetSingleton().AutoSynReward((x) =>
            {
                // Auto synthesis starts only when the callback reports success; a failure shows a
                // tip instead.
                if (x)
                {
                    MonoSingleton<SyntheticManager>.GetSingleton().autoSyntheticTempData.SetBeginAutoSyn();
                }
                else
                {
                    MonoSingleton<UIManager>.GetSingleton().ShowTip("视频播放失败");
                }
            });
        });
    }

    /// <summary>
    /// 开关自动合成
    /// </summary>
    public void SetAutoSwitch(bool isOpen)
    {
        MonoSingleton<UIManager>.GetSingleton().IsAuto = isOpen;
        m_Time.gameObject.SetActive(isOpen);
        CircleImg.gameObject.SetActive(isOpen);
    }

    /// <summary>
    /// 显示倒计时
    /// </summary>
    public void SetCircleValue(float leftTime, float totalTime)
    {
        // totalTime must be non-zero. Fill is the remaining fraction: 3 of 10 seconds gives 0.3.
        CircleImg.fillAmount = leftTime / totalTime;
        // The cast truncates, so 2.9 seconds shows "2s".
        m_Time.text = ((int)leftTime).ToString() + "s";
    }
}
