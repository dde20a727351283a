/*
 * Two hand sides; ItemCheck uses them to pick which named child to attach to.
 */
using UnityEngine;

public enum HandStyle
{
    左手,
    右手
}
