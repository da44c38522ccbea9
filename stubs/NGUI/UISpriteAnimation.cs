// Stand-in for NGUI's UISpriteAnimation: keeps the index of the frame it shows.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    public int frameIndex { get; private set; }

    public void ResetToBeginning()
    {
        frameIndex = 0;
    }
}
