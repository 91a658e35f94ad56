/*
 * A historic analysis type that adds no members of its own; it derives from CLS_BaseAnalysis and
 * only forwards the historic processes object to the base constructor.
 */
using Ionic.Zip;
using LORVAVEX.PROCNASA.BusinessLayer;

using ReaderCFDI;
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
using HtmlAgilityPack;
using SATDownloaderCore;

namespace SATProcessCore.BusinessLayer.Historics
{
    /// <summary>
    /// This type overrides nothing, so how the analysis runs is decided entirely by
    /// CLS_BaseAnalysis.
    /// </summary>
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
