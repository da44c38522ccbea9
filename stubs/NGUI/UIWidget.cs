// Stand-in for NGUI's UIWidget: keeps alpha and size (no drawing).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        Left
    }

    public float alpha = 1f;
    public int width = 100;
    public int height = 100;

    public Vector2 localSize
    {
        get { return new Vector2(width, height); }
    }

    public void Invalidate(bool includeChildren)
    {
    }
}
