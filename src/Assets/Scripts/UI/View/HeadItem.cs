/*
 * Player head panel showing health and a second bar that UpdateExperice fills. Every unpaused
 * Update recomputes the health fill and the max health and attack texts from m_Actor, and clicking
 * the head icon toggles the details panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HeadItem : MonoBehaviour
{
    public Actor m_Actor;
    public Image HeadIcon;
    public Slider HPSlider;
    public Slider AtkSlider;
    public Text LevelText;
    public Text TotalHP;
    public Text TotalAtk;
    public GameObject HeadDetails;
    
    // Start is called before the first frame update
    void Start()
    {
        // Both bars start empty; health fills at once if an actor is already assigned, and the
        // second bar only changes when UpdateExperice is called.
        HPSlider.value = 0;
        AtkSlider.value = 0;
        UpdateHeadHP();
        HeadIcon.GetComponent<Button>().onClick.AddListener(()=> {
            
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio10);
            if (HeadDetails.activeInHierarchy) {
                HeadDetails.SetActive(false);
                return;
            }
            HeadDetails.SetActive(true);
            
        });
    }

    IEnumerator IESetDetails()
    {
        yield return new WaitForSeconds(2f);
        HeadDetails.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale == 0) return;
        
        UpdateHeadHP();
    }

    public void UpdateHeadHP()
    {
        if (m_Actor!=null)
        {
            // Fraction of maximum blood, so 30 of 120 shows 0.25.
            HPSlider.value = m_Actor.blood / (float)m_Actor.actorAttribute.calculateAttribute.blood;
            TotalHP.text = m_Actor.actorAttribute.calculateAttribute.blood.ToString();
            TotalAtk.text = m_Actor.actorAttribute.calculateAttribute.attack.ToString();
        }
    }

    public void ShowPlayerLevel(int level)
    {
        LevelText.text = level.ToString() + "级";
    }
    
    /// <summary>
    /// The value goes straight into the slider, so callers pass it already scaled to the slider's
    /// range.
    /// </summary>
    public void UpdateExperice(float value)
    {
        AtkSlider.value = value;
    }
}
