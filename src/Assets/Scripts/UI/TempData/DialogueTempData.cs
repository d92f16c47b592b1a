/*
 * Shows random speech bubbles over the player or the nearest monster. Each method passes a random
 * roll, picks a random line from the asset loaded in Init by type and role, and shows it over the
 * speaker. The fight variants return whether a bubble appeared. Init must run first, since every
 * method reads that asset.
 */
using UnityEngine;
public class DialogueTempData
{
    private DialogueItemDatas dialogueItemDatas;

    public void Init()
    {
        dialogueItemDatas = Resources.Load<DialogueItemDatas>("Data/DialogueItemDatas");
    }

    public void ShowSuccessDialogue()
    {
        // Rolls above 15 out of 0–100 skip, so about 15% of calls go on.
        if (UnityEngine.Random.Range(0f, 100f) > 15)
        {
            return;
        }
        var dialogue = dialogueItemDatas.GetRandomItemData(x => x.type == 1 && x.role == 1);
        if (dialogue == null)
        {
            return;
        }
        MonoSingleton<UIManager>.GetSingleton().ShowDialog(MonoSingleton<PlayerManager>.Instance.currentPlayer, dialogue.content, 6);
    }

    public bool ShowPlayerFightDialogue()
    {
        if (UnityEngine.Random.Range(0f, 100f) > 15)
        {
            return false;
        }
        var dialogue = dialogueItemDatas.GetRandomItemData(x => x.type == 2 && x.role == 1);
        if (dialogue == null)
        {
            return false;
        }
        MonoSingleton<UIManager>.GetSingleton().ShowDialog(MonoSingleton<PlayerManager>.Instance.currentPlayer, dialogue.content, 3);
        return true;
    }

    public bool ShowMonsterFightDialogue()
    {
        if (UnityEngine.Random.Range(0f, 100f) > 15)
        {
            return false;
        }
        var dialogue = dialogueItemDatas.GetRandomItemData(x => x.type == 2 && x.role == 2);
        if (dialogue == null)
        {
            return false;
        }
        var monster = MonoSingleton<MonsterManager>.Instance.GetNearstMonster(MonoSingleton<PlayerManager>.Instance.currentPlayer.transform.position);
        // With no monster in the tuple's first item, there is no bubble and the method returns
        // false, even though the roll and the pick succeeded.
        if (!monster.Item1)
            return false;
        MonoSingleton<UIManager>.GetSingleton().ShowDialog(monster.Item1.GetComponent<Actor>(), dialogue.content, 3);
        return true;
    }
}
