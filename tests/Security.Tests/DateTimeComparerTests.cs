/*
 * Checks that clsDateTime, used through IDates, splits the span between StartDate and EndDate into
 * whole years, then whole months, then leftover days, returned as strings through out parameters.
 * The current culture is switched while CompareDates runs and is restored afterwards.
 */
using System;
using System.Globalization;
using DateTimeComparer;
using Xunit;

namespace Security.Tests
{
    public class DateTimeComparerTests
    {
        /// <summary>
        /// Rows are start, end and expected years, months and days. For example, 2020-01-15 to
        /// 2023-01-10 gives 2 years to 2022-01-15, 11 months to 2022-12-15, then 16 days to Dec 31
        /// plus 10, so 26. The last row expects zeros, not an error, when the end comes before the
        /// start.
        /// </summary>
        [Theory]
        [InlineData("2020-01-15", "2020-01-15", "0", "0", "0")]
        [InlineData("2020-01-15", "2020-01-20", "0", "0", "5")]
        [InlineData("2020-01-15", "2020-03-15", "0", "2", "0")]
        [InlineData("2020-01-15", "2020-03-20", "0", "2", "5")]
        [InlineData("2020-01-31", "2020-04-10", "0", "2", "10")]
        [InlineData("2020-01-15", "2023-01-15", "3", "0", "0")]
        [InlineData("2020-01-15", "2023-03-15", "3", "2", "0")]
        [InlineData("2020-03-15", "2023-01-15", "2", "10", "0")]
        [InlineData("1990-05-10", "2026-12-14", "36", "7", "4")]
        [InlineData("2020-01-15", "2023-01-20", "3", "0", "5")]
        [InlineData("2020-01-15", "2023-01-10", "2", "11", "26")]
        [InlineData("2020-02-29", "2021-02-28", "1", "0", "0")]
        [InlineData("2020-01-15", "2023-03-10", "3", "1", "23")]
        [InlineData("2020-03-15", "2023-01-20", "2", "10", "5")]
        [InlineData("2020-11-20", "2021-02-25", "0", "3", "5")]
        [InlineData("2020-03-15", "2023-01-10", "2", "9", "26")]
        [InlineData("2020-12-31", "2021-01-01", "0", "0", "1")]
        [InlineData("2020-05-20", "2020-03-10", "0", "0", "0")]
        public void CompareDates_GivesWholeYearsThenMonthsThenDays(string strStart, string strEnd, string strYearWanted, string strMonthWanted, string strDayWanted)
        {
            string strMonth;
            string strDay;
            string strYear;
            IDates objDates = new clsDateTime();
            // The ISO-style strings are parsed before the culture changes, so the dates are the
            // same in any culture.
            objDates.StartDate = DateTime.Parse(strStart);
            objDates.EndDate = DateTime.Parse(strEnd);
            // The original culture is saved so the finally block can restore it even when the
            // assertion fails.
            CultureInfo objCulture = CultureInfo.CurrentCulture;
            // A day-first culture, which the counts must not depend on.
            CultureInfo.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                Assert.True(objDates.CompareDates(out strMonth, out strDay, out strYear));
            }
            finally
            {
                CultureInfo.CurrentCulture = objCulture;
            }
            // Whole arrays are compared so a failure shows all three counts at once.
            Assert.Equal(new[] { strYearWanted, strMonthWanted, strDayWanted }, new[] { strYear, strMonth, strDay });
        }
    }
}
