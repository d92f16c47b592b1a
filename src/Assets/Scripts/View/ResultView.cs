/*
 * Failure screen with a revive offer. ShowTime stores the finish callback in the static
 * UIFinishEvent and starts a timer that hides the view and fires it after time + 1 seconds. On
 * enable it plays the animation, then after one second shows the effect, the digit countdown and
 * the draining slider, and shows the give-up button half a second later. A successful revive drops
 * the callback and resumes play through RevivePlayer; give-up fires the callback at once, and both
 * stop all coroutines so the timer cannot fire it again.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ResultView : MonoBehaviour
{
    public Button m_ClickImg;
    public DragonBones.UnityArmatureComponent m_Ani;
    public GameObject m_Effect;

    /// <summary>
    /// Countdown length in whole seconds, set by ShowTime; also the slider's denominator.
    /// </summary>
    private float countTime;

    public List<Sprite> NumSprites = new List<Sprite>();
    public Button RebirthBtn;
    public Button GiveUpBtn;
    public GameObject Countdown;
    public Image Num;
    public Image CountdownSlider;
    private bool isCount;
    private float timer;

    private void Start()
    {
        // Loads digit sprites 0 to 9, indexed directly by remaining seconds.
        for (var i = 0; i < 10; i++)
        {
            NumSprites.Add(Resources.Load<Sprite>("UISprite/Failure/" + i.ToString()));
        }

        if (RebirthBtn != null) //复活
            RebirthBtn.onClick.AddListener(() =>
            {
                MonoSingleton<AudioManager>.GetSingleton().Stop(AudioType.Audio07);
                MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13, false);
                MonoSingleton<RedEnvelopeManager>.GetSingleton().PlayToRevive(x =>
                {
                    if (x)
                    {
                        // Clears the pending finish callback before reviving, so the failure path
                        // does not run.
                        UIFinishEvent = null;

                        MonoSingleton<Game>.Instance.RevivePlayer();
                        StopAllCoroutines();
                        m_Effect.SetActive(false);
                        Countdown.SetActive(false);
                        isCount = false;
                        if (GiveUpBtn != null) GiveUpBtn.gameObject.SetActive(false);
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        // A failed revive keeps the view open while the timer keeps running.
                        MonoSingleton<UIManager>.GetSingleton().ShowTip("复活失败");
                    }
                });
            });

        if (GiveUpBtn != null) //放弃
            GiveUpBtn.onClick.AddListener(() =>
            {
                MonoSingleton<AudioManager>.GetSingleton().Stop(AudioType.Audio07);
                MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13, false);
                if (UIFinishEvent != null)
                {
                    UIFinishEvent();
                    UIFinishEvent = null;
                }

                StopAllCoroutines();
                m_Effect.SetActive(false);
                Countdown.SetActive(false);
                isCount = false;
                if (GiveUpBtn != null) GiveUpBtn.gameObject.SetActive(false);
                gameObject.SetActive(false);
            });
    }

    /// <summary>
    /// Static, so one callback is shared by every ResultView; ShowTime replaces it rather than
    /// adding.
    /// </summary>
    public static event UnityAction UIFinishEvent;

    private void OnEnable()
    {
        // Restarts the sequence each time the view appears. Because this stops every coroutine,
        // ShowTime must be called after enabling for its Show timer to survive.
        StopAllCoroutines();
        if (m_Ani.animation != null) m_Ani.animation.Play("newAnimation", 1);
        if (CountdownSlider != null) CountdownSlider.fillAmount = 1;
        StartCoroutine(IEShowEffect());
    }

    private IEnumerator IEShowEffect()
    {
        yield return new WaitForSeconds(1f);
        m_Effect.SetActive(true);
        if (Countdown != null)
        {
            Countdown.SetActive(true);
            StartCoroutine(IECountdown());
        }

        yield return new WaitForSeconds(0.5f);
        if (GiveUpBtn != null) GiveUpBtn.gameObject.SetActive(true);
    }

    private IEnumerator IECountdown()
    {
        isCount = true;
        // For example, a countTime of 5 shows digits 5, 4, 3, 2, 1, one per second.
        var time = countTime;
        for (var i = 0; i < 5; i++)
        {
            if (time == 0)
            {
                Countdown.SetActive(false);
                isCount = false;
            }

            if (Num != null) Num.sprite = NumSprites[(int)time];
            yield return new WaitForSeconds(1);

            time--;
        }
    }

    private void Update()
    {
        // Freezes the slider while the game is paused.
        if (Time.timeScale == 0) return;

        if (isCount)
        {
            timer -= Time.deltaTime;
            // Drains from 1 to 0 over countTime seconds; with countTime 5, two seconds in gives a
            // fill of 0.6.
            CountdownSlider.fillAmount = timer / countTime;
        }
    }

    public void ShowTime(float time, UnityAction onFinishAction)
    {
        UIFinishEvent = null;
        UIFinishEvent += onFinishAction;

        // Truncates, so 5.7 gives a countdown of 5 while Show still waits 6.7 seconds.
        countTime = (int)time;
        timer = countTime;
        StartCoroutine(Show(time, onFinishAction));
    }

    public IEnumerator Show(float time, UnityAction onFinishAction)
    {
        // The extra second covers IEShowEffect's delay before the countdown starts.
        yield return new WaitForSeconds(time + 1);
        m_Effect.SetActive(false);
        if (Countdown != null)
        {
            Countdown.SetActive(false);
            isCount = false;
        }

        if (GiveUpBtn != null) GiveUpBtn.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.1f); //兼容DG与UnityEvent的执行顺序问题
        gameObject.SetActive(false);
        if (UIFinishEvent != null)
        {
            UIFinishEvent();
            // Unsubscribes after firing so the callback runs only once.
            UIFinishEvent -= onFinishAction;
        }
    }
}
