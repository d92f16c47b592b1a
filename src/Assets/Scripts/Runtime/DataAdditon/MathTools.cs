/*
 * Forwards ID generation to TestDemos.TestSort and spaces points evenly along a line for a
 * callback.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 数学工具
/// </summary>
public static class MathTools
{
    /// <summary>
    /// 将Guid转换成长整型
    /// </summary>
    public static long GuidToLongID()
    {
        return TestDemos.TestSort.GuidToLongID();
    }

    /// <summary>
    /// 以center为中心，沿dir方向在length长度上均匀排列count个点
    /// </summary>
    public static void GetLineGridWithCenterPoints(Vector3 center, Vector3 dir, float length, int count, UnityAction<Vector3> each)
    {
        // Each point sits mid-segment: length 10 and count 5 give space 2 and offsets -4, -2, 0,
        // 2, 4 from center; count 0 makes no calls.
        float space = length / count;
        Vector3 start = center - dir.normalized * (length / 2f);
        for (int i = 0; i < count; i++)
        {
            each(start + dir.normalized * (space * (i + 0.5f)));
        }
    }
}
