// Stand-in for NGUI's UITweener: the base of the tweens; plays once from `from` to `to` over `duration` seconds.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut
    }

    public Method method = Method.Linear;
    private float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    // 0 at `from`, 1 at `to`.
    private float factor;

    // Moves the target to the point `f` (0..1, after the curve) between `from` and `to`.
    protected abstract void OnUpdate(float f);

    // The tween of type T on the object (added if missing), restarted over `duration`; the caller sets from and to.
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
            comp = go.AddComponent<T>();
        comp.duration = duration;
        comp.factor = 0f;
        comp.enabled = true;
        return comp;
    }

    public void AddOnFinished(EventDelegate.Callback callback)
    {
        EventDelegate.Add(onFinished, callback);
    }

    // Back to `from`, playing again.
    public void ResetToBeginning()
    {
        factor = 0f;
        OnUpdate(0f);
        enabled = true;
    }

    private void Update()
    {
        factor = duration > 0f ? Math.Min(1f, factor + Time.deltaTime / duration) : 1f;
        OnUpdate(Curve(factor));
        if (factor < 1f)
            return;
        // Disabled before the callbacks run, so a callback may restart this tween; they run from a copy.
        enabled = false;
        EventDelegate.Execute(new List<EventDelegate>(onFinished));
    }

    private float Curve(float f)
    {
        if (method == Method.EaseIn)
            return 1f - MathF.Sin(0.5f * MathF.PI * (1f - f));
        if (method == Method.EaseOut)
            return MathF.Sin(0.5f * MathF.PI * f);
        return f;
    }
}
