/*
 * Lets an item be picked up and set down by collision alone. When a free hand (a FingerCheck)
 * touches a free item, the item is parented under a named thumb child of that hand at a configured
 * local pose, and both are marked as held. When the held item touches a TargetItem whose kind
 * GetTarget accepts, the item detaches and is placed. On 桌子 it is shifted so its x and z bounds
 * fall inside the table's, and on 香炉 it snaps to TargetPosition. Both flags are then cleared, so
 * the same hand and item can pick up again.
 */
using UnityEngine;

public class ItemCheck : MonoBehaviour
{
    public ItemStyle MyStyle;
    /// <summary>
    /// True while held; together with the hand's own flag, it stops a second hand from grabbing
    /// this item.
    /// </summary>
    public bool IsPickUp;
    /// <summary>
    /// Hand stored at pickup, so placement can clear that hand's flag later.
    /// </summary>
    private FingerCheck m_Hand;
    //左手
    public Vector3 LeftPosition;
    public Vector3 LeftRot;
    //右手
    public Vector3 RightPosition;
    public Vector3 RightRot;
    //目标位置
    public Vector3 TargetPosition;
    public Vector3 TargetRot;

    /// <summary>
    /// The item's own box collider, whose world bounds are compared with the table's bounds during
    /// placement.
    /// </summary>
    private BoxCollider m_Collider;
    void Awake()
    {
        m_Collider = GetComponent<BoxCollider>();
    }

    void OnCollisionEnter(Collision _Col)
    {
        FingerCheck _TempHand = _Col.transform.GetComponent<FingerCheck>();
        // Pickup needs a FingerCheck on the collider, with neither that hand nor this item already
        // holding something.
        if (_TempHand != null && !_TempHand.IsPickUp && !IsPickUp)
        {
            //捡起物品
            switch (_TempHand.MyStyle)
            {
                case HandStyle.右手:
                    // The thumb is looked up by name among the direct children of the hand
                    // collider's parent. The local pose below is then applied relative to that
                    // thumb.
                    this.transform.parent = _Col.transform.parent.FindChild("Character1_RightHandThumb1");
                    this.transform.localPosition = RightPosition;
                    this.transform.localEulerAngles = RightRot;
                    break;
                case HandStyle.左手:
                    this.transform.parent = _Col.transform.parent.FindChild("LeftHandThumb1");
                    this.transform.localPosition = LeftPosition;
                    this.transform.localEulerAngles = LeftRot;
                    break;
            }
            m_Hand = _TempHand;
            IsPickUp = m_Hand.IsPickUp = true;
        }

        TargetItem _Target = _Col.transform.GetComponent<TargetItem>();
        // Placement runs only while the item is held, and only on a target kind that GetTarget
        // pairs with this item.
        if (_Target != null && IsPickUp && GetTarget(_Target.MyStyle))
        {
            // Detaching first stops the item from following the hand once it is placed.
            this.transform.parent = null;

            if (_Target.MyStyle == TargetStyle.桌子)
            {
                this.transform.localEulerAngles = TargetRot;
                // Both bounds are copied before any move, so the z checks use the x and z extents
                // from before the x shift.
                Bounds _MyBounds = m_Collider.bounds;
                Bounds _TargetBounds = _Col.collider.bounds;

                //左右移动
                if (_TargetBounds.center.x < _MyBounds.center.x)
                {
                    // The item's right edge sticks past the table's right edge, so the item moves
                    // left by the overhang. Example: item center 5, size 2 (right edge 6), table
                    // center 3, size 4 (right edge 5), so the item moves 1 to the left.
                    if (_TargetBounds.center.x + _TargetBounds.size.x / 2 < _MyBounds.center.x + _MyBounds.size.x / 2)
                    {                        
                        this.transform.position = this.transform.position - new Vector3((_MyBounds.center.x+_MyBounds.size.x/2)-(_TargetBounds.center.x + _TargetBounds.size.x / 2), 0, 0);
                    }
                }
                if (_TargetBounds.center.x > _MyBounds.center.x )
                {
                    // Mirror case: the item's left edge sticks out past the table's left edge, so
                    // the item moves right by that overhang.
                    if (_TargetBounds.center.x - _TargetBounds.size.x / 2 > _MyBounds.center.x - _MyBounds.size.x / 2)
                    {
                       this.transform.position = this.transform.position + new Vector3((_TargetBounds.center.x - _TargetBounds.size.x / 2)-(_MyBounds.center.x- _MyBounds.size.x/2), 0, 0);
                    }
                }
                //前后移动
                if (_TargetBounds.center.z > _MyBounds.center.z)
                {
                    if (_TargetBounds.center.z - _TargetBounds.size.z / 2 > _MyBounds.center.z - _MyBounds.size.z / 2)
                    {
                        this.transform.position = this.transform.position + new Vector3(0, 0, (_TargetBounds.center.z - _TargetBounds.size.z / 2) - (_MyBounds.center.z - _MyBounds.size.z / 2));
                    }
                }
                if (_TargetBounds.center.z < _MyBounds.center.z)
                {
                    if (_TargetBounds.center.z + _TargetBounds.size.z / 2 < _MyBounds.center.z + _MyBounds.size.z / 2)
                    {
                        this.transform.position = this.transform.position - new Vector3(0, 0, (_MyBounds.center.z + _MyBounds.size.z / 2) - (_TargetBounds.center.z + _TargetBounds.size.z / 2));
                    }
                }
                // Height always comes from TargetPosition.y, whatever height the collision
                // happened at.
                transform.position = new Vector3(transform.position.x, TargetPosition.y, transform.position.z);
                this.transform.localEulerAngles = TargetRot;
            }
            else if (_Target.MyStyle == TargetStyle.香炉)
            {
                this.transform.position = TargetPosition;
                this.transform.localEulerAngles = TargetRot;
            }
            // Frees the hand and the item, so each can be taken again.
            IsPickUp = m_Hand.IsPickUp = false;
        }

    }

    /// <summary>
    /// Pairs 香炉 with 香烛 and 桌子 with 酒杯; any other pairing returns false.
    /// </summary>
    bool GetTarget( TargetStyle _TStyle ) 
    {
        switch (_TStyle)
        {
        case TargetStyle.香炉: return MyStyle == ItemStyle.香烛;
        case TargetStyle.桌子: return MyStyle == ItemStyle.酒杯;
        }
        return false;
    }
}
