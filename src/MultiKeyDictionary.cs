/*
 * Two-level dictionary keyed first by T1, then by T2.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    /// <summary>
    /// Reading a missing outer key creates and stores an empty inner dictionary, so this getter
    /// changes the collection; there is no setter.
    /// </summary>
    public Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!base.ContainsKey(key))
            {
                Add(key, new Dictionary<T2, T3>());
            }
            TryGetValue(key, out Dictionary<T2, T3> outvalue);

            return outvalue;
        }
    }

    /// <summary>
    /// Checks both levels without creating anything; a missing outer key returns false.
    /// </summary>
    public bool ContainsKey(T1 key1, T2 key2)
    {
        TryGetValue(key1, out Dictionary<T2, T3> value);
        if (value == null)
        {
            return false;
        }
        return value.ContainsKey(key2);
    }

}
