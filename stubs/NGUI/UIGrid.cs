// Stand-in for NGUI's UIGrid: lays its active children out in one row, cellWidth apart.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    // One row starting at the grid's origin: Left is the only pivot the game uses.
    public UIWidget.Pivot pivot = UIWidget.Pivot.Left;

    public void Reposition()
    {
        int x = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
                continue;
            child.localPosition = new Vector3(cellWidth * x, 0f, child.localPosition.z);
            x++;
        }
    }

    public void AddChild(Transform trans)
    {
        if (trans == null)
            return;
        if (trans.parent != transform)
            trans.parent = transform;
        Reposition();
    }
}
