using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.DataLayer.SATProcess;
using SATProcessCore.EntityObjects.Enums.Historics;
using SATProcessCore.EntityObjects.SATProcess;

namespace SATProcessCore.BusinessLayer.SATProcess
{
    /// <summary>
    /// The invoices missing from one side of the daily reconciliation (book CFDIsFaltantes).
    /// </summary>
    public class CLS_CFDIsFaltantesBAL
    {
        private readonly CLS_CFDIsFaltantesDAL CFDIsFaltantesDAL;

        public string ConnectionString
        {
            get { return CFDIsFaltantesDAL.ConnectionString; }
            set { CFDIsFaltantesDAL.ConnectionString = value; }
        }

        public CLS_CFDIsFaltantesBAL(string connectionString = "")
        {
            CFDIsFaltantesDAL = new CLS_CFDIsFaltantesDAL(connectionString);
        }

        /// <summary>
        /// Both procedure builders run against this instance's current ConnectionString, so set it
        /// before targeting another database.
        /// </summary>
        public void CreateStoredProcedure_usp_CFDIsFaltantes()
        {
            CFDIsFaltantesDAL.CreateStoredProcedure_usp_CFDIsFaltantes(ConnectionString);
        }

        public void CreateStoredProcedure_SP_MissingCFDIsByTypeOfReceipt()
        {
            CFDIsFaltantesDAL.CreateStoredProcedure_SP_MissingCFDIsByTypeOfReceipt(ConnectionString);
        }

        public string ImportarCFDIsFaltantes(DateTime FechaInicio, DateTime FechaFinal, string CompaniaRFC, string connectionString, int ProjectId = 0)
        {
            // A blank connectionString falls back to this instance's without replacing it, so
            // later calls keep the instance's own connection.
            return CFDIsFaltantesDAL.ImportarCFDIsFaltantes(FechaInicio, FechaFinal, CompaniaRFC, string.IsNullOrWhiteSpace(connectionString) ? ConnectionString : connectionString, ProjectId);
        }

        public string ImportarCFDIsFaltantesPorTipoComprobante(DateTime FechaInicio, DateTime FechaFinal, string CompaniaRFC, eInvoiceType TipoComprobante, int ProjectId = 0)
        {
            // There is no connection argument here, so this runs on the DAL's connection as last
            // set through ConnectionString.
            return CFDIsFaltantesDAL.ImportarCFDIsFaltantesPorTipoComprobante(FechaInicio, FechaFinal, CompaniaRFC, TipoComprobante, ProjectId);
        }

        public List<CLS_CFDIsFaltantesInfo> GetMissingUUIDs(DateTime startDate, DateTime endDate)
        {
            return CFDIsFaltantesDAL.GetMissingUUIDs(startDate, endDate);
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            // Each field is "name|caption|type".
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, CLS_CFDIsFaltantesDAL.BookName, "1.0.0.0",
                "Fecha|Fecha|FECHA", "RFCEmisor|RFC Emisor|TEXTO", "RFCReceptor|RFC Receptor|TEXTO", "UUID|UUID|TEXTO",
                "Ubicacion|Origen|NUMERO", "TipoComprobante|Tipo Comprobante|NUMERO", "Estatus|Estatus|NUMERO");
        }
    }
}
