// Stand-in for NGUI's EventDelegate: a callback (a C# delegate, or a method named on a target script) kept in lists such as UIInput.onChange.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    // Set in a view (the inspector's part): the script and the name of its method to call.
    public MonoBehaviour target;
    public string methodName;

    [NonSerialized]
    private Callback mCallback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return;
        }
        if (target == null || string.IsNullOrEmpty(methodName))
        {
            return;
        }
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null)
            {
                m.Invoke(target, null);
                return;
            }
        }
        Debug.LogError("EventDelegate: no method " + methodName + " on " + target.GetType().Name);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        // A callback may change the list, so run over a copy.
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    public static void Add(List<EventDelegate> list, Callback call)
    {
        list.Add(new EventDelegate(call));
    }
}
