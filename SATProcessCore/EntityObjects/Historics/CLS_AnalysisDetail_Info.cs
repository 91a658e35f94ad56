using System;
using System.Collections.Generic;
using SATProcessCore.EntityObjects.Enums.Historics;

namespace SATProcessCore.EntityObjects.Historics
{
    /// <summary>
    /// Un mes de un análisis histórico: cuántos comprobantes se encontraron, las incidencias
    /// (comprobantes faltantes), el paso en que va y quién y cuándo lo resolvió.
    /// </summary>
    public class CLS_AnalysisDetail_Info
    {
        public class FieldNames
        {
            /// <summary>
            /// ID maps to the book's document number column NUM_DOC.
            /// </summary>
            public const string ID = "NUM_DOC";
            public const string AnalysisID = "AnalysisID";
            public const string Year = "Year";
            public const string MonthNumber = "MonthNumber";
            public const string Invoices = "Invoices";
            public const string Step = "Step";
            public const string Solved = "Solved";
            public const string Result = "Result";
            public const string WhoSolved = "WhoSolved";
            public const string StartDate = "StartDate";
            public const string EndDate = "EndDate";
        }
        public int ID { get; set; }
        public int AnalysisID { get; set; }
        public int Year { get; set; }
        public int MonthNumber { get; set; }
        public int Invoices { get; set; }
        /// <summary>
        /// Step is an eHistoricStep; how it is stored depends on the code that writes this book.
        /// </summary>
        public eHistoricStep Step { get; set; }
        public bool Solved { get; set; }
        public string Result { get; set; }
        public string WhoSolved { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        /// <summary>
        /// Incidents starts as an empty list, so callers can add to it without a null check. It has
        /// no entry in FieldNames, so it is not a column of this book.
        /// </summary>
        public List<CLS_Incidents_Info> Incidents { get; set; } = new List<CLS_Incidents_Info>();
    }
}
