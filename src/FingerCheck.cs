/*
 * Tags a collider as a left or right hand and records whether it currently holds an item.
 */
using UnityEngine;

public class FingerCheck : MonoBehaviour
{
    public HandStyle MyStyle;
    [HideInInspector]
    public bool IsPickUp;
}
