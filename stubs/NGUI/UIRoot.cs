// Stand-in for NGUI's UIRoot: the virtual screen height of the UI.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}
