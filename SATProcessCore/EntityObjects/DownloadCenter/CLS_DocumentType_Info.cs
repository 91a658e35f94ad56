/*
 * A document type record that owns a list of default schedule entries. Its Clone also copies that
 * list, so the copy's list can be changed without touching the original's.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SATProcessCore.EntityObjects.DownloadCenter
{
    //Clase para manejo de objetos
    public class CLS_DocumentType_Info : ICloneable
    {
        public int Id { get; set; }

        public String DocumentKey { get; set; }

        public String Name { get; set; }

        public Boolean Status { get; set; }

        public int ViewId { get; set; }

        public string LogHeader { get; set; }

        public string LogDetail { get; set; }

        public System.Collections.Generic.List<CLS_DefaultDocumentTypeSchedules_Info> DefaultValues { get; set; }

        /// <summary>
        /// Only the scalar properties have keys here; DefaultValues has none.
        /// </summary>
        public class FieldName
        {
            public const string Id = "num_doc";
            public const string DocumentKey = "DocumentKey";
            public const string Name = "Name";
            public const string Status = "Status";
            public const string ViewId = "ViewId";
            public const string LogHeader = "LogHeader";
            public const string LogDetail = "LogDetail";
        }

        /// <summary>
        /// Builds a new list from each entry's own Clone and keeps the order. The entries' arrays
        /// stay shared, and a null entry throws NullReferenceException inside Select.
        /// </summary>
        public object Clone()
        {
            CLS_DocumentType_Info temp = this.MemberwiseClone() as CLS_DocumentType_Info;

            if (temp.DefaultValues != null)
            {
                temp.DefaultValues = temp.DefaultValues.Select(x => x.Clone() as CLS_DefaultDocumentTypeSchedules_Info).ToList();
            }

            return temp;
        }
    }
}
