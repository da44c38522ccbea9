// Stand-in for NGUI's TweenScale: tweens the local scale.
using UnityEngine;

public class TweenScale : UITweener
{
    private Vector3 from = Vector3.one;
    private Vector3 to = Vector3.one;

    protected override void OnUpdate(float f)
    {
        transform.localScale = from + (to - from) * f;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        // With zero duration NGUI jumps to scale at once, but this stub waits for the next Update.
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.transform.localScale;
        comp.to = scale;
        return comp;
    }
}
