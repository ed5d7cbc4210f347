/*
 * Decides whether a log reading passes two optional checks: a time range on when it was received,
 * and a per-recipient set of allowed inputs. Both checks are fixed when the filter is constructed.
 */
using CALLEMEX.Common.Data;
using System;
using System.Collections.Generic;

namespace CALLEMEX.JalviRen.Data
{
    class DataFilter
    {
        bool filterPeriod;
        bool filterSource;

        TimeRange dateFilter;
        /// <summary>
        /// Maps a recipient to the input numbers allowed for it. When the source check is on, a
        /// recipient with no entry has none of its readings pass.
        /// </summary>
        Dictionary<uint, HashSet<byte>> sourceFilter;

        internal DataFilter(bool filterPeriod, TimeRange dateFilter, bool filterSource, Dictionary<uint, HashSet<byte>> sourceFilter) 
        {
            this.filterPeriod = filterPeriod;
            this.dateFilter = dateFilter;
            this.filterSource = filterSource;
            this.sourceFilter = sourceFilter;
        }

        internal bool Filter(LogReading logReading)
        {
            bool ret = true;

            // A reading passes only if every enabled check passes, so with both flags off every
            // reading passes. The source lookup is skipped once the period check has failed.
            if (filterPeriod)
            {
                ret = ret && dateFilter.Contains(logReading.Received);
            }

            if (ret && filterSource)
            {
                HashSet<byte> inputs = null;
                ret = ret && sourceFilter.TryGetValue(logReading.Recipient, out inputs) && inputs.Contains(logReading.Input);
            }

            return ret;
        }
    }
}
