/*
 * Plays the opening cutscene. Update scrolls animTarget toward blocks[3] at 10 units/s, and each
 * arrival recycles the first block to the end of the road, so a few blocks give an endless path.
 * Anims drives the story: the camera follows animTarget through five timed dialogue bubbles, then
 * the player is placed on blocks[1] and activated. The camera holds, snaps to the player, and one
 * more line plays. Finally a black screen destroys this object and invokes finishAction. Setting
 * target to 1 stops the recycling and sends animTarget to the last block.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

public class HeadCineatics : MonoBehaviour
{
    public List<Block> blocks;

    public Transform animTarget;

    [Space]

    public Transform dongzhuo;

    public Transform diaochan;

    public Transform soldier00;

    public Transform soldier01;

    [Space]
    public GameObject player;

    int target = 0;

    // Update is called once per frame
    void Update()
    {
        if (target == 0)
        {
            TargetMoving();
        }
        else
        {
            LastTargetMoving();
        }

    }

    private void TargetMoving()
    {
        animTarget.transform.position = Vector3.MoveTowards(animTarget.transform.position, blocks[3].transform.position, Time.deltaTime * 10);

        // Exact equality works because MoveTowards returns the goal on arrival. After recycling,
        // blocks[3] is a block further ahead, so movement resumes next frame.
        if (animTarget.transform.position ==
        blocks[3].transform.position)
        {
            UpdateSwitchBlocks();
        }
    }

    private void LastTargetMoving()
    {
        animTarget.transform.position = Vector3.MoveTowards(animTarget.transform.position, blocks[blocks.Count - 1].transform.position, Time.deltaTime * 10);
    }

    private void UpdateSwitchBlocks()
    {
        var firstBlock = blocks[0];
        // The new position is computed from the last block's exit before the list is reordered.
        // With [A,B,C,D], A is placed after D and the list becomes [B,C,D,A].
        blocks[0].transform.position = blocks[blocks.Count - 1].GetNextBlockPos(blocks[0]);

        blocks.RemoveAt(0);
        blocks.Add(firstBlock);
    }
    public void StartAnims(UnityEngine.Events.UnityAction finishAction)
    {
        StartCoroutine(Anims(finishAction));
    }

    private IEnumerator Anims(UnityEngine.Events.UnityAction finishAction)
    {

        Camera.main.GetComponent<CameraController>().SetTarget(animTarget);

        Debug.Log("播放董卓对话，持续两秒");

        MonoSingleton<UIManager>.GetSingleton().ShowDialog(dongzhuo.gameObject, DialogExpressionType.HaoSe, "(ﾉ)`ω´(ヾ)貂蝉你可逃不出我的魔掌了。呲溜，嘿嘿嘿。", 3.5f);

        yield return new WaitForSeconds(3.5f);

        Debug.Log("播放貂蝉对话，持续两秒");

        MonoSingleton<UIManager>.GetSingleton().ShowDialog(diaochan.gameObject, DialogExpressionType.QiuJiu, "o(>﹏<)o不要啊，快放了我！谁来救救我啊？", 3.5f);

        yield return new WaitForSeconds(3.5f);

        Debug.Log("播放董卓对话，持续两秒");

        MonoSingleton<UIManager>.GetSingleton().ShowDialog(dongzhuo.gameObject, DialogExpressionType.YanSu, "(ꐦ•̀ω•)嗯？你喊破嗓子也不会有人来救你的。你越叫唤我越激动，哈哈哈哈，只有我才配得上你这国色天香的美人儿", 3.5f);

        yield return new WaitForSeconds(3.5f);

        MonoSingleton<UIManager>.GetSingleton().ShowDialog(soldier00.gameObject, DialogExpressionType.Fuhe, "就是就是，只有董卓大人才配的上你。", 3.5f);

        yield return new WaitForSeconds(3.5f);

        MonoSingleton<UIManager>.GetSingleton().ShowDialog(soldier01.gameObject, DialogExpressionType.Fuhe, "敢来挑战董卓大人的人的脑子是被电梯夹过了吗？还不止一次吗？哈哈哈。", 3.5f);

        Debug.Log("播放小兵对话，持续两秒");

        yield return new WaitForSeconds(3.5f);

        Debug.Log("停止镜头");
        // Switching target stops block recycling; from now on animTarget eases toward the final
        // block in the list.
        target = 1;
        player.transform.position = blocks[1].transform.position;
        player.SetActive(true);

        // isStop holds the camera still for one second while its target switches to the player;
        // AlignWithTarget then snaps it over instead of lerping across the gap.
        Camera.main.GetComponent<CameraController>().isStop = true;
        Camera.main.GetComponent<CameraController>().SetTarget(player.transform);

        yield return new WaitForSeconds(1);

        Debug.Log("镜头移动向主角");
        Camera.main.GetComponent<CameraController>().AlignWithTarget();
        Camera.main.GetComponent<CameraController>().isStop = false;

        yield return new WaitForSeconds(1.5f);

        Debug.Log("播放主角对话，持续两秒");
        MonoSingleton<UIManager>.GetSingleton().ShowDialog(player, DialogExpressionType.YingYong, "住手！树不要皮，必死无疑；人不要脸，天下无敌。董卓老贼，你的智商跟地瓜他祖上一个档次，有上限无下限。我今天就来灭了你这老贼。", 4f);

        // The wait lasts one second longer than the 4-second bubble before the camera returns to
        // following the player.
        yield return new WaitForSeconds(5f);

        Camera.main.GetComponent<CameraController>().SetFollowPlayer();

        // The first callback removes this cutscene object and hands control to finishAction; the
        // second callback does nothing.
        MonoSingleton<UIManager>.Instance.ShowBlackScreen(0.5f, () =>
        {
            GameObject.Destroy(gameObject);
            finishAction.Invoke();
        }, () => { }, 0.5f);
    }
}
