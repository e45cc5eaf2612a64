/*
 * Rewrites a list of rate plan periods so that every entry covers all weekdays. Periods already
 * flagged for all seven days pass through unchanged. Every other period is split into one-day
 * clones, one for each date whose weekday is flagged. The output keeps the input order, with split
 * days in ascending date order.
 */
using System;
using System.Collections.Generic;
using KajWare.IxvaTo.PluginApiInterface;

namespace PluginRaltaRel
{
    // Class that trnaslate KW RateplanPeriod to single RateplanDay entries for easier processing
    class YieldPreprocessor
    {
        public List<RateplanPeriod> Prepare(List<RateplanPeriod> periods)
        {
            List<RateplanPeriod> convertedPeriods = new List<RateplanPeriod>();

            foreach (RateplanPeriod period in periods)
            {
                // Full-week entries are added as the same object, not as a clone.
                if (IsFullWeek(period))
                {
                    convertedPeriods.Add(period);
                    continue;
                }

                // Both ends of the range are inclusive. If from is after to, no days are produced
                // and the period drops out, as does a period with no weekday flagged.
                for (DateTime t = period.from; t <= period.to; t = t.AddDays(1))
                {
                    if(IsPeriodDaySelected(period, t) == false)
                       continue;

                    RateplanPeriod newPeriod = period.Clone();
                    // Setting every flag makes each one-day clone count as a full week, so running
                    // the output through Prepare again leaves it unchanged.
                    newPeriod.Monday=newPeriod.Tuesday=newPeriod.Wednesday=newPeriod.Thurday=newPeriod.Friday=newPeriod.Sunday=newPeriod.Saturday=true;
                    newPeriod.from = t;
                    newPeriod.to = t;
                    convertedPeriods.Add(newPeriod);
                }
            }
            return convertedPeriods;
        }

        // Check if period has full week selection
        bool IsFullWeek(RateplanPeriod period)
        {
            return (period.Monday == true && period.Tuesday == true && period.Wednesday == true && 
                period.Thurday == true && period.Friday == true && period.Sunday == true && period.Saturday == true);
        }

        // Check if date value is in period
        bool IsPeriodDaySelected(RateplanPeriod period, DateTime date)
        {
            switch(date.DayOfWeek)
            {
                case DayOfWeek.Monday:      return  period.Monday == true;
                case DayOfWeek.Tuesday:     return  period.Tuesday == true;
                case DayOfWeek.Wednesday:   return  period.Wednesday == true;
                case DayOfWeek.Thursday:    return  period.Thurday == true;
                case DayOfWeek.Friday:      return  period.Friday == true;
                case DayOfWeek.Saturday:    return  period.Saturday == true;
                case DayOfWeek.Sunday:      return  period.Sunday == true;
                default: return false;
            }
        }
    }
}
