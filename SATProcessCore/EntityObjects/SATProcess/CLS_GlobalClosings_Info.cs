/*
 * Records whether a project's month is closed: ClosedYear and ClosedMonth, closing and reopening
 * times, CFDI and metadata totals and IsClosed. There is a FieldNames string for each property,
 * with ID mapped to NUM_DOC.
 */
using System;

namespace SATProcessCore.EntityObjects.SATProcess
{
    public class CLS_GlobalClosings_Info
    {
        public class FieldNames
        {
            public const string ID = "NUM_DOC";
            public const string ProjectID = "ProjectID";
            public const string ProjectName = "ProjectName";
            public const string ClosedYear = "ClosedYear";
            public const string ClosedMonth = "ClosedMonth";
            public const string ClosingDate = "ClosingDate";
            public const string ReopeningDate = "ReopeningDate";
            public const string TotalCFDI = "TotalCFDI";
            public const string TotalMetadata = "TotalMetadata";
            public const string IsClosed = "IsClosed";
        }
        public int ID { get; set; }
        public int ProjectID { get; set; }
        public string ProjectName { get; set; }
        public int ClosedYear { get; set; }
        public int ClosedMonth { get; set; }
        public DateTime ClosingDate { get; set; }
        /// <summary>
        /// Non-nullable, so a month that was never reopened keeps DateTime.MinValue here; the
        /// closed state itself is held in IsClosed, not in this date.
        /// </summary>
        public DateTime ReopeningDate { get; set; }
        public double TotalCFDI { get; set; }
        public double TotalMetadata { get; set; }
        public bool IsClosed { get; set; }
    }
}
