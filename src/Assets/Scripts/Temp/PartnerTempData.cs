/*
 * Manages temporary helper units spawned around the player. userData.partnerTimer is the shared
 * countdown: SpawnPartners sets it to 30 s, Init resumes any remaining time, and Update decrements
 * it. When the countdown runs out, live partners are told to run away and moved into removeList,
 * which is destroyed after a 5-second delay. Init must run first, because Create reads
 * levelMonsterDatas loaded there.
 */
using System.Collections.Generic;
using UnityEngine;
using Partner_Partner00;

public class PartnerTempData
{

    private List<GameObject> partners = new List<GameObject>();

    private List<GameObject> removeList = new List<GameObject>();

    private bool isTimer;

    /// <summary>
    /// This timer only counts down while removeList has entries; ResetRemoveUpdate sets it to 5
    /// before each batch is moved in.
    /// </summary>
    private float removeTimer = 10;

    private LevelMonsterDatas levelMonsterDatas;

    public int Count
    {
        get
        {
            return partners.Count;
        }
    }

    public void Init()
    {
        levelMonsterDatas = Resources.Load<LevelMonsterDatas>("Data/LevelMonsterDatas");
        SpawnPartnersByUserData();
    }

    public void Update()
    {
        CurrentPartnersUpdate();
        CurrentRemoveListUpdate();
    }

    private void CurrentPartnersUpdate()
    {
        if (isTimer == false)
        {
            return;
        }
        // The countdown lives in user data rather than in this object, which is how
        // SpawnPartnersByUserData can resume it.
        MonoSingleton<DataManager>.Instance.userData.partnerTimer -= Time.deltaTime;
        if (MonoSingleton<DataManager>.Instance.userData.partnerTimer <= 0)
        {
            isTimer = false;
            ResetRemoveUpdate();
            RemovePartners();
        }
    }

    private void ResetRemoveUpdate()
    {
        // Any older batch still waiting is destroyed first, so it is not carried into the fresh
        // 5-second delay.
        removeTimer = 5;
        DeletePartners();
    }

    private void CurrentRemoveListUpdate()
    {
        if (removeList.Count == 0)
        {
            return;
        }
        removeTimer -= Time.deltaTime;
        if (removeTimer <= 0)
        {
            DeletePartners();
        }
    }

    private void SpawnPartnersByUserData()
    {
        if (MonoSingleton<DataManager>.Instance.userData.partnerTimer <= 0)
        {
            return;
        }
        isTimer = true;
        Spawn();
    }

    public void SpawnPartners()
    {
        // The countdown is set to 30 s even if partners already exist, so a repeat call restarts
        // the time and adds more partners, up to the cap.
        MonoSingleton<DataManager>.Instance.userData.partnerTimer = 30;
        isTimer = true;
        Spawn();
    }

    private void Spawn()
    {
        Vector3 playerPos = Vector3.zero;

        if ((MonoSingleton<PlayerManager>.Instance.currentPlayer != null))
        {
            playerPos = MonoSingleton<PlayerManager>.Instance.currentPlayer.transform.position;
        }

        for (int i = 0; i < 5; i++)
        {
            // The cap is checked before each creation. For example, with 18 partners, two are made
            // in this loop and the method returns, so the right column gets none.
            if (this.partners.Count >= 20)
            {
                return;
            }

            GameObject instance = Create();
            // Left column: 5 units to the player's -x, stepping 1 unit toward -z per index, so i =
            // 0..4 gives z offsets 0 to -4.
            instance.transform.position = playerPos - Vector3.right * 5 - new Vector3(0, 0, 1) * i;
            instance.transform.rotation = Quaternion.identity;

        }
        for (int i = 0; i < 5; i++)
        {
            if (this.partners.Count >= 20)
            {
                return;
            }
            GameObject instance2 = Create();
            // The right column mirrors the left at +5 on x with the same z steps.
            instance2.transform.position = playerPos + Vector3.right * 5 - new Vector3(0, 0, 1) * i;
            instance2.transform.rotation = Quaternion.identity;
        }
    }

    private GameObject Create()
    {
        GameObject partner = Resources.Load<GameObject>("Partners/Partner00");

        var instance01 = GameObject.Instantiate<GameObject>(partner);
        partners.Add(instance01);
        // The current level's monster attack is added on top of the prefab's own attack, so
        // partners scale with the level.
        var attribute = levelMonsterDatas.levelMonsterAttributes.Find(x => x.level == MonoSingleton<LevelManager>.Instance.GetCurrentLevel());

        instance01.GetComponent<Actor>().actorAttribute.AddAttr(AttrType.Attack, attribute.attack);
        return instance01;
    }

    private void RemovePartners()
    {
        foreach (GameObject partner in partners)
        {
            if (partner)
            {
                removeList.Add(partner);
                partner.GetComponent<Partner00>().SetToRunAwayState();
            }
        }

        // partners is emptied so Count drops to 0 while the runaways stay tracked in removeList
        // until deletion.
        partners = new List<GameObject>();
    }

    private void DeletePartners()
    {
        foreach (GameObject partner in removeList)
        {
            if (partner)
            {
                GameObject.Destroy(partner);
            }
        }
        removeList = new List<GameObject>();
    }

    private void ClearPartners()
    {
        // Destroys current partners at once, skipping the run-away phase.
        foreach (GameObject partner in partners)
        {
            if (partner)
            {
                GameObject.Destroy(partner);
            }
        }
        partners = new List<GameObject>();
    }

}
