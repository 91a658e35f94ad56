using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.DataLayer.SATProcess;
using SATProcessCore.EntityObjects.SATProcess;

namespace SATProcessCore.BusinessLayer.SATProcess
{
    /// <summary>
    /// Log of the monthly reconciliations of metadata against invoices (book BitacoraCuadre_AUD).
    /// </summary>
    public class CLS_BitacoraCuadre_AUD_BAL
    {
        /// <summary>
        /// The DAL's own book name, so callers can name the book without creating a DAL.
        /// </summary>
        public const string BookName = CLS_BitacoraCuadre_AUD_DAL.BookName;

        protected readonly CLS_BitacoraCuadre_AUD_DAL BitacoraDAL;

        public string ConnectionString
        {
            get { return BitacoraDAL.ConnectionString; }
            set { BitacoraDAL.ConnectionString = value; }
        }

        public CLS_BitacoraCuadre_AUD_BAL(string connectionString = "") : this(connectionString, BookName)
        {
        }

        /// <summary>
        /// Lets a derived class run this same logic over another book with the same layout.
        /// </summary>
        protected CLS_BitacoraCuadre_AUD_BAL(string connectionString, string bookName)
        {
            BitacoraDAL = new CLS_BitacoraCuadre_AUD_DAL(connectionString, bookName);
        }

        public CLS_BitacoraCuadre_AUD_Info GetEntityObjectbyAnioMesProjectId(int Anio, string Mes, int ProjectId)
        {
            return BitacoraDAL.GetEntityObjectbyAnioMesProjectId(Anio, Mes, ProjectId);
        }

        /// <summary>
        /// Inserts a new row (Id 0) or updates the existing one; returns its Id, 0 when nothing
        /// was written.
        /// </summary>
        public int Save(CLS_BitacoraCuadre_AUD_Info Info)
        {
            // A null entity writes nothing and returns 0, the same as a failed update.
            if (Info == null) return 0;
            if (Info.Id == 0) return BitacoraDAL.Insert(Info);
            // The entity's own Id comes back only when the update changed at least one row;
            // otherwise 0, so 0 means nothing was written.
            return BitacoraDAL.Update(Info) > 0 ? Info.Id : 0;
        }

        public string GetLastVerification(int Anio)
        {
            return BitacoraDAL.GetLastVerification(Anio);
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            // Each field is "name|caption|type". The table is the DAL's HeaderTableName, not
            // BookName.
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, BitacoraDAL.HeaderTableName, "1.0.0.0",
                "ProjectId|ProjectId|NUMERO", "Anio|Año|NUMERO", "Mes|Mes|TEXTO", "Metadatos|Metadatos|NUMERO", "CFDI|CFDI|NUMERO",
                "Cuadrado|Cuadrado|SINO", "FechaVerificacion|Fecha Verificación|FECHA", "Fha_Nuevos_CFDI|Fecha Nuevos CFDI|FECHA",
                "Proyecto|Proyecto|TEXTO", "Empresa|Empresa|TEXTO", "FechaInicio|Fecha Inicio|FECHA", "FechaFin|Fecha Fin|FECHA",
                "Resultado|Resultado|TEXTO", "Mensaje|Mensaje|TEXTO");
        }
    }
}
