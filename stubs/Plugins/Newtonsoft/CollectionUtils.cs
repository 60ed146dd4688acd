// Newtonsoft.Json's CollectionUtils is internal in the NuGet package; the code calls its IndexOf.
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    public static class CollectionUtils
    {
        public static int IndexOf<T>(IEnumerable<T> collection, Func<T, bool> predicate)
        {
            int index = 0;
            foreach (var value in collection)
            {
                if (predicate(value)) return index;
                index++;
            }
            return -1;
        }
    }
}
