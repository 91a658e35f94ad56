using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The log of Guardata's imports and changes (book gBitacora).
    /// </summary>
    public class CLS_BitacoraDAL : CLS_BookDataObject
    {
        public const string m_BookName = "gBitacora";

        public override string BookName
        {
            get { return m_BookName; }
        }

        /// <summary>
        /// Dates with a year of 1900 or earlier, such as default(DateTime) with year 1, are stored
        /// as the current time.
        /// </summary>
        public int Insert(CLS_BitacoraInfo Info)
        {
            return Insert(new List<CLS_FieldValues>
            {
                Number("IdgMaestra", Info.IdgMaestra),
                Text("FileName", Info.FileName),
                Text("FullFileName", Info.FullFileName),
                Text("XML", Info.XML),
                Text("Origen", Info.Origen),
                Text("Evento", Info.Evento),
                Text("Message", Info.Message),
                Date("FechaImportacion", Info.FechaImportacion.Year > 1900 ? Info.FechaImportacion : System.DateTime.Now),
                Date("FechaDeEvento", Info.FechaDeEvento.Year > 1900 ? Info.FechaDeEvento : System.DateTime.Now),
                Text("Usuario", Info.Usuario)
            });
        }

        /// <summary>
        /// Query of the log (of one CFDI, or all with IdgMaestra 0), newest first.
        /// </summary>
        public string GetSelectStatement(int IdgMaestra)
        {
            // An IdgMaestra of 0 or below adds no filter, so every entry is listed. 42 appends "
            // AND IdgMaestra = 42".
            return string.Format("SELECT NUM_DOC, FechaDeEvento, Evento, FileName, Origen, Message, Usuario, IdgMaestra FROM [{0}] WHERE NUM_DOC > 0{1} ORDER BY NUM_DOC DESC",
                GetHeaderTable(), IdgMaestra > 0 ? string.Format(" AND IdgMaestra = {0}", IdgMaestra) : "");
        }
    }
}
