/*
 * ScriptableObject list that objects register into; Add skips items already present, Remove skips
 * absent ones.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class RuntimeSet<T> : ScriptableObject
{
    public List<T> Items = new List<T>();

    public void Add(T thing)
    {
        if (!Items.Contains(thing))
        {
            Items.Add(thing);
        }
    }

    public void Remove(T thing)
    {
        if (Items.Contains(thing))
        {
            Items.Remove(thing);
        }
    }
}
