/*
 * Describes a level piece through anchor transforms: an entry (anchor00), an exit (anchor01),
 * pause and end markers, and monster centres, all drawn as editor gizmos. GetNextBlockPos places a
 * following block so that its anchor00 sits exactly on this block's anchor01.
 */
using System.Collections.Generic;
using UnityEngine;

public class Block : MonoBehaviour
{
    public Transform anchor00;

    public Transform anchor01;

    [Space]
    public Transform pauseAnchor;

    public Transform endAnchor;

    [Space]
    public List<MonsterAnchor> monsterAnchor;

    [System.Serializable]
    public class MonsterAnchor
    {
        public Transform centerAnchor;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;

        Gizmos.DrawWireSphere(anchor00.position, 0.2f);
        Gizmos.DrawSphere(pauseAnchor.position, 0.2f);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(anchor01.position, 0.2f);
        Gizmos.DrawSphere(endAnchor.position, 0.2f);

        Gizmos.color = Color.red;

        foreach (var monster in monsterAnchor)
        {
            Gizmos.DrawWireSphere(monster.centerAnchor.position, 1.0f);
        }

    }

    public Vector3 GetNextBlockPos(Block nextBlock)
    {
        Vector3 pos = anchor01.position;
        // Example: nextBlock's root at (0,0,0) with anchor00 at (0,0,-5) gives an offset of
        // (0,0,5), so adding it to anchor01 puts the root 5 ahead and the entry anchor on the
        // exit.
        Vector3 offset = nextBlock.transform.position - nextBlock.anchor00.position;

        return pos + offset;
    }
}
