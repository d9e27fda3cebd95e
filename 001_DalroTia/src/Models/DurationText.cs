using System;

namespace DalroTia.Models
{
    /// <summary>
    /// Writes a duration the way the cards show it: whole days, else hours, else minutes
    /// ("3 jours", "1 heure", "0 minute"); a negative span counts as zero.
    /// </summary>
    internal static class DurationText
    {
        public static string Format(TimeSpan span)
        {
            if (span.TotalDays >= 1)
                return Plural((int)span.TotalDays, "jour");
            if (span.TotalHours >= 1)
                return Plural((int)span.TotalHours, "heure");
            return Plural(Math.Max(0, (int)span.TotalMinutes), "minute");
        }

        private static string Plural(int count, string unit)
        {
            return count + " " + unit + (count > 1 ? "s" : string.Empty);
        }
    }
}
