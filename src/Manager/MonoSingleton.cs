using UnityEngine;

/// <summary>
/// 单例基类
/// 场景重建时由Awake重新赋值
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            return GetSingleton();
        }
    }

    public static T GetSingleton()
    {
        //Awake之前访问时从场景中查找
        if (instance == null)
        {
            // If nothing is found, null is cached, so the scene is searched again on the next
            // call.
            instance = FindObjectOfType<T>();
        }
        return instance;
    }

    protected virtual void Awake()
    {
        // Every Awake overwrites the instance, so the copy that woke last wins.
        instance = (T)this;
        OnInitial();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    protected virtual void OnInitial()
    {
    }
}
