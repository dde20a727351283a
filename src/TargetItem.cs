using UnityEngine;

/// <summary>
/// Marks a collider as a placement target of a given TargetStyle.
/// </summary>
public class TargetItem : MonoBehaviour
{
    public TargetStyle MyStyle;
}
