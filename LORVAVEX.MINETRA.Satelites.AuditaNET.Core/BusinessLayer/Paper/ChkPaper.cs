using System;
using System.Collections.Generic;
using System.Drawing;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper;
using LORVAVEX.PROCNASA.Clases;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper
{
    /// <summary>
    /// Creates or completes Paper's books (suppliers, their contacts and the logs of changes and
    /// exclusions) in the project's eBook database, in one transaction.
    /// </summary>
    public class ChkPaper : CLS_AssemblyStructure
    {
        public const string AssemblyName = "Paper";

        public override string GetAssemblyDescription()
        {
            return "Paper: revisión de los pagos a proveedores";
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
            // Each column spec reads name, type and, for text, length. RFC columns take 13
            // characters and UUID columns 36, the length of a UUID in text form.
            return new List<CLS_BookStructure>
            {
                ChkAuditaNET.Book(AssemblyName, CLS_Paper_DAL.BookProveedores, "Proveedores de Paper", "RFC:TEXTO:13", "RazonSocial:TEXTO:255", "Correo:TEXTO:255", "Activo:SINO"),
                ChkAuditaNET.Book(AssemblyName, CLS_Paper_DAL.BookContactos, "Contactos de los proveedores de Paper", "RFCProveedor:TEXTO:13", "Nombre:TEXTO:255", "Correo:TEXTO:255", "Telefono:TEXTO:50"),
                ChkAuditaNET.Book(AssemblyName, CLS_Paper_DAL.BookBitacoraModificaciones, "Bitácora de modificaciones de Paper", "UUID:TEXTO:36", "Campo:TEXTO:100", "ValorAnterior:TEXTO:255", "ValorNuevo:TEXTO:255", "Usuario:TEXTO:50", "Fecha:FECHA"),
                ChkAuditaNET.Book(AssemblyName, CLS_Paper_DAL.BookBitacoraExclusiones, "Bitácora de exclusiones de Paper", "UUID:TEXTO:36", "RFCEmisor:TEXTO:13", "Motivo:TEXTO:255", "Usuario:TEXTO:50", "Fecha:FECHA")
            };
        }

        /// <summary>
        /// Verifies the books inside one transaction: all of them or none; returns how many.
        /// </summary>
        public override int ExecuteAssemblyBookStructure()
        {
            CLS_CHKConnections Connections = new CLS_CHKConnections();
            try
            {
                Connections.StartConnectionsAndTransactions();
                // Set before the base call so that the book verification runs inside the
                // transaction started above.
                SqlHelper.CHKConnections = Connections;
                int Result = base.ExecuteAssemblyBookStructure();
                // Committed only after every book was verified. Any exception lands in the catch,
                // so no partial set of books is kept.
                Connections.CloseWithCommit();
                return Result;
            }
            catch (Exception ex)
            {
                // Rollback is skipped when the shared connections were never set.
                if (SqlHelper.CHKConnections != null)
                {
                    Connections.CloseWithRollBack();
                }
                // Only the message is kept; the original exception is not attached as the inner
                // exception.
                throw new Exception(string.Format("ExecuteAssemblyBookStructure: {0}", ex.Message));
            }
        }
    }
}
