/*
 * A start and end pair plus a ByWebService flag; the parameterless constructor leaves both dates
 * at DateTime.MinValue and the flag false.
 */
using System;

namespace SATProcessCore.EntityObjects.Miscellaneous
{
    public class RequestRange
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool ByWebService { get; set; }
        public RequestRange()
        {

        }

        public RequestRange(DateTime startDate, DateTime endDate, bool byWebService)
        {
            this.StartDate = startDate;
            this.EndDate = endDate;
            this.ByWebService = byWebService;
        }
    }
}
