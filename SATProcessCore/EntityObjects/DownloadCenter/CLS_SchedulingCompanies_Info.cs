/*
 * A per-company progress record within a scheduling document: three status values, a date span,
 * result and information text, a progress value and a change flag. Its Clone is a MemberwiseClone,
 * which CLS_SchedulingDocument_Info.Clone calls for each company it copies.
 */
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using System;

namespace SATProcessCore.EntityObjects.DownloadCenter
{
    public class CLS_SchedulingCompanies_Info : ICloneable
    {
        public int Id { get; set; }

        public int SchedulingDocumentId { get; set; }

        public int CompanyId { get; set; }

        public string Rfc { get; set; }

        public string Company { get; set; }

        public eStatus Status { get; set; }

        public eStatus DownloadStatus { get; set; }

        public eStatus VerificationStatus { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public string Result { get; set; }

        public string Information { get; set; }

        /// <summary>
        /// A double with no range enforced here; nothing in this class limits it to 0–100 or keeps
        /// it in step with the status values.
        /// </summary>
        public double ProgressPorcentage { get; set; }

        public DateTime LastModification { get; set; }

        /// <summary>
        /// Unlike every other property, Changed has no key in FieldName.
        /// </summary>
        public bool Changed { get; set; }

        /// <summary>
        /// Shallow copy. The string, number, date and bool values need no further copying because
        /// none of them can be changed through a shared reference.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone() as CLS_SchedulingCompanies_Info;
        }

        public class FieldName
        {
            public const string Id = "num_doc";
            public const string SchedulingDocumentId = "SchedulingDocumentId";
            public const string CompanyId = "CompanyId";
            public const string Rfc = "Rfc";
            public const string Company = "Company";
            public const string Status = "Status";
            public const string DownloadStatus = "DownloadStatus";
            public const string VerificationStatus = "VerificationStatus";
            public const string StartDate = "StartDate";
            public const string EndDate = "EndDate";
            public const string Result = "Result";
            public const string Information = "Information";
            public const string ProgressPorcentage = "ProgressPorcentage";
            public const string LastModification = "LastModification";
        }
    }
}
