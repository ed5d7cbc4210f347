using System;
using System.Collections.Generic;

namespace CALLEMEX.Common.Util
{
    /// <summary>
    /// Extension methods for text shown to the user.
    /// </summary>
    public static class ExtensionMethods
    {
        #region TimeSpan

        /// <summary>
        /// Writes the span in words, e.g. "5 seconds" or "1 day, 2 hours, 30 minutes". Spans of a
        /// second or more leave out the milliseconds; shorter ones are given in milliseconds.
        /// </summary>
        public static string UserFriendlyString(this TimeSpan span)
        {
            TimeSpan length = span.Duration();
            string sign = (span < TimeSpan.Zero) ? "-" : "";

            if (length < TimeSpan.FromSeconds(1))
                return sign + Count(length.Milliseconds, "millisecond");

            List<string> parts = new List<string>();
            if (length.Days > 0) parts.Add(Count(length.Days, "day"));
            if (length.Hours > 0) parts.Add(Count(length.Hours, "hour"));
            if (length.Minutes > 0) parts.Add(Count(length.Minutes, "minute"));
            if (length.Seconds > 0) parts.Add(Count(length.Seconds, "second"));
            return sign + string.Join(", ", parts.ToArray());
        }

        /// <summary>
        /// "1 unit" or "n units".
        /// </summary>
        private static string Count(int count, string unit)
        {
            return string.Format("{0} {1}{2}", count, unit, (count == 1) ? "" : "s");
        }

        #endregion

        #region String

        /// <summary>
        /// Tells whether the text begins with a vowel, to choose between "a" and "an".
        /// </summary>
        public static bool StartsWithVowel(this string text)
        {
            return text.Length > 0 && "aeiouAEIOU".IndexOf(text[0]) >= 0;
        }

        #endregion
    }
}
