using UnityEngine;

/// <summary>
/// Two placement target kinds: ItemCheck snaps items onto 香炉 and fits them within 桌子's bounds.
/// </summary>
public enum TargetStyle
{
    香炉,
    桌子
}
