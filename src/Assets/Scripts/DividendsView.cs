/*
 * Each time the object is enabled, scales its first child up from zero to full size over 0.5
 * seconds.
 */
using UnityEngine;
using DG.Tweening;

public class DividendsView : MonoBehaviour
{
    void Start()
    {
        
    }

    private void OnEnable()
    {
        transform.GetChild(0).transform.localScale = Vector3.zero;
        transform.GetChild(0).DOScale(1, 0.5f);
    }
}
