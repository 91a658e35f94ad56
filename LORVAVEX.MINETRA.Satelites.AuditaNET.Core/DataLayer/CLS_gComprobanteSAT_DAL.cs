using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// AuditaNET's book of the CFDI invoices: a header per CFDI (IdgMaestraSAT, its document of
    /// gMaestraSAT) and a detail row per concept.
    /// </summary>
    public class CLS_gComprobanteSAT_DAL : CLS_BookDataObject
    {
        public const string m_BookName = "gComprobanteSATENC";

        public override string BookName
        {
            get { return m_BookName; }
        }

        /// <summary>
        /// The invoice (header) of the CFDI IdgMaestraSAT; null when there is none.
        /// </summary>
        public CLS_gComprobanteInfo GetEntityObject(int IdgMaestraSAT)
        {
            DataTable table = Select("IdgMaestraSAT = @IdgMaestraSAT", new SqlParameter("@IdgMaestraSAT", IdgMaestraSAT));
            if (table.Rows.Count == 0)
                return null;
            DataRow row = table.Rows[0];
            return new CLS_gComprobanteInfo
            {
                ID = GetInt(row, "NUM_DOC"),
                IdgMaestra = GetInt(row, "IdgMaestraSAT"),
                UUID = GetText(row, "UUID"),
                Serie = GetText(row, "Serie"),
                Folio = GetText(row, "Folio"),
                InvoiceDate = GetDate(row, "InvoiceDate"),
                FechaTimbrado = GetDate(row, "FechaTimbrado"),
                FormaDePago = GetText(row, "FormaDePago"),
                CondicionesDePago = GetText(row, "CondicionesDePago"),
                NoCertificadoSAT = GetText(row, "NoCertificadoSAT"),
                SelloCFD = GetText(row, "SelloCFD"),
                SelloSAT = GetText(row, "SelloSAT"),
                EmisorRFC = GetText(row, "EmisorRFC"),
                EmisorRazonSocial = GetText(row, "EmisorRazonSocial"),
                ReceptorRFC = GetText(row, "ReceptorRFC"),
                ReceptorRazonSocial = GetText(row, "ReceptorRazonSocial"),
                ReceptorUsoCFDI = GetText(row, "ReceptorUsoCFDI"),
                Subtotal = GetDouble(row, "Subtotal"),
                Descuento = GetDouble(row, "Descuento"),
                Iva = GetDouble(row, "Iva"),
                Total = GetDouble(row, "Total")
            };
        }

        /// <summary>
        /// Saves the invoice (header) of a CFDI read from the SAT's metadata: the one its CFDI
        /// (IdgMaestraSAT) already has is replaced, else it is added. Returns its NUM_DOC.
        /// </summary>
        public int SaveMetadata(CLS_gComprobanteInfo Info)
        {
            List<CLS_FieldValues> Fields = new List<CLS_FieldValues>
            {
                Number("IdgMaestraSAT", Info.IdgMaestra),
                Text("UUID", Info.UUID),
                Text("Serie", Info.Serie),
                Text("Folio", Info.Folio),
                Date("InvoiceDate", Info.InvoiceDate),
                Date("FechaTimbrado", Info.FechaTimbrado),
                Text("EmisorRFC", Info.EmisorRFC),
                Text("EmisorRazonSocial", Info.EmisorRazonSocial),
                Text("ReceptorRFC", Info.ReceptorRFC),
                Text("ReceptorRazonSocial", Info.ReceptorRazonSocial),
                Number("Subtotal", Info.Subtotal),
                Number("Descuento", Info.Descuento),
                Number("Iva", Info.Iva),
                Number("Total", Info.Total)
            };
            CLS_gComprobanteInfo Current = GetEntityObject(Info.IdgMaestra);
            if (Current == null)
            {
                Info.ID = Insert(Fields);
            }
            else
            {
                Update(Fields, Current.ID);
                Info.ID = Current.ID;
            }
            return Info.ID;
        }

        /// <summary>
        /// Logs in the system log (Estuder) that the user ran the search and download of CFDI in
        /// the SAT portal.
        /// </summary>
        public void insertaBitacora()
        {
            new CLS_Bitacora().PushBitacora(PROCNASA.GLOBAL.gUsuario, CoreFoundation.Estuder.EntityObjects.CLS_BitacoraInfo.eType.EXECUTION,
                "Búsqueda y descarga de CFDI en el portal del SAT", "xANC210015");
        }
    }
}
