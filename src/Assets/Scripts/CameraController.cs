/*
 * Keeps the camera at a fixed 45°/-45° angle and eases it each frame toward a follow target plus
 * offsetPos. In state 0 the target is the current player, re-read every frame. In state 1 it is
 * whatever SetTarget supplied. isStop freezes motion without changing the target, and the Align
 * methods snap instantly instead of easing.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{

    public Vector3 offsetPos = new Vector3(15, 14.65f, -15.84f);

    private Vector3 eu = new Vector3(45, -45, 0);

    [Space]
    public Vector3 runOffsetPos = new Vector3(15, 13.14f, -12.1f);
    public Vector3 stopOffsetPos = new Vector3(15, 13.14f, -16f);

    Transform followTarget;

    /// <summary>
    /// follow player  0
    ///  follow taget 1
    /// </summary>
    int state = 0;

    [HideInInspector]
    public bool isStop;

    // Update is called once per frame
    void Update()
    {
        if (state == 0)
        {
            if (!MonoSingleton<PlayerManager>.Instance.currentPlayer)
            {
                return;
            }
            // Re-reading the target every frame picks up a swapped player; when no player exists,
            // the whole frame is skipped.
            followTarget = MonoSingleton<PlayerManager>.Instance.currentPlayer.transform;
        }

        if (isStop)
        {
            return;
        }

        if (!followTarget)
        {
            return;
        }

        transform.rotation = Quaternion.Euler(eu);
        Vector3 targetPos = (followTarget.transform.position + offsetPos);
        // A lerp factor of deltaTime*10 closes about 10*dt of the remaining gap per frame, for
        // example roughly 17% at 60 fps, so the camera trails smoothly instead of snapping.
        transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * 10);

    }

    public void SetFollowPlayer()
    {
        // Only the mode changes here; followTarget is refreshed from the player on the next
        // Update.
        state = 0;
    }
    public void SetTarget(Transform target)
    {
        state = 1;
        // In state 1, Update no longer overwrites followTarget, so this transform is kept until
        // SetFollowPlayer is called.
        followTarget = target;
    }

    /// <summary>
    /// Align With Player Immediate
    /// </summary>
    public void AlignWithPlayer()
    {
        transform.rotation = Quaternion.Euler(eu);
        transform.position = MonoSingleton<PlayerManager>.Instance.currentPlayer.transform.position + offsetPos;
    }

    /// <summary>
    /// Align With Target Immediate
    /// </summary>
    public void AlignWithTarget()
    {
        if (!followTarget)
        {
            return;
        }
        transform.rotation = Quaternion.Euler(eu);
        transform.position = followTarget.transform.position + offsetPos;
    }
}
