// Stand-in for NGUI's TweenRotation: tweens the local rotation through Euler angles.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f)
    {
        transform.localRotation = Quaternion.Euler(from + (to - from) * f);
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = comp.transform.localRotation.eulerAngles;
        comp.to = rot.eulerAngles;
        // A zero duration reaches the end rotation only on the next Update here, unlike NGUI,
        // whose Begin applies it at once.
        return comp;
    }
}
