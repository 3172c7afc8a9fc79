using System;
using System.Globalization;

namespace TVAMS.UTIL
{
    public class DateTimeUtil
    {
        /// <summary>The date and time as the database takes it: "yyyy-MM-dd HH:mm:ss".</summary>
        public static string StandardizeDateTime(DateTime value)
        {
            return value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
