using System;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// The status of the projects (option REEP): per project the general summary (RFC, company,
    /// certificates' validity and the last date each module was used) and the CFDI or records of
    /// each module by year and month; and the consolidated tables of all projects.
    /// </summary>
    public class CLS_EstatusProyectos_BAL
    {
        /// <summary>
        /// The consolidated tables the screen keeps; no other table is read or written.
        /// </summary>
        private static readonly string[] TablasConsolidadas = { "ESTATUSPROYECTOSGENERAL", "PROYECTOSDETALLES", "AUDITANETESTATUS", "GUARDATAESTATUS", "PAGOSPROVEEDORESESTATUS", "PAGOSCLIENTESESTATUS", "CANCELANETESTATUS", "CONTANETESTATUS" };

        private readonly CLS_EstatusProyectos_DAL EstatusProyectosDAL = new CLS_EstatusProyectos_DAL();

        public DataTable Resumen(string EbookDatabase, string EstuderDatabase)
        {
            return EstatusProyectosDAL.GetResumen("usp_RPT_EstatusProyectos_Resumen", EbookDatabase, EstuderDatabase);
        }

        public DataTable ResumenAud(string EbookDatabase)
        {
            return EstatusProyectosDAL.GetResumen("usp_RPT_EstatusProyectos_AuditaNET", EbookDatabase);
        }

        public DataTable ResumenGuardata(string EbookDatabase)
        {
            return EstatusProyectosDAL.GetResumen("usp_RPT_EstatusProyectos_Guardata", EbookDatabase);
        }

        public DataTable ResumenProveedores(string EbookDatabase)
        {
            return EstatusProyectosDAL.GetResumen("usp_RPT_EstatusProyectos_PagosProveedores", EbookDatabase);
        }

        public DataTable ResumenClientes(string EbookDatabase)
        {
            return EstatusProyectosDAL.GetResumen("usp_RPT_EstatusProyectos_PagosClientes", EbookDatabase);
        }

        public DataTable ResumenCanc(string EbookDatabase)
        {
            return EstatusProyectosDAL.GetResumen("usp_RPT_EstatusProyectos_Cancelanet", EbookDatabase);
        }

        public DataTable ResumenPolizas(string EbookDatabase)
        {
            return EstatusProyectosDAL.GetResumen("usp_RPT_EstatusProyectos_Contanet", EbookDatabase);
        }

        public bool existConsolidado()
        {
            return EstatusProyectosDAL.ExistConsolidado();
        }

        public void insertBulk(DataTable Table, string TableName)
        {
            EstatusProyectosDAL.InsertBulk(Table, TablaConsolidada(TableName));
        }

        public DataTable ResumenConsolidado(string TableName)
        {
            return EstatusProyectosDAL.GetConsolidado(TablaConsolidada(TableName));
        }

        private static string TablaConsolidada(string TableName)
        {
            string tabla = TablasConsolidadas.FirstOrDefault(x => x.Equals(TableName, StringComparison.OrdinalIgnoreCase));
            if (tabla == null)
                throw new ArgumentException(string.Format("{0} no es una tabla del estatus de proyectos.", TableName), "TableName");
            return tabla;
        }
    }
}
