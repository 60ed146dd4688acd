/*
 * Looks up id in a non-generic dictionary and casts the value to T, returning default(T) when the
 * dictionary is null or lacks the key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils.Extensions
{
    public static class DictExtensions
    {
        public static T GetValueOrReturnNull<T>(this IDictionary dict, object id)
        {
            T result = default(T);
            if (dict != null)
            {
                if (dict.Contains(id) == true)
                {
                    result = (T)dict[id];
                }
            }
            return result;
        }
    }
}
