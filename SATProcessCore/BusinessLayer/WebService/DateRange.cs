/*
 * Carries a start and end date; the parameterless constructor leaves both at DateTime.MinValue
 * until the properties are set.
 */
using System;

namespace SATProcessCore.BusinessLayer.WebService
{
    public class DateRange
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateRange()
        {
        }

        public DateRange(DateTime InitialDate, DateTime FinalDate)
        {
            this.StartDate = InitialDate;
            this.EndDate = FinalDate;
        }
    }
}
