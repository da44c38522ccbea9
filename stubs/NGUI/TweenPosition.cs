// Stand-in for NGUI's TweenPosition: tweens the local position.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f)
    {
        transform.localPosition = from + (to - from) * f;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        // With zero duration NGUI jumps to pos at once, but this stub waits for the next Update.
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.transform.localPosition;
        comp.to = pos;
        return comp;
    }
}
