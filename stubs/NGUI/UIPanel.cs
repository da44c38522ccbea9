// Stand-in for NGUI's UIPanel: the size of the virtual screen it shows.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    // (manualHeight * Screen.width / Screen.height, manualHeight) of the first UIRoot in the parents, else the first found.
    public Vector2 GetViewSize()
    {
        UIRoot root = null;
        for (Transform t = transform; t != null && root == null; t = t.parent)
            root = t.GetComponent<UIRoot>();
        if (root == null)
            root = (UIRoot)Object.FindObjectOfType(typeof(UIRoot));
        float height = root != null ? root.manualHeight : Screen.height;
        return new Vector2(height * Screen.width / Screen.height, height);
    }
}
