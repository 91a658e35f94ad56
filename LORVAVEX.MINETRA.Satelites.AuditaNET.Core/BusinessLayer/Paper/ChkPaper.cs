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
        private const string TemplateVersion = "1.0.0";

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
            return new List<CLS_BookStructure>
            {
                Book(CLS_Paper_DAL.BookProveedores, "Proveedores de Paper", "RFC:TEXTO:13", "RazonSocial:TEXTO:255", "Correo:TEXTO:255", "Activo:SINO"),
                Book(CLS_Paper_DAL.BookContactos, "Contactos de los proveedores de Paper", "RFCProveedor:TEXTO:13", "Nombre:TEXTO:255", "Correo:TEXTO:255", "Telefono:TEXTO:50"),
                Book(CLS_Paper_DAL.BookBitacoraModificaciones, "Bitácora de modificaciones de Paper", "UUID:TEXTO:36", "Campo:TEXTO:100", "ValorAnterior:TEXTO:255", "ValorNuevo:TEXTO:255", "Usuario:TEXTO:50", "Fecha:FECHA"),
                Book(CLS_Paper_DAL.BookBitacoraExclusiones, "Bitácora de exclusiones de Paper", "UUID:TEXTO:36", "RFCEmisor:TEXTO:13", "Motivo:TEXTO:255", "Usuario:TEXTO:50", "Fecha:FECHA")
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
                SqlHelper.CHKConnections = Connections;
                int Result = base.ExecuteAssemblyBookStructure();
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

        /// <summary>
        /// A book of header fields given as "Name:TYPE[:Length]".
        /// </summary>
        private static CLS_BookStructure Book(string Name, string Description, params string[] Fields)
        {
            CLS_Template Template = new CLS_Template { Version = TemplateVersion, Description = Name };
            foreach (string Field in Fields)
            {
                string[] Parts = Field.Split(':');
                int Index = Template.Fields.Count;
                Template.Fields.Add(new CLS_Template_Fields
                {
                    SectionType = 'E',
                    FieldType = Parts[1],
                    FieldName = Parts[0],
                    Description = Parts[0],
                    Length = Parts.Length > 2 ? int.Parse(Parts[2]) : 18,
                    Coord_X = 5,
                    Coord_Y = 30 + 25 * Index,
                    Width = 112,
                    BaseField = Index + 2,
                    TabIndex = 4 * (Index + 1),
                    ActualizaChecka = true
                });
            }
            CLS_BookInfo Info = new CLS_BookInfo { Name = Name, Description = Description, IsForModule = true, Status = CLS_BookInfo.eStatus.Busy };
            return new CLS_BookStructure(AssemblyName, Info, Description, Template);
        }
    }
}
