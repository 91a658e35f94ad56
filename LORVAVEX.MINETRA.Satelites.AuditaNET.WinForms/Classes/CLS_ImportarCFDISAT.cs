using System;
using System.Data;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    /// <summary>
    /// Import of CFDI into AuditaNET's books: keeps the CFDI imported in a run (dtImported), and
    /// imports a folder of XML or a package keeping (bulk) or replacing (overwrite) the CFDI already
    /// imported.
    /// </summary>
    public class CLS_ImportarCFDISAT
    {
        public DataTable dtImported { get; } = new DataTable("Importados")
        {
            Columns = { "UUID", "Origen", "RFCEmisor", "RFCReceptor", { "FechaFacturacion", typeof(DateTime) }, { "Total", typeof(double) }, { "Cancelado", typeof(bool) }, "Resultado", { "Importado", typeof(bool) } }
        };

        /// <summary>
        /// Adds the CFDI to the ones imported in this run.
        /// </summary>
        public void AddRowToImported(CLS_gMaestraInfo Maestra)
        {
            dtImported.Rows.Add(Maestra.uuid, Maestra.Origen, Maestra.RFCEmisor, Maestra.RFCReceptor, Maestra.FechaFacturacion, Maestra.Total, Maestra.Cancelado, string.Empty, false);
        }

        /// <summary>
        /// Records how the import of the CFDI with that UUID ended (its message, and whether it was
        /// imported).
        /// </summary>
        public void SetResultToImported(string UUID, string Resultado, bool Importado)
        {
            foreach (DataRow Row in dtImported.Select(string.Format("UUID = '{0}'", (UUID ?? string.Empty).Replace("'", "''"))))
            {
                Row["Resultado"] = Resultado;
                Row["Importado"] = Importado;
            }
        }

        /// <summary>
        /// Imports the folder (the current one when empty), leaving the CFDI already imported as
        /// they are.
        /// </summary>
        public void test_bulk(string Directory)
        {
            Import(Directory, false);
        }

        /// <summary>
        /// Imports the folder (the current one when empty), replacing the CFDI already imported.
        /// </summary>
        public void test_overwrite(string Directory)
        {
            Import(Directory, true);
        }

        private static void Import(string Directory, bool Overwrite)
        {
            CLS_SolicitudInfo Solicitud = new CLS_SolicitudInfo { Overwrite = Overwrite, KeepFiles = true };
            new CLS_ImportarCFDISATv2(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)
                .StartImport(Solicitud, string.IsNullOrWhiteSpace(Directory) ? Environment.CurrentDirectory : Directory);
        }
    }
}
