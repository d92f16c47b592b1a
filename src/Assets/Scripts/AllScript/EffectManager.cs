/*
 * Pools effect GameObjects by string type name. Each Get method takes an object from that type's
 * queue or, when the queue is empty, instantiates the first matching prefab from the
 * EffectPrefabable asset that Start loads. It then parents, places and activates the object, and
 * some variants start a coroutine that returns it to the pool later. Recycle deactivates an
 * object, reparents it under this manager and queues it for the next Get of the same type. Objects
 * that are handed out are not tracked, so ClearAll only destroys what is sitting in the queues.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoSingleton<EffectManager>
{
    public EffectPrefabable m_EffectPrefabable;

    // Start is called before the first frame update
    void Start()
    {
        m_EffectPrefabable = Resources.Load<EffectPrefabable>("Data/EffectDatas");
    }

    /// <summary>
    /// Inactive objects ready for reuse, one queue per type name; a type's queue is created by its
    /// first Get or Recycle.
    /// </summary>
    Dictionary<string, Queue<GameObject>> m_easyPool = new Dictionary<string, Queue<GameObject>>();
    Dictionary<string, GameObject> m_easyPoolPrefab = new Dictionary<string, GameObject>();

    /// <summary>
    /// Destroys every queued object and empties both dictionaries; effects currently in use stay
    /// alive and can still be passed to Recycle, which recreates their type's queue.
    /// </summary>
    public void ClearAll()
    {
        foreach (var itemList in m_easyPool)
        {
            foreach (var item in itemList.Value)
            {
                Destroy(item);
            }
        }
        m_easyPool.Clear();
        foreach (var itemPrefab in m_easyPoolPrefab)
        {
            Destroy(itemPrefab.Value);
        }
        m_easyPoolPrefab.Clear();
    }

    /// <summary>
    /// Reuses the oldest queued object of the type or creates a new one; returns null when no
    /// prefab has that type name.
    /// </summary>
    GameObject GetObjectByType(string objectPoolType)
    {
        GameObject go = null;
        if (m_easyPool.ContainsKey(objectPoolType))
        {
            Queue<GameObject> items = m_easyPool[objectPoolType];  //对象池
            if (items.Count > 0)
            {
                go = items.Dequeue();
            }
            else
            {
                go = CreatEffect(objectPoolType);
            }
        }
        else    //第一次创建
        {
            Queue<GameObject> items = new Queue<GameObject>();  //对象池

            go = CreatEffect(objectPoolType);

            m_easyPool.Add(objectPoolType, items);
        }
        return go;
    }

    /// <summary>
    /// The first EffectData entry with this name wins. The copy is placed far from the origin and
    /// left inactive, so nothing shows until a Get method places and activates it; returns null if
    /// nothing matches.
    /// </summary>
    GameObject CreatEffect(string _objectPoolType)
    {
        GameObject prefab = null;
        for (int i = 0; i < m_EffectPrefabable.m_EffectData.Count; i++)
        {
            if (m_EffectPrefabable.m_EffectData[i].m_EffectType == _objectPoolType)
            {
                prefab = m_EffectPrefabable.m_EffectData[i].m_EffectPorject;
                break;
            }
        }

        GameObject effect = null;
        if (prefab != null)
        {
            effect = Instantiate(prefab, new Vector3(9999, 9999, 999), Quaternion.identity);
            effect.SetActive(false);
        }

        return effect;
    }

    public GameObject GetEffect(string objectPoolType, Transform parent, Vector3 localScale, Vector3 localEulerAngles, Vector3 localPosition)
    {
        GameObject go = GetObjectByType(objectPoolType);
        // With a null parent the object is returned still inactive and unplaced, and it has
        // already left the pool.
        if (go != null && parent != null)
        {
            go.transform.SetParent(parent);
            go.transform.localScale = localScale;
            go.transform.localEulerAngles = localEulerAngles;
            go.transform.localPosition = localPosition;
            go.SetActive(true);
        }
        return go;
    }

    /// <summary>
    /// Like GetEffect, plus an optional return to the pool after _recycletime seconds of real time.
    /// </summary>
    public GameObject GetEffectScale(string objectPoolType, Transform parent, Vector3 localScale, Vector3 localEulerAngles, Vector3 localPosition, bool autoRecycle, float _recycletime)
    {
        GameObject go = GetObjectByType(objectPoolType);
        if (go != null && parent != null)
        {
            go.transform.SetParent(parent);
            go.transform.localScale = localScale;
            go.transform.localEulerAngles = localEulerAngles;
            go.transform.localPosition = localPosition;
            go.SetActive(true);
            if (autoRecycle)
            {
                StartCoroutine(AutoRecycleEffect(objectPoolType, go, _recycletime));
            }
        }
        return go;
    }

    /// <summary>
    /// Also sets every direct child to localScale, and always schedules the return to the pool.
    /// </summary>
    public GameObject GetEffectAllScale(string objectPoolType, Transform parent, Vector3 localScale, Vector3 localEulerAngles, Vector3 localPosition, float _recycletime)
    {
        GameObject go = GetObjectByType(objectPoolType);
        if (go != null && parent != null)
        {
            go.transform.SetParent(parent);
            for (int i = 0; i < go.transform.childCount; ++i)
            {
                go.transform.GetChild(i).localScale = localScale;
            }
            go.transform.localScale = localScale;
            go.transform.localEulerAngles = localEulerAngles;
            go.transform.localPosition = localPosition;
            go.SetActive(true);
            StartCoroutine(AutoRecycleEffect(objectPoolType, go, _recycletime));
        }
        return go;
    }

    /// <summary>
    /// Leaves scale alone: SetParent keeps the world transform, so localScale becomes whatever
    /// preserves the object's current world scale under the new parent.
    /// </summary>
    public GameObject GetEffectNoScale(string objectPoolType, Transform parent, Vector3 localEulerAngles, Vector3 localPosition, bool autoRecycle, float _recycletime)
    {
        GameObject go = GetObjectByType(objectPoolType);
        if (go != null && parent != null)
        {
            go.transform.SetParent(parent);
            go.transform.localEulerAngles = localEulerAngles;
            go.transform.localPosition = localPosition;
            go.SetActive(true);
            if (autoRecycle)
            {
                StartCoroutine(AutoRecycleEffect(objectPoolType, go, _recycletime));
            }
        }
        return go;
    }

    /// <summary>
    /// WaitForSecondsRealtime ignores Time.timeScale, so effects return on time even while the game
    /// is paused or slowed.
    /// </summary>
    IEnumerator AutoRecycleEffect(string _objectpooltype, GameObject _go, float _recycletime)
    {
        yield return new WaitForSecondsRealtime(_recycletime);
        Recycle(_objectpooltype, _go);
    }

    /// <summary>
    /// There is no duplicate check: recycling an object twice queues it twice, and two later Gets
    /// would hand out the same object. A null go still creates an empty queue for an unknown type.
    /// </summary>
    public void Recycle(string objectPoolType, GameObject go)
    {
        if (m_easyPool.ContainsKey(objectPoolType))
        {
            if (go != null)
            {
                m_easyPool[objectPoolType].Enqueue(go);
                go.SetActive(false);
                go.transform.SetParent(this.transform);
            }
        }
        else
        {
            Queue<GameObject> items = new Queue<GameObject>();
            if (go != null && this.transform != null)
            {
                items.Enqueue(go);
                go.SetActive(false);
                go.transform.SetParent(this.transform);
            }

            m_easyPool.Add(objectPoolType, items);
        }
    }
}
