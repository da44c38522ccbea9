// Stand-in for NGUI's UICenterOnChild: moves the object it sits on so that a child of it is at the
// centre of the panel (the origin of this object's parent), then reports that child.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;

    public void CenterOn(Transform target)
    {
        if (target == null)
            return;
        Vector3 p = PositionInParent(target);
        Vector3 lp = transform.localPosition;
        transform.localPosition = new Vector3(lp.x - p.x, lp.y - p.y, lp.z);
        if (onCenter != null)
            onCenter(target.gameObject);
    }

    // Centres the active child nearest the centre.
    public void Recenter()
    {
        Transform nearest = null;
        float best = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
                continue;
            Vector3 p = PositionInParent(child);
            float d = p.x * p.x + p.y * p.y;
            if (d < best)
            {
                best = d;
                nearest = child;
            }
        }
        if (nearest != null)
            CenterOn(nearest);
    }

    // Where the target is, in the space of this object's parent (whose origin is the centre).
    private Vector3 PositionInParent(Transform target)
    {
        Transform parent = transform.parent;
        return parent != null ? parent.InverseTransformPoint(target.position) : target.position;
    }
}
