/*
 * Runs the auto-synthesis countdown and keeps it in the saved user data. Init restores the total
 * and remaining seconds from DataManager. Each Update while running subtracts frame time, draws
 * remaining over total on the auto item's circle and saves both values. Reaching zero switches
 * auto mode off, and a positive start switches it on.
 */
using System;
using UnityEngine;

[Serializable]
public class AutoSyntheticTempData 
{
    //倒计时时间
    private float autoSynTime;
    //倒计时计时器
    private float autoSynTimer;
    //倒计时开关
    private bool isTimer;

    public void Init()
    {
        // A saved remaining time of 0 or less leaves the countdown stopped and auto mode as it is.
        SetBeginAutoSyn(MonoSingleton<DataManager>.Instance.userData.autoSyntheticData.time, MonoSingleton<DataManager>.Instance.userData.autoSyntheticData.timer);
    }
    //倒计时相关
    public void Update()
    {
        if (!isTimer)
            return;
        autoSynTimer -= Time.deltaTime;
        MonoSingleton<UIManager>.GetSingleton().m_AutoItem.SetCircleValue(autoSynTimer, autoSynTime);

        if (autoSynTimer <= 0)
        {
            autoSynTimer = 0;
            isTimer = false;
            Close();
        }
        SetSave();
    }

    //开启自动合成倒计时
    public void SetBeginAutoSyn()
    {
        SetBeginAutoSyn(MonoSingleton<SyntheticManager>.Instance.staticDatas.autoSyntheticTime);
    }

    /// <summary>
    /// Sets both total and remaining to time, so 60 starts the circle at 60 of 60. A value of 0 or
    /// less only zeroes the remaining time; a running countdown keeps isTimer true, so the next
    /// Update stops it and switches auto off.
    /// </summary>
    public void SetBeginAutoSyn(float time)
    {
        autoSynTimer = time;
        if (autoSynTimer <= 0)
        {
            autoSynTimer = 0;
            return;
        }
        autoSynTime = time;
        isTimer = true;  
        Begin();
    }
    private void SetBeginAutoSyn(float time, float timer)
    {
        autoSynTime = time;
        autoSynTimer = timer;
        if (autoSynTimer <= 0)
        {
            autoSynTimer = 0;
            return;
        }
        isTimer = true;
        Begin();
    }
    //打开自动使用
    private void Begin()
    {
        MonoSingleton<UIManager>.GetSingleton().m_AutoItem.SetAutoSwitch(true);
    }
    //关闭自动使用
    private void Close()
    {
        MonoSingleton<UIManager>.GetSingleton().m_AutoItem.SetAutoSwitch(false);
    }

    private void SetSave()
    {
        MonoSingleton<DataManager>.Instance.userData.autoSyntheticData.time = autoSynTime;
        MonoSingleton<DataManager>.Instance.userData.autoSyntheticData.timer = autoSynTimer;
    }
}
