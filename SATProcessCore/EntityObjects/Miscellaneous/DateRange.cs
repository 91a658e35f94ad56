/*
 * A plain start and end pair; nothing here checks that StartDate is not after EndDate.
 */
using System;

namespace SATProcessCore.EntityObjects.Miscellaneous
{
    public class DateRange
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        public DateRange()
        {

        }

        public DateRange(DateTime startDate, DateTime endDate)
        {
            this.StartDate = startDate;
            this.EndDate = endDate;
        }
    }
}
