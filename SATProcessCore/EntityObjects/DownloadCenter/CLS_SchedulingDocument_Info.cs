/*
 * A scheduling document run that owns a list of per-company records, together with overall status
 * values, execution type, result text, central and rescheduled ids, and progress. Clone rebuilds
 * the company list from each company's own Clone, so edits at company level stay separate between
 * the copy and the original. FieldName has a key for every property except Companies.
 */
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SATProcessCore.EntityObjects.DownloadCenter
{
    public class CLS_SchedulingDocument_Info : ICloneable
    {
        public int Id { get; set; }

        public string DocumentKey { get; set; }

        public DateTime ExecutionDate { get; set; }

        public eStatus Status { get; set; }

        public eStatus DownloadStatus { get; set; }

        public eStatus VerificationStatus { get; set; }

        /// <summary>
        /// Starts as an empty list, so a new instance can take companies without a null check. It
        /// can still be set to null, which Clone tolerates.
        /// </summary>
        public List<CLS_SchedulingCompanies_Info> Companies { get; set; } = new List<CLS_SchedulingCompanies_Info>();

        public bool Manual { get; set; }

        public bool Automatic { get; set; }

        public eExecutionType ExecutionType { get; set; }

        public string Result { get; set; }

        public string Information { get; set; }

        public int RescheduledDocumentId { get; set; }

        public string SchedulingKey { get; set; }

        public bool Sent { get; set; }

        public eProcessAs ProcessAs { get; set; }

        public int ScheduledDocumentCentralId { get; set; }

        public double ProgressPorcentage { get; set; }

        public bool SentToWS { get; set; }

        /// <summary>
        /// Clones each company as well, so editing a copied run does not change the original's
        /// companies; a null list is kept as it is.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone makes temp share the original's list at first; replacing
            // temp.Companies below is what breaks that link.
            CLS_SchedulingDocument_Info temp = this.MemberwiseClone() as CLS_SchedulingDocument_Info;

            if (temp.Companies != null)
            {
                List<CLS_SchedulingCompanies_Info> temp2 = new List<CLS_SchedulingCompanies_Info>();

                // Keeps the original order. A null entry in the list throws NullReferenceException
                // at item.Clone().
                foreach (CLS_SchedulingCompanies_Info item in temp.Companies)
                {
                    CLS_SchedulingCompanies_Info temp3 = item.Clone() as CLS_SchedulingCompanies_Info;
                    temp2.Add(temp3);
                }

                temp.Companies = temp2;
            }

            return temp;
        }

        public class FieldName
        {
            public const string Id = "num_doc";
            public const string DocumentKey = "DocumentKey";
            public const string ExecutionDate = "ExecutionDate";
            public const string Status = "Status";
            public const string DownloadStatus = "DownloadStatus";
            public const string VerificationStatus = "VerificationStatus";
            public const string Manual = "Manual";
            public const string Automatic = "Automatic";
            public const string ExecutionType = "ExecutionType";
            public const string Result = "Result";
            public const string Information = "Information";
            public const string RescheduledDocumentId = "RescheduledDocumentId";
            public const string SchedulingKey = "SchedulingKey";
            public const string Sent = "Sent";
            public const string ProcessAs = "ProcessAs";
            public const string ScheduledDocumentCentralId = "ScheduledDocumentCentralId";
            public const string ProgressPorcentage = "ProgressPorcentage";
            public const string SentToWS = "SentToWS";
        }
    }
}
