/*
 * Holds four level-event methods for building, arrival, success and failure, each taking an
 * optional UnityAction; their bodies are empty.
 */
using UnityEngine;
using UnityEngine.Events;
public class BossLevelTempData
{
    public void BuildLevelDo(UnityEngine.Events.UnityAction finished = null)
    {
    }

    public void ArrivedDo(UnityAction finished = null)
    {
    }

    public void SuccessDo(UnityEngine.Events.UnityAction finished = null)
    {
    }

    public void FailedDo(UnityEngine.Events.UnityAction finished = null)
    {
    }
}
