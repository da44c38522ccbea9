// Stand-in for NGUI's UICamera: the camera that handles the current UI event (set by the host).
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static Camera currentCamera { get; set; }
}
