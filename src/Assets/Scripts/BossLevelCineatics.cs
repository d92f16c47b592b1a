/*
 * Runs two boss-level cutscenes as coroutines. StartAnim00 walks the current player to
 * playerAnchor, pans the camera to cameraAnchor over one second, and plays a timed chain of
 * dialogue bubbles over dongzuo, xiaoBing and the player. It then pans back, snaps animaObj00 to
 * animAnchor and invokes the callback. PlayEndAnim pans to cameraAnchor02, shows a bubble, plays
 * animaObj00's "Move" state, spawns red envelopes, moves animaObj00 to endAnchor and pans back. In
 * both sequences, CameraController stays disabled for the whole run so its Update cannot fight the
 * manual pans; it is re-enabled just before the callback.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using static DialogueItemDatas;

public class BossLevelCineatics : MonoBehaviour
{

    public Transform playerAnchor;

    public Transform animaObj00;

    public Transform cameraAnchor;

    public Transform cameraAnchor02;

    public Transform dongzuo;

    public Transform xiaoBing;

    public Transform endAnchor;

    public Transform animAnchor;


    void Update()
    {
    }

    public void StartAnim00(UnityEngine.Events.UnityAction finishedAction = null)
    {
        MonoSingleton<PlayerManager>.Instance.currentPlayer.GotoTargetPos(playerAnchor.position, () =>
         {
             // The coroutine is started on Game's instance, so its lifetime is tied to that object
             // rather than to this one.
             MonoSingleton<Game>.Instance.StartCoroutine(IEStartAnim00(finishedAction));
         });
    }

    private DialogueItemDatas dialogueItemDatas;

    private IEnumerator IEStartAnim00(UnityAction finishedAction)
    {

        // The dialogue table is loaded here, so it must exist before the GetRandomItemData calls
        // below.
        dialogueItemDatas = Resources.Load<DialogueItemDatas>("Data/DialogueItemDatas");

        yield return new WaitForSeconds(0.1f);

        Camera.main.GetComponent<CameraController>().enabled = false;

        Vector3 originalPos = Camera.main.transform.position;
        Quaternion originalRot = Camera.main.transform.rotation;
        float progress = 0;

        // MoveTowards lands exactly on 1.0, so the != test does end. A step of deltaTime makes the
        // pan last about one second at any frame rate; at 60 fps that is roughly 60 frames.
        while (progress != 1.0f)
        {
            yield return null;
            progress = Mathf.MoveTowards(progress, 1.0f, Time.deltaTime);
            Camera.main.transform.position = Vector3.Lerp(originalPos, cameraAnchor.position, progress);
            Camera.main.transform.rotation = Quaternion.Lerp(originalRot, cameraAnchor.rotation, progress);
        }

        ///董卓对话
        var itemData = dialogueItemDatas.GetRandomItemData((x) =>
        {
            return x.type == 3 && x.role == 3;
        });

        if (itemData != null)
        {
            MonoSingleton<UIManager>.GetSingleton().ShowBossLevelDialog(dongzuo.gameObject, DialogExpressionType.YanSu, itemData.content, 3.5f);
        }

        yield return new WaitForSeconds(3.5f);

        ///小兵
        itemData = dialogueItemDatas.GetRandomItemData((x) =>
        {
            return x.type == 3 && x.role == 4;
        });

        if (itemData != null)
        {
            MonoSingleton<UIManager>.GetSingleton().ShowBossLevelDialog(xiaoBing.gameObject, DialogExpressionType.QiuJiu, itemData.content, 3);
        }

        yield return new WaitForSeconds(3);

        ///主角
        itemData = dialogueItemDatas.GetRandomItemData((x) =>
        {
            return x.type == 3 && x.role == 5;
        });

        if (itemData != null)
        {
            MonoSingleton<UIManager>.GetSingleton().ShowBossLevelDialog(MonoSingleton<PlayerManager>.Instance.currentPlayer.gameObject, DialogExpressionType.QiuJiu, itemData.content, 3);
        }

        yield return new WaitForSeconds(3);

        ///董卓
        MonoSingleton<UIManager>.GetSingleton().ShowBossLevelDialog(dongzuo.gameObject, DialogExpressionType.YanSu, "不识好歹的家伙，老夫就把你交给我的得力干将来干掉你，小的们拦住他！", 3);

        yield return new WaitForSeconds(3);

        ///小兵
        MonoSingleton<UIManager>.GetSingleton().ShowBossLevelDialog(xiaoBing.gameObject, DialogExpressionType.QiuJiu, "遵命", 3);

        yield return new WaitForSeconds(3);

        progress = 0;

        // The reverse pan returns the camera to the position and rotation captured before the
        // cutscene began.
        while (progress != 1.0f)
        {
            yield return null;
            progress = Mathf.MoveTowards(progress, 1.0f, Time.deltaTime);
            Camera.main.transform.position = Vector3.Lerp(cameraAnchor.position, originalPos, progress);
            Camera.main.transform.rotation = Quaternion.Lerp(cameraAnchor.rotation, originalRot, progress);
        }

        Camera.main.GetComponent<CameraController>().enabled = true;

        // animaObj00 is snapped only after the camera is back and its controller is re-enabled.
        animaObj00.position = animAnchor.position;
        animaObj00.rotation = animAnchor.rotation;

        finishedAction?.Invoke();
    }

    public void PlayEndAnim(UnityEngine.Events.UnityAction finishedAction)
    {
        StartCoroutine(GoneAnim00(finishedAction));
    }

    private IEnumerator GoneAnim00(UnityEngine.Events.UnityAction finishedAction)
    {
        yield return null;

        // Disabled for the same reason as in the opening cutscene: CameraController.Update would
        // otherwise overwrite the lerped transform.
        Camera.main.GetComponent<CameraController>().enabled = false;

        Vector3 originalPos = Camera.main.transform.position;
        Quaternion originalRot = Camera.main.transform.rotation;
        float progress = 0;

        while (progress != 1.0f)
        {
            yield return null;
            progress = Mathf.MoveTowards(progress, 1.0f, Time.deltaTime);
            Camera.main.transform.position = Vector3.Lerp(originalPos, cameraAnchor02.position, progress);
            Camera.main.transform.rotation = Quaternion.Lerp(originalRot, cameraAnchor02.rotation, progress);
        }


        MonoSingleton<UIManager>.GetSingleton().ShowBossLevelDialog(dongzuo.gameObject, DialogExpressionType.YanSu, "Σ(ﾟ∀ﾟﾉ)ﾉ！卧槽！", 3);
        /// 董卓 倒地
        animaObj00.GetComponent<Animator>().Play("Move");

        // Six envelopes are spawned at dongzuo's position as the defeat plays.
        MonoSingleton<RedEnvelopeManager>.Instance.GetManyRedEnvelope(dongzuo.transform.position, 6);

        // Exact equality ends the loop because MoveTowards returns the goal itself once it is
        // within one step. The object moves at 5 units/s and turns at up to 200°/s, and only
        // position arrival is waited for.
        while (animaObj00.position != endAnchor.position)
        {
            yield return null;
            animaObj00.transform.position = Vector3.MoveTowards(animaObj00.position, endAnchor.position, Time.deltaTime * 5);
            animaObj00.transform.rotation = Quaternion.RotateTowards(animaObj00.rotation, endAnchor.rotation, Time.deltaTime * 200);
        }

        progress = 0;

        while (progress != 1.0f)
        {
            yield return null;
            progress = Mathf.MoveTowards(progress, 1.0f, Time.deltaTime);
            Camera.main.transform.position = Vector3.Lerp(cameraAnchor02.position, originalPos, progress);
            Camera.main.transform.rotation = Quaternion.Lerp(cameraAnchor02.rotation, originalRot, progress);
        }

        Camera.main.GetComponent<CameraController>().enabled = true;


        // The callback fires only after the camera is restored and its controller is re-enabled.
        finishedAction?.Invoke();
    }

}
