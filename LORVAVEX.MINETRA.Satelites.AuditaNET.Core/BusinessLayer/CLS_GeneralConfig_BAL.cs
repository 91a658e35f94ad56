using System.Collections.Generic;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using Names = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_GeneralConfig_Info.FieldNames;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// The project's general configuration, read from the database given here (the current
    /// project's when none) or from the one passed to GetGeneralConfigInfo.
    /// </summary>
    public class CLS_GeneralConfig_BAL
    {
        private readonly CLS_GeneralConfig_DAL GeneralConfigDAL;

        public string ConnectionString
        {
            get { return GeneralConfigDAL.ConnectionString; }
            set { GeneralConfigDAL.ConnectionString = value; }
        }

        public CLS_GeneralConfig_BAL(string ConnectionString = "")
        {
            GeneralConfigDAL = new CLS_GeneralConfig_DAL(ConnectionString);
        }

        /// <summary>
        /// Empty (Id 0) when the project has no configuration recorded.
        /// </summary>
        public CLS_GeneralConfig_Info GetGeneralConfigInfo()
        {
            return GeneralConfigDAL.GetEntityObject();
        }

        public CLS_GeneralConfig_Info GetGeneralConfigInfo(string ConnectionString)
        {
            return new CLS_GeneralConfig_DAL(string.IsNullOrWhiteSpace(ConnectionString) ? this.ConnectionString : ConnectionString).GetEntityObject();
        }
    
        /// <summary>
        /// The configuration's book (ConfiguracionGeneral) for the module's install: one header
        /// field ('E') for each value CLS_GeneralConfig_Info reads, flags as SINO.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            string[] Flags = { Names.EsDemo, Names.AutoImmportClient, Names.AutoImmportTrabajador, Names.AutoImmportSupplier, Names.AutoImmportProduct, Names.AutoImportTrabajadorProduct, Names.AutoImportSupplierProduct, Names.ImportarEspirit, Names.MostrarImpuestos, Names.MostrarImpuestosDet, Names.MostrarImpuestosSum, Names.EstadoDeCuentaCombustible, Names.TryMonth, Names.VisualizarResumen, Names.LimpiarBitacora };
            string[] Numbers = { Names.TypeBackupZip, Names.TipoMigracion, Names.IntervalDays, Names.PartDay1, Names.PartDay2, Names.DiasAntiguedad };
            string[] Texts = { Names.DownloadZipPath, Names.ContrasenaSAT, Names.FolderFacturasEmitidas, Names.FolderFacturasRecibidas, Names.TipoFecha, Names.FormatOutputName, Names.IDProyEspirit, Names.ImportErrorPath };
            return ChkAuditaNET.Book(AssemblyName, CLS_GeneralConfig_DAL.BookName, "Configuracion general",
                Texts.Select(x => x + ":TEXTO:255").Concat(Numbers.Select(x => x + ":NUMERO")).Concat(Flags.Select(x => x + ":SINO")).ToArray());
        }

        /// <summary>
        /// Adds the configuration's document when there is none: CFDI dated by their stamping, the
        /// SAT's packages downloaded to the folder Descargas beside the program, nothing else set.
        /// </summary>
        public void FillDefaulDataBase()
        {
            if (GeneralConfigDAL.GetEntityObject().Id <= 0)
                CoreFoundation.eBOOK.DataLayer.Functions.InsertinBook(CLS_GeneralConfig_DAL.BookName, new List<CLS_FieldValues>
                {
                    new CLS_FieldValues(Names.TipoFecha, "Fecha de Timbrado"), new CLS_FieldValues(Names.DownloadZipPath, "Descargas")
                }, null, ConnectionString);
        }
    }
}
