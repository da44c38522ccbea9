// Stand-in for NGUI's EventDelegate: a callback, or a method of a MonoBehaviour called by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback callback;
    private readonly MonoBehaviour target;
    private readonly string methodName;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (callback != null)
        {
            callback();
            return;
        }
        if (target == null || string.IsNullOrEmpty(methodName))
            return;
        MethodInfo method = FindMethod(target.GetType(), methodName);
        if (method == null)
            throw new MissingMethodException(target.GetType().Name, methodName);
        // Each argument gets its declared default, or a zero value for value types, where NGUI
        // passes the parameter values set on the delegate.
        ParameterInfo[] parameters = method.GetParameters();
        object[] args = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            if (parameters[i].HasDefaultValue)
                args[i] = parameters[i].DefaultValue;
            else if (type.IsValueType)
                args[i] = Activator.CreateInstance(type);
        }
        method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    // Private, public and inherited methods; the most derived class first.
    private static MethodInfo FindMethod(Type type, string name)
    {
        for (; type != null; type = type.BaseType)
        {
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name == name)
                    return m;
            }
        }
        return null;
    }

    private bool Matches(Callback call)
    {
        if (callback != null)
            return callback.Equals(call);
        return call != null && ReferenceEquals(call.Target, target) && call.Method.Name == methodName;
    }

    // Runs the delegates in order; one may remove itself or others from the list while it runs.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        // NGUI removes a one-shot delegate from the list after it runs; this stub has no one-shot
        // flag, so every entry stays.
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count)
                    break;
                if (list[i] != del)
                    continue;
            }
            i++;
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
            return null;
        foreach (EventDelegate del in list)
        {
            if (del != null && del.Matches(callback))
                return del;
        }
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
            return false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Matches(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
