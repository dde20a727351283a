// Stand-in for NGUI's UILabel, not NGUI: a component whose text the host reads.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
}
