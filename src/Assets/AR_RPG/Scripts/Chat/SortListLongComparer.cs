/*
 * Orders long keys ascending and never reports two keys as equal.
 */
using System.Collections.Generic;

namespace Assets.AR_RPG.Scripts.Chat
{
    public class SortListLongComparer : IComparer<long>
    {
        public int Compare(long x, long y)
        {
            // Equal keys give -1 rather than 0, so a SortedList using this comparer accepts a
            // second entry with the same timestamp instead of throwing on Add.
            if (x > y)
                return 1;
            else
                return -1;
        }
    }
}
