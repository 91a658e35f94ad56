/*
 * Holds a start and end date pair set by constructor or properties; nothing checks that the start
 * precedes the end.
 */
using System;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace SATProcessCore.BusinessLayer.SATWSProcess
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
