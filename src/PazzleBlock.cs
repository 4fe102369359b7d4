/*
 * Drives one draggable block on a grid of numbered slots shared with PazzeleManager. While the
 * manager reports this block's instance ID as the moving one, FixedUpdate pins the block to the
 * mouse. When the moving block is dragged over another block, ChangePazzleBlickPosition checks
 * that the two slots are adjacent, swaps them in the manager and on both blocks, and tweens the
 * hovered block to its new slot. Releasing tweens the block back to its slot and clears the
 * manager's moving ID.
 */
using UnityEngine;
using System.Collections;

public class PazzleBlock : MonoBehaviour
{
    /// <summary>
    /// Grid slot index; SetPosition also writes it into the object name, and PazzleTopCollider
    /// finds blocks through that name.
    /// </summary>
    [SerializeField] private int position_no;
    private Vector3 position;
    private Vector3 screenToWorldPointPosition;
    /// <summary>
    /// Cached in Start and compared with the manager's moving ID; release passes 0 to clear that
    /// ID.
    /// </summary>
    private int instance_id;
    private UISprite ui_sprite;

    void Awake()
    {
        // Cached in Awake so SetColorImage and the fades have the sprite even if they run before
        // this block's Start.
        ui_sprite = gameObject.GetComponent<UISprite>();
    }

    // Use this for initialization
    void Start ()
    {
        //自分のインスタンスIDを保持しておく
        instance_id = GetInstanceID();

        //登録されたポジションに移動
        PositionMove(true);
	}
	
    /// <summary>
    /// Follows the mouse only while the manager allows moves and the mouse is still down.
    /// </summary>
    void FixedUpdate()
    {
        if (!PazzeleManager.Instance.CanMovePazzle())
        {
            return;
        }

        if (PazzeleManager.Instance.MouseUp())
        {
            return;
        }

        if (instance_id == PazzeleManager.Instance.GetMovePazzleId())
        {
            position = Input.mousePosition;
            // ScreenToWorldPoint takes z as the distance from the camera, so 0.1 places the block
            // just in front of it.
            position.z = 0.1f;

            screenToWorldPointPosition = PazzeleManager.Instance.GetCamera().ScreenToWorldPoint(position);
            gameObject.transform.position = screenToWorldPointPosition;
        }
    }

    /// <summary>
    /// Press registers this block and its slot as the moving pair. Release tweens the block back
    /// with is_start true, so there is no move sound and no ChangeDrop, then clears the pair with
    /// 0, 0.
    /// </summary>
    void OnPress(bool isDown)
    {
        if (isDown)
        {
            PazzeleManager.Instance.StartOperation(instance_id, position_no);
        }
        else
        {
            PositionMove(true);
            PazzeleManager.Instance.StartOperation(0, 0);
        }
    }

    void OnDragOver (GameObject draggedObject)
    {
        if (!PazzeleManager.Instance.CanMovePazzle())
        {
            return;
        }

        if (PazzeleManager.Instance.MouseUp())
        {
            return;
        }

        if (draggedObject.name == "UI Root")    //消えかけの物は反応しない
        {
            return;
        }

        // The moving block itself never starts a swap; only the blocks it passes over do.
        if (instance_id == PazzeleManager.Instance.GetMovePazzleId())
        {
            return;
        }

        PazzleBlock target_pazzle_block_script = draggedObject.GetComponent<PazzleBlock>();

        if (target_pazzle_block_script != null)
        {
            //ドラッグされたブロックのポジションを取得
            int new_position_no = target_pazzle_block_script.GetPosition();

            //元から入れ替えるための関数に飛ばす
            ChangePazzleBlickPosition(position_no, new_position_no, draggedObject);
        }
    }

    /// <summary>
    /// A swap is allowed unconditionally when set_new_position_no is 8–11, 14–17 or 20–23.
    /// Otherwise it needs a slot difference of 1 or 6, or 5 or 7 within the range checks below, on
    /// rows six wide. For example, slots 3 and 4 swap, but 0 and 13 do not. On success the manager
    /// swaps first, then the dragged block, then this block, then the tween and ChangeDrop run.
    /// </summary>
    public void ChangePazzleBlickPosition(int set_position_no, int set_new_position_no, GameObject draggedObject)
    {
        bool is_movement = false;

        // Slots in these three inner ranges bypass every neighbour test.
        if (set_new_position_no >= 8 && set_new_position_no <= 11 ||
            set_new_position_no >= 14 && set_new_position_no <= 17 ||
            set_new_position_no >= 20 && set_new_position_no <= 23
            )
        {
            is_movement = true;
        }
        else
        {
            //右左
            if (set_new_position_no - 1 == set_position_no ||
                set_new_position_no == set_position_no - 1 
                )
            {
                is_movement = true;
            }

            //上下
            if (set_new_position_no - 6 == set_position_no ||
                set_new_position_no == set_position_no - 6 
                )
            {
                is_movement = true;
            }

            //ななめ
            //上左
            if (set_new_position_no > 7 && set_position_no == set_new_position_no - 6 - 1)
            {
                is_movement = true;
            }

            if (set_new_position_no > 6 && set_position_no == set_new_position_no - 6 + 1)
            {
                is_movement = true;
            }

            //下左
            if (set_new_position_no < 25 && set_position_no == set_new_position_no + 6 - 1)
            {
                is_movement = true;
            }

            if (set_new_position_no < 25 && set_position_no == set_new_position_no + 6 + 1)
            {
                is_movement = true;
            }
        }

        // Only this block is tweened; the dragged block keeps following the mouse through
        // FixedUpdate.
        if (is_movement)
        {
            //staticな入れ替え関数
            //参照渡しだと配置に失敗する可能性があるので、int渡し
            PazzeleManager.Instance.ChangePosition(set_position_no, set_new_position_no);

            //入れ替え対象を先に入れ替える
            draggedObject.GetComponent<PazzleBlock>().SetPosition(set_position_no);

            //自分の入れ替え
            SetPosition(set_new_position_no);

            //移動の演出
            PositionMove(false);

            //入れ替わり終わったので、入れ替わった対象の番号を記録しておく
            position_no = set_new_position_no;

            // Records the slot the dragged block now holds, which PazzleTopCollider and later
            // swaps read as the moving position.
            PazzeleManager.Instance.SetMovePositionNo(set_position_no);
        }
    }

    int GetPosition()
    {
        return position_no;
    }

    /// <summary>
    /// Keeps the slot and the object name in step, which is what GameObject.Find("PazzleBlock_" +
    /// n) lookups depend on.
    /// </summary>
    public void SetPosition(int position_id)
    {
        position_no = position_id;
        name = "PazzleBlock_" + position_id; 
    }

    /// <summary>
    /// Colours 1 to 8 map to sprite names; any other value keeps the default heart, the same sprite
    /// as 6.
    /// </summary>
    public void SetColorImage(int color)
    {
        string sprite_name = "heart";

        if (color == 1)
        {
            sprite_name = "white";
        }
        else if (color == 2)
        {
            sprite_name = "blue";
        }
        else if (color == 3)
        {
            sprite_name = "black";
        }
        else if (color == 4)
        {
            sprite_name = "red";
        }
        else if (color == 5)
        {
            sprite_name = "green";
        }
        else if (color == 6)
        {
            sprite_name = "heart";
        }
        else if (color == 7)
        {
            sprite_name = "colorless";
        }
        else if (color == 8)
        {
            sprite_name = "toxin";
        }

        ui_sprite.spriteName = sprite_name;
    }

    /// <summary>
    /// Tweens in local space to position_list[position_no] over 0.25 s, or 0.32 s when hurinaosi is
    /// set. The move sound plays only when is_start and restart_drop are both false, and ChangeDrop
    /// runs whenever is_start is false.
    /// </summary>
    public void PositionMove(bool is_start, bool restart_drop = false, bool hurinaosi = false)
    {
        //ドロップ中だったかしか、move直後でない場合は、アニメーションさせて移動
        if (!is_start && !restart_drop)
        {
            SoundManager.Instance.PlaySE(SoundManager.SE.PAZZLE_MOVE);
        }

        Hashtable args = new Hashtable();
        float time_value = 0.25f;
        if (hurinaosi)
        {
            time_value += 0.07f;
        }
        // position_no must be a valid index into position_list, or the lookup throws.
        args.Add("x", PazzeleManager.Instance.position_list[position_no].x);
        args.Add("y", PazzeleManager.Instance.position_list[position_no].y);
        args.Add("z", 0);
        args.Add("time", time_value);
        args.Add("islocal", true);
        args.Add("easetype", iTween.EaseType.easeOutQuad);
        iTween.MoveTo(gameObject, args);

        //初期時以外で移動し終わった後に、ドロップできるかチェックする
        if (!is_start)
        {
            PazzeleManager.Instance.ChangeDrop();
        }
    }

    /// <summary>
    /// Places the block without a tween at its slot's x but at the y from init_position_list, then
    /// fades it in from alpha 0.
    /// </summary>
    public void InitPositionMove()
    {
        //アニメーションさせないでx軸だけ設定
        Vector3 new_position = new Vector3(PazzeleManager.Instance.position_list[position_no].x, PazzeleManager.Instance.init_position_list[position_no].y, 0);

        gameObject.transform.localPosition = new_position;

        BlockShow();
    }

    /// <summary>
    /// Both fades call SetAlpha through iTween's onupdate, which looks the method up by name on
    /// this object, so SetAlpha must keep that name.
    /// </summary>
    public void BlockShow()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1.0f, "time", 0.25f, "onupdate", "SetAlpha"));
    }

    public void BlockHide()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0.0f, "time", 0.35f, "onupdate", "SetAlpha"));
    }

    private void SetAlpha(float value)
    {
        ui_sprite.alpha = value;
    }
}
