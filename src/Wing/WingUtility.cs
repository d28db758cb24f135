/*
 * Static helpers for unique strings, random list picks and week numbers. The week-number helpers
 * follow the current culture's week rules, while FirstDateOfWeekISO8601 uses fixed ISO rules.
 */
using System;
using OBNONO.Utility;
using System.Globalization;
using System.Collections.Generic;

namespace Wing
{
    public static class WingUtility
    {
        static System.Object syncRoot = new System.Object();

        static int counting = 0;

        /// <summary>
        /// Returns the base-26 UTC timestamp followed by a base-26 counter that wraps from 999999
        /// to 0. The lock stops two callers from reading the same counter value.
        /// </summary>
        public static string GetSimpleUniqueString()
        {
            lock (syncRoot)
            {
                string uid = "";

                DateTime dt = DateTime.UtcNow;
                uid = BaseConverter.ToBase26(dt.ToBinary());

                counting = (counting + 1) % 1000000;


                uid += BaseConverter.ToBase26(counting);

                return uid;
            }
        }

        public static string GetGuid()
        {
            return System.Guid.NewGuid().ToString();
        }

        static System.Random rand = new System.Random();

        /// <summary>
        /// Throws if listObj is not a List&lt;T&gt; or if the list is empty, since Next(0, Count)
        /// yields an index from 0 to Count-1.
        /// </summary>
        public static T GetObjectRandomFromList<T>(object listObj)
        {
            List<T> list = (List<T>)listObj;
            int rnd = rand.Next(0, list.Count);

            return list[rnd];
        }

        public static int GetThisWeekNumber()
        {
            DateTimeFormatInfo dateInfo = System.Globalization.DateTimeFormatInfo.CurrentInfo;

            int week = dateInfo.Calendar.GetWeekOfYear(DateTime.UtcNow, dateInfo.CalendarWeekRule, dateInfo.FirstDayOfWeek);
            return week;
        }

        public static int GetWeekNumerByDateTime(DateTime dt)
        {
            DateTimeFormatInfo dateInfo = System.Globalization.DateTimeFormatInfo.CurrentInfo;

            int week = dateInfo.Calendar.GetWeekOfYear(dt, dateInfo.CalendarWeekRule, dateInfo.FirstDayOfWeek);
            return week;
        }

        /// <summary>
        /// Takes the Thursday of the week that holds January 1, adds whole weeks and steps back
        /// three days to land on a Monday. If January 1 is a Tuesday, the offset is 4 - 2 = 2 and
        /// that Thursday is week 1, so weekNum drops by one. If January 1 is a Friday, the Thursday
        /// falls in the prior year and week 1 starts on the next Monday.
        /// </summary>
        public static DateTime FirstDateOfWeekISO8601(int year, int weekOfYear)
        {
            DateTime jan1 = new DateTime(year, 1, 1);
            int daysOffset = DayOfWeek.Thursday - jan1.DayOfWeek;
            DateTime firstThursday = jan1.AddDays(daysOffset);
            var cal = CultureInfo.CurrentCulture.Calendar;
            var firstWeek = cal.GetWeekOfYear(firstThursday, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);

            var weekNum = weekOfYear;
            if (firstWeek <= 1)
            {
                weekNum -= 1;
            }
            var result = firstThursday.AddDays(weekNum * 7);
            return result.AddDays(-3);
        }
    }
}
