using Ionic.Zip;
using LORVAVEX.EVRERA.BusinessLayer;

using ReaderCFDI;
using ReaderCFDI.Complementos.BancaElectronica;
using ReaderCFDI.Complementos.Estado;
using ReaderCFDI.Complementos.Historico;
using ReaderCFDI.Complementos.INE;
using ReaderCFDI.Complementos.INEv1_1;
using ReaderCFDI.Complementos.LeyendasFiscales;
using ReaderCFDI.Complementos.Nomina;
using ReaderCFDI.Complementos.Pagos;
using ReaderCFDI.Complementos.Timbrado;
using ReaderCFDI.Complementos.TuristaPasajeroExtranjero;
using ReaderCFDI.Complementos.Donatarias;
using ReaderCFDI.Complementos.EstadoDeCuentaCombustible;
using LORVAVEX.MINETRA.CoreFoundation.Common.BusinessLayer;

using SATProcessCore.DataLayer.Permissions;
using SATProcessCore.DataLayer.Historico;
using SATProcessCore.EntityObjects.Configuration.Historics;
using SATProcessCore.EntityObjects.Historics;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.Global;
using SATProcessCore.BusinessLayer.Configuration.Historics;
using System.Data.SqlClient;
using SATProcessCore.Properties;
using SATProcessCore.DataLayer.Administration;
using SATProcessCore.BusinessLayer.Administration;
using SATProcessCore.EntityObjects.Administration;
using HtmlAgilityPack;
using SATDownloaderCore;

namespace SATProcessCore.BusinessLayer.Historics
{
    public class CLS_StandardAnalysis : CLS_BaseAnalysis
    {
        /// <summary>
        /// No extra setup; the historic processes object is handed straight to the base class.
        /// </summary>
        public CLS_StandardAnalysis(CLS_HistoricProcesses_BAL historicProcesses)
            : base(historicProcesses)
        {
            
        }
    }
}
