/*
 * Splits the gap between a start and an end date into year, month and day counts, returned as
 * strings by the explicit IDates.CompareDates implementation. It takes calendar-boundary counts of
 * months, days and years from the Visual Basic DateAndTime helpers and trims the month count to
 * whole months. It then picks a branch by comparing the end date's year, month and day fields with
 * the start's. Branches that need the days left after whole months call CheckDays. Set both dates
 * before comparing; pairs that match no branch, such as an end before the start, report "0" for
 * all three parts.
 */
using System;

namespace DateTimeComparer
{

    public class clsDateTime : IDates
    {
        private System.DateTime m_StartDate;
        private System.DateTime m_EndDate;
        public System.DateTime StartDate
        {
            get { return m_StartDate; }
            set { m_StartDate = value; }

        }

        public System.DateTime EndDate
        {
            get { return m_EndDate; }
            set { m_EndDate = value; }

        }

        /// <summary>
        /// Implemented explicitly, so a caller must hold the object as IDates to call it. It always
        /// returns true; the answer is carried only by the three out strings.
        /// </summary>
        bool IDates.CompareDates(out string strMonth, out string strDay, out string strYear)
        {

            // These zeros stand for every pair that no branch below matches, such as identical
            // dates or an end date earlier than the start.
            string lstrMonth = "0";
            string lstrDay = "0";
            string lstrYear = "0";

            System.DateTime ldtStart = this.m_StartDate;
            // Filled only by the same-year, later-month, later-day branch, which builds a date to
            // count leftover days from.
            string strCompareDate = null;

            long monthdiff = 0;
            long daydiff = 0;
            long yeardiff = 0;



            // DateDiff counts calendar boundaries crossed, not elapsed periods: 31 December to 1
            // January gives monthdiff 1 and yeardiff 1.
            monthdiff = Microsoft.VisualBasic.DateAndTime.DateDiff(Microsoft.VisualBasic.DateInterval.Month, ldtStart, this.m_EndDate);
            daydiff = Microsoft.VisualBasic.DateAndTime.DateDiff(Microsoft.VisualBasic.DateInterval.Day, ldtStart, this.m_EndDate);
            yeardiff = Microsoft.VisualBasic.DateAndTime.DateDiff(Microsoft.VisualBasic.DateInterval.Year, ldtStart, this.m_EndDate);
            // Counts whole months only: where StartDate moved on by monthdiff months passes
            // EndDate, the last month is not whole.
            if (Microsoft.VisualBasic.DateAndTime.DateAdd(Microsoft.VisualBasic.DateInterval.Month, monthdiff, ldtStart) > this.m_EndDate)
                monthdiff = monthdiff - 1;
            // The first chain handles only pairs in the same year.
            if (this.m_EndDate.Year == ldtStart.Year & this.m_EndDate.Month == ldtStart.Month & this.m_EndDate.Day == ldtStart.Day)
            {
                lstrMonth = "0";
                lstrDay = "0";
                lstrYear = "0";
            }
            else if (this.m_EndDate.Year == ldtStart.Year & this.m_EndDate.Month == ldtStart.Month & this.m_EndDate.Day > ldtStart.Day)
            {
                lstrMonth = "0";
                // Same month with a later day uses the plain day count, e.g. 5 to 20 March gives
                // 15.
                lstrDay = daydiff.ToString();
                lstrYear = "0";
            }
            else if (this.m_EndDate.Year == ldtStart.Year & this.m_EndDate.Month > ldtStart.Month & this.m_EndDate.Day == ldtStart.Day)
            {
                lstrMonth = monthdiff.ToString();
                lstrDay = "0";
                lstrYear = "0";
            }
            else if (this.m_EndDate.Year == ldtStart.Year & this.m_EndDate.Month > ldtStart.Month & this.m_EndDate.Day > ldtStart.Day)
            {
                lstrMonth = monthdiff.ToString();
                lstrDay = daydiff.ToString();
                lstrYear = "0";
            }
            else if (this.m_EndDate.Year == ldtStart.Year & this.m_EndDate.Month > ldtStart.Month & this.m_EndDate.Day < ldtStart.Day)
            {
                // monthdiff has already lost its partial month here: 20 January to 10 March gives
                // 1 month, and CheckDays counts 20 February to 10 March, 18 days in a non-leap
                // year.
                lstrMonth = Convert.ToString(monthdiff);
                lstrDay = CheckDays(monthdiff, this.m_EndDate, ldtStart);
                lstrYear = "0";
            }
            // A second, separate chain starts here. Its first two conditions repeat same-year
            // cases from above, so for those pairs its values replace the first chain's.
            if (this.m_EndDate.Year == ldtStart.Year & this.m_EndDate.Month > ldtStart.Month & this.m_EndDate.Day == ldtStart.Day)
            {
                lstrMonth = Convert.ToString(monthdiff);
                lstrDay = "0";
                lstrYear = Convert.ToString(yeardiff);
                if (Convert.ToInt32(lstrYear) < 0)
                    lstrYear = "0";
            }
            else if (this.m_EndDate.Year == ldtStart.Year & this.m_EndDate.Month > ldtStart.Month & this.m_EndDate.Day > ldtStart.Day)
            {
                // Same year, later month and later day: 5 March to 10 June gives monthdiff 3, so
                // years become yeardiff - 1 = -1, clamped to 0 at the end, and months 3.
                System.Data.SqlTypes.SqlByte m = 0;
                long x = 0;
                // Splits a total month count into whole years and leftover months. For example, 14
                // gives x = 1 and m = 2.
                if (monthdiff >= 12)
                {
                    m = Convert.ToByte(monthdiff % 12);
                    x = monthdiff / 12;
                    lstrYear = Convert.ToString(yeardiff = x);
                    lstrMonth = Convert.ToString(m);
                }
                else
                {
                    lstrYear = Convert.ToString(yeardiff = yeardiff - 1);
                    lstrMonth = Convert.ToString(monthdiff);
                }
                string lstrMonthDate = Convert.ToString(this.m_EndDate.Month);
                string lstrDayDate = Convert.ToString(ldtStart.Day);
                string lstrYearDate = Convert.ToString(ldtStart.Year);
                // The text is the end's month, then the start's day and year, read month-first by
                // the invariant culture. The day exists in that month because the end's day is
                // larger. For 5 March to 10 June it is 6/5, giving 5 days instead of the first
                // chain's 97.
                strCompareDate = lstrMonthDate + '/' + lstrDayDate + '/' + lstrYearDate;
                lstrDay = Convert.ToString(Microsoft.VisualBasic.DateAndTime.DateDiff(Microsoft.VisualBasic.DateInterval.Day, Convert.ToDateTime(strCompareDate, System.Globalization.CultureInfo.InvariantCulture), this.m_EndDate));
            }
            else if (this.m_EndDate.Year > ldtStart.Year & this.m_EndDate.Month == ldtStart.Month & this.m_EndDate.Day == ldtStart.Day)
            {
                lstrMonth = "0";
                lstrDay = "0";
                // Same month and day in a later year gives whole years only: 15 May 2020 to 15 May
                // 2023 gives 3.
                lstrYear = Convert.ToString(yeardiff);
                if (Convert.ToInt32(lstrYear) < 0)
                    lstrYear = "0";
            }
            else if (this.m_EndDate.Year > ldtStart.Year & this.m_EndDate.Month > ldtStart.Month & this.m_EndDate.Day == ldtStart.Day)
            {
                // 15 January 2020 to 15 March 2021 gives monthdiff 14, which % 12 cuts to 2
                // months, with yeardiff 1.
                lstrMonth = monthdiff.ToString();
                if (Convert.ToInt32(lstrMonth) >= 12)
                {
                    System.Data.SqlTypes.SqlByte sbMonth = Convert.ToByte(Convert.ToInt32(lstrMonth) % 12);
                    lstrMonth = Convert.ToString(sbMonth);
                }
                if (Convert.ToInt32(lstrMonth) < 0)
                    lstrMonth = "0";
                lstrDay = "0";
                lstrYear = yeardiff.ToString();
                if (Convert.ToInt32(lstrYear) < 0)
                    lstrYear = "0";
            }
            else if (this.m_EndDate.Year > ldtStart.Year & this.m_EndDate.Month < ldtStart.Month & this.m_EndDate.Day == ldtStart.Day)
            {
                // With an earlier month, yeardiff counts one year too many, so years come from
                // monthdiff. For 10 May 2020 to 10 March 2022, monthdiff is 22, giving 1 year and
                // 10 months where yeardiff would say 2.
                System.Data.SqlTypes.SqlByte m = 0;
                long x = 0;
                if (monthdiff >= 12)
                {
                    m = Convert.ToByte(monthdiff % 12);
                    x = monthdiff / 12;
                    lstrYear = Convert.ToString(yeardiff = x);
                    lstrMonth = Convert.ToString(m);
                }
                else
                {
                    // Under 12 months, the span crossed one year boundary without a full year: 10
                    // November 2021 to 10 March 2022 turns yeardiff 1 into 0, with 4 months.
                    lstrYear = Convert.ToString(yeardiff = yeardiff - 1);
                    lstrMonth = Convert.ToString(monthdiff);
                }
                if (Convert.ToInt32(lstrMonth) < 0)
                    lstrMonth = "0";
                lstrDay = "0";
            }
            else if (this.m_EndDate.Year > ldtStart.Year & this.m_EndDate.Month > ldtStart.Month & this.m_EndDate.Day > ldtStart.Day)
            {
                // 10 January 2020 to 20 March 2021 gives monthdiff 14, so 2 months, 1 year, and
                // CheckDays counts 10 to 20 March, 10 days.
                lstrMonth = monthdiff.ToString();
                if (Convert.ToInt32(lstrMonth) >= 12)
                {
                    System.Data.SqlTypes.SqlByte sbMonth = Convert.ToByte(Convert.ToInt32(lstrMonth) % 12);
                    lstrMonth = Convert.ToString(sbMonth);
                }
                if (Convert.ToInt32(lstrMonth) < 0)
                    lstrMonth = "0";
                lstrDay = CheckDays(monthdiff, this.m_EndDate, ldtStart);
                lstrYear = yeardiff.ToString();
                if (Convert.ToInt32(lstrYear) < 0)
                    lstrYear = "0";
            }
            else if (this.m_EndDate.Year > ldtStart.Year & this.m_EndDate.Month == ldtStart.Month & this.m_EndDate.Day > ldtStart.Day)
            {
                lstrMonth = monthdiff.ToString();
                if (Convert.ToInt32(lstrMonth) >= 12)
                {
                    System.Data.SqlTypes.SqlByte sbMonth = Convert.ToByte(Convert.ToInt32(lstrMonth) % 12);
                    lstrMonth = Convert.ToString(sbMonth);
                }
                if (Convert.ToInt32(lstrMonth) < 0)
                    lstrMonth = "0";
                lstrDay = CheckDays(monthdiff, this.m_EndDate, ldtStart);
                lstrYear = yeardiff.ToString();
                if (Convert.ToInt32(lstrYear) < 0)
                    lstrYear = "0";
            }

            else if (this.m_EndDate.Year > ldtStart.Year & this.m_EndDate.Month == ldtStart.Month & this.m_EndDate.Day < ldtStart.Day)
            {
                // 20 May 2020 to 10 May 2022 trims monthdiff to 23. That gives 11 months, years 23
                // / 12 = 1 rather than yeardiff 2, and 20 days from 20 April to 10 May.
                lstrMonth = monthdiff.ToString();
                if (Convert.ToInt32(lstrMonth) >= 12)
                {
                    System.Data.SqlTypes.SqlByte sbMonth = Convert.ToByte(Convert.ToInt32(lstrMonth) % 12);
                    lstrMonth = Convert.ToString(sbMonth);
                }
                lstrDay = CheckDays(monthdiff, this.m_EndDate, ldtStart);
                lstrYear = Convert.ToString(monthdiff / 12);
                if (Convert.ToInt32(lstrYear) < 0)
                    lstrYear = "0";
            }
            else if (this.m_EndDate.Year > ldtStart.Year & this.m_EndDate.Month > ldtStart.Month & this.m_EndDate.Day < ldtStart.Day)
            {
                lstrMonth = monthdiff.ToString();
                if (Convert.ToInt32(lstrMonth) >= 12)
                {
                    System.Data.SqlTypes.SqlByte sbMonth = Convert.ToByte(Convert.ToInt32(lstrMonth) % 12);
                    lstrMonth = Convert.ToString(sbMonth);
                }
                if (Convert.ToInt32(lstrMonth) < 0)
                    lstrMonth = "0";
                lstrDay = CheckDays(monthdiff, this.m_EndDate, ldtStart);
                lstrYear = yeardiff.ToString();
                if (Convert.ToInt32(lstrYear) < 0)
                    lstrYear = "0";
            }
            else if (this.m_EndDate.Year > ldtStart.Year & this.m_EndDate.Month < ldtStart.Month & this.m_EndDate.Day > ldtStart.Day)
            {
                System.Data.SqlTypes.SqlByte m = 0;
                long x = 0;
                if (monthdiff >= 12)
                {
                    m = Convert.ToByte(monthdiff % 12);
                    x = monthdiff / 12;
                    lstrYear = Convert.ToString(yeardiff = x);
                    lstrMonth = Convert.ToString(m);
                }
                else
                {
                    lstrYear = Convert.ToString(yeardiff = yeardiff - 1);
                    lstrMonth = Convert.ToString(monthdiff);
                }
                if (Convert.ToInt32(lstrMonth) < 0)
                    lstrMonth = "0";
                lstrDay = CheckDays(monthdiff, this.m_EndDate, ldtStart);
                // The assignment inside Convert.ToString above already stored the chosen year in
                // yeardiff, so this writes the same value again.
                lstrYear = yeardiff.ToString();
                if (Convert.ToInt32(lstrYear) < 0)
                    lstrYear = "0";
            }
            else if (this.m_EndDate.Year > ldtStart.Year & this.m_EndDate.Month < ldtStart.Month & this.m_EndDate.Day < ldtStart.Day)
            {
                // 20 May 2020 to 10 March 2022 trims monthdiff to 21. That gives 1 year, 9 months,
                // and 18 days from 20 February to 10 March.
                System.Data.SqlTypes.SqlByte m = 0;
                long x = 0;
                if (monthdiff >= 12)
                {
                    m = Convert.ToByte(monthdiff % 12);
                    x = monthdiff / 12;
                    lstrYear = Convert.ToString(yeardiff = x);
                    lstrMonth = Convert.ToString(m);
                }
                else
                {
                    lstrYear = Convert.ToString(yeardiff = yeardiff - 1);
                    lstrMonth = Convert.ToString(monthdiff);
                }
                if (Convert.ToInt32(lstrMonth) < 0)
                    lstrMonth = "0";
                lstrDay = CheckDays(monthdiff, this.m_EndDate, ldtStart);
                lstrYear = yeardiff.ToString();

            }
            strMonth = lstrMonth;
            strDay = lstrDay;
            // Only the year gets this last clamp. A negative count, such as yeardiff - 1 for a
            // same-year span, becomes 0.
            if (Convert.ToInt32(lstrYear) < 0)
                lstrYear = "0";
            strYear = lstrYear;
            return true;

        }

        /// <summary>
        /// Returns the leftover day count as text: the days from ControlDay, the start date, moved
        /// on by Monthdiff whole months, to CurrDay, the end date.
        /// </summary>
        private string CheckDays(long Monthdiff, System.DateTime CurrDay, System.DateTime ControlDay)
        {
            // DateAdd pins a day past the month's end to that month's last day, so 31 January plus
            // one month starts the count at 28 or 29 February.
            return Convert.ToString(Microsoft.VisualBasic.DateAndTime.DateDiff(Microsoft.VisualBasic.DateInterval.Day, Microsoft.VisualBasic.DateAndTime.DateAdd(Microsoft.VisualBasic.DateInterval.Month, Monthdiff, ControlDay), CurrDay));
        }

    }
}
