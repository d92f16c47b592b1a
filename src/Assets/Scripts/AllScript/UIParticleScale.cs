/*
 * Shrinks every particle system under this object, inactive ones included, when the screen is
 * narrower than a 1080 by 1920 portrait layout; Awake records each system's starting scale and
 * Start applies the factor once.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIParticleScale : MonoBehaviour
{
    private class ScaleData
    {
        public Transform transform;
        public Vector3 beginScale = Vector3.one;
    }

    private List<ScaleData> scaleDatas;

    private void Awake()
    {
        scaleDatas = new List<ScaleData>();
        var particles = transform.GetComponentsInChildren<ParticleSystem>(true);
        foreach (var particle in particles)
        {
            scaleDatas.Add(new ScaleData() { transform = particle.transform, beginScale = particle.transform.localScale });
        }
    }

    private void Start()
    {
        //窗口设置的分辨率
        float resoulationRatio = 1080f / 1920;
        //当前设备分辨率
        float currentRatio = (float)Screen.width / Screen.height;

        // 当前设备更高，需要放大
        foreach (var data in scaleDatas)
        {
            if ((data.transform != null))
            {
                // On a 1080x2400 screen the ratio is 0.45 against 0.5625, so each particle
                // transform gets 0.45 / 0.5625 = 0.8 times its starting scale; at 0.5625 or wider
                // it keeps its starting scale.
                if (currentRatio < resoulationRatio)
                {
                    var _resoulation = currentRatio / resoulationRatio ;
                    data.transform.localScale = data.beginScale * _resoulation;
                }
                else
                {
                    data.transform.localScale = data.beginScale;
                }
            }
  
        }
    }
}
