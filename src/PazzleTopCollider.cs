/*
 * Fixed drop target with its own slot number. When a PazzleBlock is dragged over it, it finds the
 * block named for that slot and asks that block to swap with the moving block, whose slot comes
 * from PazzeleManager. Objects without PazzleBlock in their names, and drags where both slots
 * match, are ignored.
 */
using UnityEngine;

public class PazzleTopCollider : MonoBehaviour
{
    [SerializeField] private int collider_num;

    void OnDragOver (GameObject draggedObject)
    {
        if (draggedObject.name.IndexOf("PazzleBlock") == -1)
        {
            return;
        }

        int set_collider_num = collider_num;    //ドロップされた物のポジション
        int move_position_no = PazzeleManager.Instance.GetMovePositionNo();     //動かしているポジション

        if (set_collider_num == move_position_no)
        {
            return;
        }

        //それぞれのpazzleBlockを取得
        GameObject top_object = GameObject.Find("PazzleBlock_" + set_collider_num.ToString());
        PazzleBlock script_top = top_object.GetComponent<PazzleBlock>();

        // The moving block is found by the slot PazzleBlock last recorded through
        // SetMovePositionNo.
        GameObject move_object = GameObject.Find("PazzleBlock_" + move_position_no.ToString());

        script_top.ChangePazzleBlickPosition(set_collider_num, move_position_no, move_object);
    }
}
