/*
 * Tracks one document for import into blob storage: its ids, UUID, Xml text, ImportedInCloud and
 * Processing flags, start time and attempt count, plus FileExists and FileSize, which have no
 * FieldName entry.
 */
using System;

namespace SATProcessCore.EntityObjects.SATProcess
{
    public class CLS_DocumentsToImportInBlobStorage_Info : ICloneable
    {
        public class FieldName
        {
            public const string DocumentId = "DocumentId";
            public const string MasterId = "MasterId";
            public const string UUID = "UUID";
            public const string Xml = "Xml";
            public const string ImportedInCloud = "ImportedInCloud";
            public const string Processing = "Processing";
            public const string StartDate = "StartDate";
            public const string Attempts = "Attempts";
        }
        public int DocumentId { get; set; }
        public int MasterId { get; set; }
        public string UUID { get; set; }
        public string Xml { get; set; }
        public bool ImportedInCloud { get; set; }
        public bool Processing { get; set; }
        public DateTime StartDate { get; set; }
        public int Attempts { get; set; }
        public bool FileExists { get; set; }
        public float FileSize { get; set; }

        public object Clone()
        {
            // MemberwiseClone copies every field. Since all of them are value types or strings, a
            // clone can be changed without touching the original. The result is typed as object,
            // so callers must cast it back.
            return this.MemberwiseClone() as CLS_DocumentsToImportInBlobStorage_Info;
        }
    }
}
