using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The invoices of the CFDI of the master book: the header (book gComprobanteENC) and its lines
    /// (book gComprobanteDET, IdComprobante the header's NUM_DOC).
    /// </summary>
    public class CLS_gComprobanteDAL : CLS_BookDataObject
    {
        public const string m_BookName = "gComprobanteENC";
        public const string m_DetailBookName = "gComprobanteDET";

        public override string BookName
        {
            get { return m_BookName; }
        }

        /// <summary>
        /// Adds the invoice and its lines; returns the header's NUM_DOC.
        /// </summary>
        public int Insert(CLS_gComprobanteInfo Info)
        {
            // F supplies only some column names; the other names are literals and must match the
            // header table's columns.
            CLS_gComprobanteInfo.FieldNames F = new CLS_gComprobanteInfo.FieldNames();
            // The header goes first because its NUM_DOC is what each line's IdComprobante points
            // to.
            int id = Insert(new List<CLS_FieldValues>
            {
                Number(F.IdgMaestra, Info.IdgMaestra),
                Text(F.UUID, Info.UUID),
                Text("Serie", Info.Serie),
                Text("Folio", Info.Folio),
                Date("InvoiceDate", Info.InvoiceDate),
                Date("FechaTimbrado", Info.FechaTimbrado),
                Text("FormaDePago", Info.FormaDePago),
                Text("CondicionesDePago", Info.CondicionesDePago),
                Text("NoCertificadoSAT", Info.NoCertificadoSAT),
                Text("SelloCFD", Info.SelloCFD),
                Text("SelloSAT", Info.SelloSAT),
                Text("EmisorRFC", Info.EmisorRFC),
                Text("EmisorRazonSocial", Info.EmisorRazonSocial),
                Text("ReceptorRFC", Info.ReceptorRFC),
                Text("ReceptorRazonSocial", Info.ReceptorRazonSocial),
                Text("ReceptorUsoCFDI", Info.ReceptorUsoCFDI),
                Text(F.CfdiRelacionadoTipoRelacion, Info.CfdiRelacionadoTipoRelacion),
                Text(F.CfdiRelacionadoUUID, Info.CfdiRelacionadoUUID),
                Number("Subtotal", Info.Subtotal),
                Number("Descuento", Info.Descuento),
                Number("Iva", Info.Iva),
                Number("Total", Info.Total)
            });
            // A null Detalle writes the header alone. Each line goes through
            // Functions.InsertinBook into the detail book, on this object's ConnectionString.
            foreach (CLS_gComprobanteDetalleInfo Detalle in Info.Detalle ?? new List<CLS_gComprobanteDetalleInfo>())
            {
                // The line objects are changed in place and end up holding the header's id and
                // their own new ID.
                Detalle.IdComprobante = id;
                Detalle.ID = Functions.InsertinBook(m_DetailBookName, new List<CLS_FieldValues>
                {
                    Number("IdComprobante", id),
                    Text("NoIdentificacion", Detalle.NoIdentificacion),
                    Number("Cantidad", Detalle.Cantidad),
                    Text("Unidad", Detalle.Unidad),
                    Text("Descripcion", Detalle.Descripcion),
                    Number("ValorUnitario", Detalle.valorUnitario),
                    Number("Importe", Detalle.Importe),
                    Text("ClaveProdServ", Detalle.ClaveProdServ),
                    Text("ClaveUnidad", Detalle.ClaveUnidad),
                    Number("Descuento", Detalle.DescuentoC)
                }, null, ConnectionString);
            }
            // Info.ID is set only after every line is written, so a throw from a line leaves
            // Info.ID unchanged.
            Info.ID = id;
            return id;
        }

        /// <summary>
        /// The invoice (header) of the CFDI IdgMaestra; null when there is none.
        /// </summary>
        public CLS_gComprobanteInfo GetEntityObject(int IdgMaestra)
        {
            // When several invoices share IdgMaestra, only the first row returned is read.
            DataTable table = Select("IdgMaestra = @IdgMaestra", new SqlParameter("@IdgMaestra", IdgMaestra));
            if (table.Rows.Count == 0)
                return null;
            DataRow row = table.Rows[0];
            // The lines are not loaded here, so Detalle keeps the object's default.
            return new CLS_gComprobanteInfo
            {
                ID = GetInt(row, "NUM_DOC"),
                IdgMaestra = GetInt(row, "IdgMaestra"),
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
                CfdiRelacionadoTipoRelacion = GetText(row, "CfdiRelacionadoTipoRelacion"),
                CfdiRelacionadoUUID = GetText(row, "CfdiRelacionadoUUID"),
                Subtotal = GetDouble(row, "Subtotal"),
                Descuento = GetDouble(row, "Descuento"),
                Iva = GetDouble(row, "Iva"),
                Total = GetDouble(row, "Total")
            };
        }
    }
}
