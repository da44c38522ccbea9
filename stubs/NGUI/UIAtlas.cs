// Stand-in for NGUI's UIAtlas: only the replacement atlas it refers to.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public UIAtlas replacement { get; set; }
}
