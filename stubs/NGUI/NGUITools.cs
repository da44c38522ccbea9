// Stand-in for NGUI's NGUITools: the helpers the game calls.
using UnityEngine;

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null)
            return;
        go.SetActive(state);
    }

    // Both ends included.
    public static int RandomRange(int min, int max)
    {
        return Random.Range(min, max + 1);
    }

    // A copy of the prefab under the parent, at local position zero and scale one, on the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}
