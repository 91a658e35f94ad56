using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.Divisas;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.ImpLocal;
using LORVAVEX.PROCNASA.Clases;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Install and update of the AuditaNET module: creates or completes its books (the master book
    /// of the CFDI read from the SAT, gMaestraSAT, its currency and local taxes complements, and the
    /// general configuration with its one document, the lists of articles 69 and 69-B with their
    /// logs) in the project's eBook database, all in one transaction.
    /// </summary>
    public class ChkAuditaNET : CLS_AssemblyStructure
    {
        public const string AssemblyName = "AuditaNET";

        public override string GetAssemblyDescription()
        {
            return "AuditaNET: auditoría de los CFDI del SAT";
        }

        public override Image GetAssemblyIcon()
        {
            return null;
        }

        public override string GetAssemblyName()
        {
            return AssemblyName;
        }

        public override string GetAssemblyUrl()
        {
            return string.Empty;
        }

        public override List<CLS_BookStructure> GetDefaultBookStruct()
        {
            return new List<CLS_BookStructure>
            {
                new CLS_gMaestraSAT_BAL().GetBookStructure(AssemblyName),
                new CLS_Divisas_BAL().GetBookStructure(AssemblyName),
                new CLS_ImpuestosLocalesBAL().GetBookStructure(AssemblyName),
                new CLS_TrasladosLocalesBAL().GetBookStructure(AssemblyName),
                new CLS_RetencionesLocalesBAL().GetBookStructure(AssemblyName),
                new CLS_GeneralConfig_BAL().GetBookStructure(AssemblyName)
            }.Concat(Articulo69.CLS_ArticuloListaBAL.GetBookStructures(AssemblyName)).ToList();
        }

        /// <summary>
        /// Verifies the books inside one transaction, committed when all of them are done and
        /// rolled back on the first failure; returns how many were verified.
        /// </summary>
        public override int ExecuteAssemblyBookStructure()
        {
            CLS_CHKConnections Connections = new CLS_CHKConnections();
            try
            {
                Connections.StartConnectionsAndTransactions();
                SqlHelper.CHKConnections = Connections;
                int Result = base.ExecuteAssemblyBookStructure();
                new CLS_GeneralConfig_BAL().FillDefaulDataBase();
                Connections.CloseWithCommit();
                return Result;
            }
            catch (Exception ex)
            {
                if (SqlHelper.CHKConnections != null)
                {
                    Connections.CloseWithRollBack();
                }
                throw new Exception(string.Format("ExecuteAssemblyBookStructure: {0}", ex.Message));
            }
        }
    }
}
