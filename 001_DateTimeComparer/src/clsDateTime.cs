using System;

namespace DateTimeComparer
{

    /// <summary>
    /// Computes the gap from StartDate to EndDate as separate year, month and day counts, returned
    /// as strings.
    /// </summary>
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
        /// Always returns true. Results come only through the three out strings, and each holds a
        /// whole number as text. Branches compare the end date's year, month and day fields one by
        /// one against the start date's.
        /// </summary>
        bool IDates.CompareDates(out string strMonth, out string strDay, out string strYear)
        {

            string lstrMonth = "";
            string lstrDay = "";
            string lstrYear = "";

            System.DateTime ldtStart = this.m_StartDate;
            // This also holds the start date, so every test on ldtEnd below compares EndDate with
            // StartDate.
            System.DateTime ldtEnd = this.m_StartDate;
            System.DateTime ldtCompareDate;
            string strCompareDate = null;

            long monthdiff = 0;
            long daydiff = 0;
            long yeardiff = 0;



            // Visual Basic DateDiff counts calendar boundaries crossed, not whole periods. For
            // example, from Dec 31 to Jan 1 it gives 1 year, 1 month and 1 day. If the end is
            // earlier than the start, all three counts are negative.
            monthdiff = Microsoft.VisualBasic.DateAndTime.DateDiff(Microsoft.VisualBasic.DateInterval.Month, ldtStart, this.m_EndDate);
            daydiff = Microsoft.VisualBasic.DateAndTime.DateDiff(Microsoft.VisualBasic.DateInterval.Day, ldtStart, this.m_EndDate);
            yeardiff = Microsoft.VisualBasic.DateAndTime.DateDiff(Microsoft.VisualBasic.DateInterval.Year, ldtStart, this.m_EndDate);
            // The non-short-circuit & evaluates every comparison, which is harmless here because
            // none has side effects.
            if (this.m_EndDate.Year == ldtEnd.Year & this.m_EndDate.Month == ldtEnd.Month & this.m_EndDate.Day == ldtEnd.Day)
            {
                lstrMonth = "0";
                lstrDay = "0";
                lstrYear = "0";
            }
            else if (this.m_EndDate.Year == ldtEnd.Year & this.m_EndDate.Month == ldtEnd.Month & this.m_EndDate.Day > ldtEnd.Day)
            {
                lstrMonth = "0";
                lstrDay = daydiff.ToString();
                lstrYear = "0";
            }
            else if (this.m_EndDate.Year == ldtEnd.Year & this.m_EndDate.Month > ldtEnd.Month & this.m_EndDate.Day == ldtEnd.Day)
            {
                lstrMonth = monthdiff.ToString();
                lstrDay = "0";
                lstrYear = "0";
            }
            else if (this.m_EndDate.Year == ldtEnd.Year & this.m_EndDate.Month > ldtEnd.Month & this.m_EndDate.Day > ldtEnd.Day)
            {
                lstrMonth = monthdiff.ToString();
                lstrDay = daydiff.ToString();
                lstrYear = "0";
            }
            else if (this.m_EndDate.Year == ldtEnd.Year & this.m_EndDate.Month > ldtEnd.Month & this.m_EndDate.Day < ldtEnd.Day)
            {
                // Builds a "month/day/year" string from the end month, the start day and the start
                // year. Convert.ToDateTime parses it with the current culture, so it reads
                // correctly only where month comes first. It throws if that day does not exist in
                // the end month, such as day 31 in a 30-day month.
                lstrMonth = Convert.ToString(this.m_EndDate.Month);
                lstrDay = Convert.ToString(ldtStart.Day);
                lstrYear = Convert.ToString(ldtStart.Year);
                strCompareDate = lstrMonth + '/' + lstrDay + '/' + lstrYear;
                ldtCompareDate = Convert.ToDateTime(strCompareDate);
                int months;
                int days;
                months = Convert.ToInt32(lstrMonth) - Convert.ToInt32(ldtStart.Month);
                days = Convert.ToInt32(ldtCompareDate.Day) - Convert.ToInt32(this.m_EndDate.Day);
                lstrMonth = Convert.ToString(months);
                lstrDay = Convert.ToString(days);
                lstrYear = "0";
            }
            // This chain is separate from the one above, not an else branch. When both match,
            // these assignments overwrite the earlier results, so the two chains must stay in this
            // order.
            if (this.m_EndDate.Year == ldtEnd.Year & this.m_EndDate.Month > ldtEnd.Month & this.m_EndDate.Day == ldtEnd.Day)
            {
                // The month count here is set from the day difference, not the month difference.
                lstrMonth = Convert.ToString(daydiff);
                lstrDay = Convert.ToString(daydiff);
                lstrYear = Convert.ToString(yeardiff);
                if (Convert.ToInt32(lstrYear) < 0)
                    lstrYear = "0";
            }
            else if (this.m_EndDate.Year == ldtEnd.Year & this.m_EndDate.Month > ldtEnd.Month & this.m_EndDate.Day > ldtEnd.Day)
            {
                System.Data.SqlTypes.SqlByte m = (System.Data.SqlTypes.SqlByte)0;
                long x = 0;
                // Splits a total month count into whole years and leftover months. For example, 14
                // gives x = 1 and m = 2. Convert.ToByte throws OverflowException if monthdiff
                // exceeds 255, which is more than about 21 years.
                if (monthdiff >= 12)
                {
                    m = System.Data.SqlTypes.SqlByte.Mod(Convert.ToByte(monthdiff), 12);
                    x = monthdiff / 12;
                    lstrYear = Convert.ToString(yeardiff = yeardiff - x);
                    lstrMonth = Convert.ToString(m);
                }
                else
                {
                    // With fewer than 12 months, one year is taken off the year count. The result
                    // may go negative and is then clamped to 0 at the end.
                    lstrYear = Convert.ToString(yeardiff = yeardiff - 1);
                    lstrMonth = Convert.ToString(monthdiff);
                }
                string lstrMonthDate = Convert.ToString(Convert.ToInt32(this.m_EndDate.Month));
                string lstrDayDate = Convert.ToString(Convert.ToInt32(ldtStart.Day));
                string lstrYearDate = Convert.ToString(ldtStart.Year);
                strCompareDate = lstrMonthDate + '/' + lstrDayDate + '/' + lstrYearDate;
                lstrDay = Convert.ToString(Microsoft.VisualBasic.DateAndTime.DateDiff(Microsoft.VisualBasic.DateInterval.Day, Convert.ToDateTime(strCompareDate), this.m_EndDate));
            }
            else if (this.m_EndDate.Year > ldtEnd.Year & this.m_EndDate.Month == ldtEnd.Month & this.m_EndDate.Day == ldtEnd.Day)
            {
                lstrMonth = "0";
                lstrDay = "0";
                lstrYear = Convert.ToString(yeardiff);
                if (Convert.ToInt32(lstrYear) < 0)
                    lstrYear = "0";
            }
            else if (this.m_EndDate.Year > ldtEnd.Year & this.m_EndDate.Month > ldtEnd.Month & this.m_EndDate.Day == ldtEnd.Day)
            {
                lstrMonth = monthdiff.ToString();
                // Keeps only the months left over after whole years. For example, 26 becomes 2.
                if (Convert.ToInt32(lstrMonth) >= 12)
                {
                    System.Data.SqlTypes.SqlByte sbMonth = System.Data.SqlTypes.SqlByte.Mod(Convert.ToByte(lstrMonth), 12);
                    lstrMonth = Convert.ToString(sbMonth);
                }
                // A negative count means the end date is before the start date, so the month is
                // shown as 0.
                if (Convert.ToInt32(lstrMonth) < 0)
                    lstrMonth = "0";
                lstrDay = "0";
                lstrYear = yeardiff.ToString();
                if (Convert.ToInt32(lstrYear) < 0)
                    lstrYear = "0";
            }
            else if (this.m_EndDate.Year > ldtEnd.Year & this.m_EndDate.Month < ldtEnd.Month & this.m_EndDate.Day == ldtEnd.Day)
            {
                System.Data.SqlTypes.SqlByte m = (System.Data.SqlTypes.SqlByte)0;
                long x = 0;
                if (monthdiff >= 12)
                {
                    m = System.Data.SqlTypes.SqlByte.Mod(Convert.ToByte(monthdiff), 12);
                    x = monthdiff / 12;
                    lstrYear = Convert.ToString(yeardiff = yeardiff - x);
                    lstrMonth = Convert.ToString(m);
                }
                else
                {
                    lstrYear = Convert.ToString(yeardiff = yeardiff - 1);
                    lstrMonth = Convert.ToString(monthdiff);
                }
                if (Convert.ToInt32(lstrMonth) < 0)
                    lstrMonth = "0";
                lstrDay = "0";
            }
            else if (this.m_EndDate.Year > ldtEnd.Year & this.m_EndDate.Month > ldtEnd.Month & this.m_EndDate.Day > ldtEnd.Day)
            {
                lstrMonth = monthdiff.ToString();
                if (Convert.ToInt32(lstrMonth) >= 12)
                {
                    System.Data.SqlTypes.SqlByte sbMonth = System.Data.SqlTypes.SqlByte.Mod(Convert.ToByte(lstrMonth), 12);
                    lstrMonth = Convert.ToString(sbMonth);
                }
                if (Convert.ToInt32(lstrMonth) < 0)
                    lstrMonth = "0";
                lstrDay = CheckDays(daydiff, this.m_EndDate, ldtStart);
                lstrYear = yeardiff.ToString();
                if (Convert.ToInt32(lstrYear) < 0)
                    lstrYear = "0";
            }
            else if (this.m_EndDate.Year > ldtEnd.Year & this.m_EndDate.Month == ldtEnd.Month & this.m_EndDate.Day > ldtEnd.Day)
            {
                lstrMonth = monthdiff.ToString();
                if (Convert.ToInt32(lstrMonth) >= 12)
                {
                    System.Data.SqlTypes.SqlByte sbMonth = System.Data.SqlTypes.SqlByte.Mod(Convert.ToByte(lstrMonth), 12);
                    lstrMonth = Convert.ToString(sbMonth);
                }
                if (Convert.ToInt32(lstrMonth) < 0)
                    lstrMonth = "0";
                lstrDay = CheckDays(daydiff, this.m_EndDate, ldtStart);
                lstrYear = yeardiff.ToString();
                if (Convert.ToInt32(lstrYear) < 0)
                    lstrYear = "0";
            }

            else if (this.m_EndDate.Year > ldtEnd.Year & this.m_EndDate.Month == ldtEnd.Month & this.m_EndDate.Day < ldtEnd.Day)
            {
                lstrMonth = monthdiff.ToString();
                if (Convert.ToInt32(lstrMonth) >= 12)
                {
                    System.Data.SqlTypes.SqlByte sbMonth = System.Data.SqlTypes.SqlByte.Mod(Convert.ToByte(lstrMonth), 12);
                    lstrMonth = Convert.ToString(sbMonth);
                }
                lstrDay = daydiff.ToString();
                lstrYear = yeardiff.ToString();
                // The string joins the month, day and year counts as if they were a date, so
                // parsing fails when the day count exceeds the days in that month or the month is
                // 0.
                strCompareDate = lstrMonth + '/' + lstrDay + '/' + lstrYear;
                ldtCompareDate = Convert.ToDateTime(strCompareDate);
                int months;
                int days;
                months = Convert.ToInt32(lstrMonth) - Convert.ToInt32(ldtStart.Month);
                days = Convert.ToInt32(ldtCompareDate.Day) - Convert.ToInt32(this.m_EndDate.Day);
                if (months < 0)
                    months = 0;
                lstrMonth = Convert.ToString(months);
                lstrDay = Convert.ToString(days);
                lstrYear = yeardiff.ToString();
                if (Convert.ToInt32(lstrYear) < 0)
                    lstrYear = "0";
            }
            else if (this.m_EndDate.Year > ldtEnd.Year & this.m_EndDate.Month > ldtEnd.Month & this.m_EndDate.Day < ldtEnd.Day)
            {
                lstrMonth = monthdiff.ToString();
                if (Convert.ToInt32(lstrMonth) >= 12)
                {
                    System.Data.SqlTypes.SqlByte sbMonth = System.Data.SqlTypes.SqlByte.Mod(Convert.ToByte(lstrMonth), 12);
                    lstrMonth = Convert.ToString(sbMonth);
                }
                if (Convert.ToInt32(lstrMonth) < 0)
                    lstrMonth = "0";
                lstrDay = CheckDays(daydiff, this.m_EndDate, ldtStart);
                lstrYear = yeardiff.ToString();

                // The comparison year is taken from today's date, so this branch's result can vary
                // with the day it runs.
                int cyear;
                cyear = System.DateTime.Now.Year;
                cyear = cyear - Convert.ToInt32(lstrYear);
                // Limits February to day 28 so the parsed date exists in every year.
                if (Convert.ToInt32(lstrMonth) == 2 & Convert.ToInt32(lstrDay) > 28)
                {
                    lstrDay = "28";
                }
                strCompareDate = lstrMonth + '/' + lstrDay + '/' + Convert.ToString(cyear);
                ldtCompareDate = Convert.ToDateTime(strCompareDate);
                int months;
                int days;
                // The month count is recomputed from the month fields of the two dates. The value
                // derived above is used only to build the comparison date.
                months = Convert.ToInt32(this.m_EndDate.Month) - Convert.ToInt32(ldtStart.Month);
                days = Convert.ToInt32(ldtCompareDate.Day) - Convert.ToInt32(this.m_EndDate.Day);
                if (months < 0)
                    months = 0;
                lstrMonth = Convert.ToString(months);
                lstrDay = Convert.ToString(days);
                lstrYear = yeardiff.ToString();
                if (Convert.ToInt32(lstrYear) < 0)
                    lstrYear = "0";
            }
            else if (this.m_EndDate.Year > ldtEnd.Year & this.m_EndDate.Month < ldtEnd.Month & this.m_EndDate.Day > ldtEnd.Day)
            {
                System.Data.SqlTypes.SqlByte m = (System.Data.SqlTypes.SqlByte)0;
                long x = 0;
                if (monthdiff >= 12)
                {
                    m = System.Data.SqlTypes.SqlByte.Mod(Convert.ToByte(monthdiff), 12);
                    x = monthdiff / 12;
                    lstrYear = Convert.ToString(yeardiff = yeardiff - x);
                    lstrMonth = Convert.ToString(m);
                }
                else
                {
                    lstrYear = Convert.ToString(yeardiff = yeardiff - 1);
                    lstrMonth = Convert.ToString(monthdiff);
                }
                if (Convert.ToInt32(lstrMonth) < 0)
                    lstrMonth = "0";
                lstrDay = CheckDays(daydiff, this.m_EndDate, ldtStart);
                lstrYear = yeardiff.ToString();
                if (Convert.ToInt32(lstrYear) < 0)
                    lstrYear = "0";
            }
            else if (this.m_EndDate.Year > ldtEnd.Year & this.m_EndDate.Month < ldtEnd.Month & this.m_EndDate.Day < ldtEnd.Day)
            {
                System.Data.SqlTypes.SqlByte m = (System.Data.SqlTypes.SqlByte)0;
                long x = 0;
                if (monthdiff >= 12)
                {
                    m = System.Data.SqlTypes.SqlByte.Mod(Convert.ToByte(monthdiff), 12);
                    x = monthdiff / 12;
                    lstrYear = Convert.ToString(yeardiff = yeardiff - x);
                    lstrMonth = Convert.ToString(m);
                }
                else
                {
                    lstrYear = Convert.ToString(yeardiff = yeardiff - 1);
                    // Subtracts one month as well, because the end falls earlier in both month and
                    // day than the start.
                    lstrMonth = Convert.ToString(monthdiff - 1);

                }
                if (Convert.ToInt32(lstrMonth) < 0)
                    lstrMonth = "0";
                lstrDay = CheckDays(daydiff, this.m_EndDate, ldtStart);
                lstrYear = yeardiff.ToString();

            }
            strMonth = lstrMonth;
            strDay = lstrDay;
            // Final clamp so the caller never receives a negative year. Month and day are not
            // clamped here.
            if (Convert.ToInt32(lstrYear) < 0)
                lstrYear = "0";
            strYear = lstrYear;
            return true;

        }

        /// <summary>
        /// Returns the leftover day count as text for the year-spanning branches. Daydiff is the
        /// total day difference, CurrDay is the end date and ControlDay is the start date.
        /// </summary>
        private string CheckDays(long Daydiff, System.DateTime CurrDay, System.DateTime ControlDay)
        {
            int Currdayssince = CurrDay.Day;
            string lstrDay = Convert.ToString(Daydiff);
            long calc = 0;

            string lstrDateDiff = string.Empty;
            // Over 365 days, the total is first replaced by Daydiff / 365 using integer division.
            // For example, 800 gives "2". Later branches may overwrite this.
            if (Daydiff > 365)
            {
                calc = Daydiff / 365;
                lstrDay = Convert.ToString(calc);

            }
            int lintYearsBetween = (int)Convert.ToInt32(Microsoft.VisualBasic.DateAndTime.DateDiff(Microsoft.VisualBasic.DateInterval.Year, ControlDay, CurrDay));
            // For spans of more than 30 days that cross at least one year boundary, days are
            // counted from the start day in the month before the end month.
            if (Daydiff > 30 & lintYearsBetween > 0)
            {
                string mon;
                mon = Convert.ToString(Convert.ToInt32(this.m_EndDate.Month) - 1);
                // If the end month is January, the previous month wraps to December (12). The
                // start year is kept.
                if (mon == "0")
                    mon = "12";
                string day = Convert.ToString(ControlDay.Day);
                string year = Convert.ToString(ControlDay.Year);
                string strDate = mon + '/' + day + '/' + year;
                lstrDateDiff = Convert.ToString(Microsoft.VisualBasic.DateAndTime.DateDiff(Microsoft.VisualBasic.DateInterval.Day, Convert.ToDateTime(strDate), this.m_EndDate));
                int Diffdays = 0;
                if (Convert.ToInt32(lstrDateDiff) > 365)
                {
                    Diffdays = Convert.ToInt32(lstrDateDiff);
                    // Removes 365 days per year boundary crossed. This takes no account of leap
                    // days.
                    Diffdays = Diffdays - (lintYearsBetween * 365);
                    lstrDay = Convert.ToString(Diffdays);

                }
                else
                {
                    lstrDay = lstrDateDiff;
                }
                // Diffdays stays 0 unless the branch above ran, so this reduction applies only to
                // spans over 365 days. It treats a month as 31 days.
                if (Diffdays > 30)
                {
                    Diffdays = Diffdays - 31;
                    lstrDay = Convert.ToString(Diffdays);
                }
            }
            else
            {
                // Short spans crossing two or more year boundaries count days from the start day
                // within the end month and end year. This gives a negative value when the end day
                // is earlier than the start day.
                if (lintYearsBetween > 1)
                {
                    string mon;
                    mon = Convert.ToString(Convert.ToInt32(this.m_EndDate.Month));
                    if (mon == "0")
                        mon = "1";
                    string day = Convert.ToString(ControlDay.Day);
                    string year = Convert.ToString(CurrDay.Year);
                    string strDate = mon + '/' + day + '/' + year;
                    lstrDateDiff = Convert.ToString(Microsoft.VisualBasic.DateAndTime.DateDiff(Microsoft.VisualBasic.DateInterval.Day, Convert.ToDateTime(strDate), this.m_EndDate));
                    lstrDay = lstrDateDiff;
                }

            }

            return lstrDay;

        }

    }
}
