/*
 * Times are int seconds since 1970-01-01 UTC; a day is the local calendar date as yyyyMMdd.
 */
using System;

namespace com.pelnedor.util
{
    class DateUtil
    {
        public static int getCurTime()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// The local day of time as yyyyMMdd, so any two different days differ.
        /// </summary>
        public static int getDay(int time)
        {
            DateTime day = DateTimeOffset.FromUnixTimeSeconds(time).LocalDateTime;
            return day.Year * 10000 + day.Month * 100 + day.Day;
        }

        public static int getCurrentDay()
        {
            return getDay(getCurTime());
        }
    }
}
