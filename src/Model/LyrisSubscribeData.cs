/*
 * Holds the per-list result entries of a subscribe response's data.
 */
using System.Collections.Generic;

namespace Model
{
    public class LyrisSubscribeData
    {
        public List<LyrisSubscribeDataResult> results;
    }
}
