using System;

namespace SATProcessCore.EntityObjects.DownloadCenter.Calculations
{
    /// <summary>
    /// Class with the start and end date of the request.
    /// </summary>
    public class RequestRange
    {
        /// <summary>
        /// Start date of the request.
        /// </summary>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// End date of the request.
        /// </summary>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// True when the range is requested through the web service; otherwise it is requested by
        /// another method.
        /// </summary>
        public bool ByWebService { get; set; }

        public RequestRange()
        { }
        /// <summary>
        /// Stores the dates as given; no check that startDate precedes endDate.
        /// </summary>
        public RequestRange(DateTime startDate, DateTime endDate, bool byWebService)
        {
            StartDate = startDate; EndDate = endDate; ByWebService = byWebService;
        }
    }
}
