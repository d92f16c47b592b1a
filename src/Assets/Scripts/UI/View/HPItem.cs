/*
 * Floating health bar that follows an Actor on screen. In each unpaused LateUpdate while an actor
 * is set, it places itself above the actor (4 units for a Player, 3 otherwise), fills the main
 * slider from current over maximum blood, and eases a second slider toward that value in steps.
 * Show(float) makes the m_Shows objects visible, and LateUpdate hides them again once that many
 * seconds have passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HPItem : MonoBehaviour
{
    public Actor m_Actor;
    public List<GameObject> m_Shows = new List<GameObject>();
    public bool m_IsMonster = false;

    private Slider m_HPSlider;

    public Text m_HPText;

    public Slider m_TempSlider;

    private float m_LastValue;

    private float m_lasttime;
    private bool m_IsTimedShow = false;
    private float m_showTime = 0f;

    private bool isDoTemp = false;

    /// <summary>
    /// The main slider is taken from this same GameObject, so the component must sit on a Slider.
    /// </summary>
    private void OnEnable()
    {
        m_HPSlider = GetComponent<Slider>();
        m_LastValue = m_HPSlider.value;
    }

    public void SetActor(Actor m_actor)
    {
        m_Actor = m_actor;
    }

    public void Show(bool isShow)
    {
        for (int i = 0; i < m_Shows.Count; i++)
        {
            m_Shows[i].SetActive(isShow);
        }
    }

    public void Show(float time)
    {
        ShowMode(true, time);
    }

    private void ShowMode(bool isShow, float time = 0f)
    {
        Show(true);
        m_showTime = time;
        m_lasttime = Time.time;
        m_IsTimedShow = true;
    }
    
    private void LateUpdate()
    {
        if (Time.timeScale == 0) return;
        
        if (m_Actor != null)
        {
            if (m_Actor.GetComponent<Player>() != null)
            {
                SetScreenPos(m_Actor.transform.position+Vector3.up*4f);
            }
            else SetScreenPos(m_Actor.transform.position+Vector3.up*3f);
            SynShowData();
        }
        
        
        // Hides the bar after m_showTime seconds of game time since the last Show(float) call; a
        // new call restarts the countdown.
        if (m_IsTimedShow && Time.time - m_lasttime > m_showTime)
        {
            Show(false);
            m_IsTimedShow = false;
        }
    }
    
    /**
     * 同步数据
     */
    private void SynShowData() {
            // For example, blood 50 of a maximum 200 gives 0.25.
            m_HPSlider.value = m_Actor.blood / (float)m_Actor.actorAttribute.calculateAttribute.blood;
            m_HPText.text = m_Actor.blood.ToString();
            // isDoTemp lets only one easing step run at a time: each step moves the trailing
            // slider 20% of the way to the value captured here, then waits 0.05 s, so going from 1
            // toward 0.25 the first step gives 0.85.
            if (!isDoTemp) {
                isDoTemp = true;
                m_LastValue = m_HPSlider.value;
                StartCoroutine(IEDoTempValue());
            }
        
    }

    IEnumerator IEDoTempValue() {
        m_TempSlider.value = Mathf.Lerp(m_TempSlider.value, m_LastValue, 0.2f);
        yield return new WaitForSeconds(0.05f);
        isDoTemp = false;
    }

    //设置生命值的ui位置
    private void SetScreenPos(Vector3 targetPos)
    {
        Vector3 screenPos=Camera.main.WorldToScreenPoint(targetPos);//把对象在世界坐标中的位置转换到屏幕坐标
        screenPos=MonoSingleton<UIManager>.Instance.UICamera.ScreenToWorldPoint(screenPos);
        transform.position = screenPos;//设置当前游戏对象的世界坐标
        //世界坐标XY和3DUI的XY是互换的，不相等的，Z相反，设置在界面上要是相同
        RectTransform rectTransform = transform as RectTransform;
        // Zeroing the anchored z keeps the bar on the canvas plane after the camera conversion.
        screenPos = rectTransform.anchoredPosition3D;
        screenPos.z = 0;//把z设置为0
        rectTransform.anchoredPosition3D = screenPos;
    }
}
