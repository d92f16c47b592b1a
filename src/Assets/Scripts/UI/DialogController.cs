using UnityEngine;

/// <summary>
/// 对话气泡管理(挂在DialogGroup上)
/// </summary>
public class DialogController : MonoBehaviour
{
    [Header("对话气泡预制")]
    public GameObject DialogItemPre;

    /// <summary>
    /// 角色头顶显示对话
    /// </summary>
    public DialogItem ShowDialogItem(Actor actor, string text)
    {
        // No expression is shown, since SetData hides all of them.
        DialogItem item = GetDialogItem();
        item.SetData(actor.gameObject, text);
        return item;
    }

    /// <summary>
    /// 物体头顶显示带表情的对话
    /// </summary>
    public DialogItem ShowDialogItem(GameObject target, DialogExpressionType expression, string text)
    {
        DialogItem item = GetDialogItem();
        item.SetData(target, text);
        item.SetExpression(expression);
        return item;
    }

    /// <summary>
    /// 物体头顶显示带表情的对话，duration后消失
    /// </summary>
    public DialogItem ShowDialogItem(GameObject target, DialogExpressionType expression, string text, float duration)
    {
        DialogItem item = ShowDialogItem(target, expression, text);
        item.Show(duration);
        return item;
    }

    /// <summary>
    /// 清理所有对话
    /// </summary>
    public void ClearDialog()
    {
        // Bubbles are only deactivated, so they stay children and GetDialogItem reuses them.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    //从池中取或新建
    private DialogItem GetDialogItem()
    {
        // Reuses the first inactive child; a new bubble is instantiated only when every existing
        // child is active.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeSelf)
            {
                transform.GetChild(i).gameObject.SetActive(true);
                return transform.GetChild(i).GetComponent<DialogItem>();
            }
        }
        GameObject go = Instantiate(DialogItemPre, transform);
        go.SetActive(true);
        return go.GetComponent<DialogItem>();
    }
}
