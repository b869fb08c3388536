/*
 * Describes a date pair whose gap is reported as month, day and year text.
 */
namespace DateTimeComparer
{

    public interface IDates
    {

        System.DateTime StartDate { get; set; }

        System.DateTime EndDate { get; set; }
        bool CompareDates(out string strMonth,
        out string strDay, out string strYear);
    }
}
