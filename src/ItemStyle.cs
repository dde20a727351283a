/*
 * Two item kinds; GetTarget pairs 香烛 with 香炉 and 酒杯 with 桌子.
 */
using UnityEngine;

public enum ItemStyle
{
    香烛,
    酒杯
}
