using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public partial class CLS_gMaestraDAL
    {
        /// <summary>
        /// Writes the CFDI's values on its document (ID) of the book, under the columns of
        /// FieldName. Returns the rows changed: 0 without a CFDI or without the book.
        /// </summary>
        public virtual int Update(CLS_gMaestraInfo gMaestraInfo, CLS_gMaestraInfo.FieldNames FieldName)
        {
            // A null CFDI returns 0 before the book is looked up or anything is written.
            if (gMaestraInfo == null)
                return 0;

            List<CLS_FieldValues> FieldValues = new List<CLS_FieldValues>();
            // Values are passed as text from ToString() in the current culture, and the field type
            // tells the book how to read each one. Booleans go as 1 or 0.
            FieldValues.Add(new CLS_FieldValues(FieldName.FechaTimbrado, gMaestraInfo.FechaTimbrado.ToString(), ModEnums.FieldType.Date));
            FieldValues.Add(new CLS_FieldValues(FieldName.Folio, gMaestraInfo.Folio, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.Serie, gMaestraInfo.Serie, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.Iva, gMaestraInfo.Iva.ToString(), ModEnums.FieldType.Float));
            FieldValues.Add(new CLS_FieldValues(FieldName.Origen, gMaestraInfo.Origen, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.IdPDF, gMaestraInfo.IdPDF.ToString(), ModEnums.FieldType.Float));
            FieldValues.Add(new CLS_FieldValues(FieldName.RazonSocialEmisor, gMaestraInfo.RazonSocialEmisor, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.RazonSocialReceptor, gMaestraInfo.RazonSocialReceptor, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.RFCEmisor, gMaestraInfo.RFCEmisor, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.RFCReceptor, gMaestraInfo.RFCReceptor, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.Subtotal, gMaestraInfo.Subtotal.ToString(), ModEnums.FieldType.Float));
            FieldValues.Add(new CLS_FieldValues(FieldName.Descuento, gMaestraInfo.Descuento.ToString(), ModEnums.FieldType.Float));
            FieldValues.Add(new CLS_FieldValues(FieldName.Total, gMaestraInfo.Total.ToString(), ModEnums.FieldType.Float));
            FieldValues.Add(new CLS_FieldValues(FieldName.XML, gMaestraInfo.XML, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.TipoComprobante, gMaestraInfo.TipoComprobante, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.AgrupacionId, gMaestraInfo.AgrupacionId.ToString(), ModEnums.FieldType.Float));
            FieldValues.Add(new CLS_FieldValues(FieldName.Año, gMaestraInfo.Año.ToString(), ModEnums.FieldType.Float));
            FieldValues.Add(new CLS_FieldValues(FieldName.Mes, gMaestraInfo.Mes, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.Cancelado, (gMaestraInfo.Cancelado ? 1 : 0).ToString(), ModEnums.FieldType.Float));
            FieldValues.Add(new CLS_FieldValues(FieldName.CanceladoContabilizado, (gMaestraInfo.CanceladoContabilizado ? 1 : 0).ToString(), ModEnums.FieldType.Float));
            FieldValues.Add(new CLS_FieldValues(FieldName.PolizaGenerada, (gMaestraInfo.PolizaGenerada ? 1 : 0).ToString(), ModEnums.FieldType.Float));
            FieldValues.Add(new CLS_FieldValues(FieldName.Moneda, gMaestraInfo.Moneda, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.TipoDeCambio, gMaestraInfo.TipoDeCambio.ToString(), ModEnums.FieldType.Float));
            FieldValues.Add(new CLS_FieldValues(FieldName.Informacion, gMaestraInfo.Informacion, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.IsValid, (gMaestraInfo.IsValid ? 1 : 0).ToString(), ModEnums.FieldType.Float));
            FieldValues.Add(new CLS_FieldValues(FieldName.ClaveNomina, gMaestraInfo.ClaveNomina, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.TipoNomina, gMaestraInfo.TipoNomina, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.PeriodicidadPago, gMaestraInfo.PeriodicidadPago, ModEnums.FieldType.String));
            // An unset date (year 1900 or before) leaves the column as it is.
            if (gMaestraInfo.FechaPago.Year > 1900)
                FieldValues.Add(new CLS_FieldValues(FieldName.FechaPago, gMaestraInfo.FechaPago.ToString(), ModEnums.FieldType.Date));
            if (gMaestraInfo.FechaFacturacion.Year > 1900)
                FieldValues.Add(new CLS_FieldValues(FieldName.FechaFacturacion, gMaestraInfo.FechaFacturacion.ToString(), ModEnums.FieldType.Date));
            FieldValues.Add(new CLS_FieldValues(FieldName.ISHPorcentaje, gMaestraInfo.ISHPorcentaje.ToString(), ModEnums.FieldType.Float));
            FieldValues.Add(new CLS_FieldValues(FieldName.ISHImporte, gMaestraInfo.ISHImporte.ToString(), ModEnums.FieldType.Float));
            // A null place of issue is written as empty text, while the other text fields pass
            // their value as it is.
            FieldValues.Add(new CLS_FieldValues(FieldName.LugarExpedicion, gMaestraInfo.LugarExpedicion ?? string.Empty, ModEnums.FieldType.String));

            // The header table is looked up on every call and kept in HeaderTableName. A blank
            // name means the book is absent, and nothing is written.
            HeaderTableName = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrWhiteSpace(HeaderTableName))
                return 0;
            // gMaestraInfo.ID picks the document that is changed.
            return Functions.UpdateinBook(BookName, FieldValues, null, gMaestraInfo.ID, ConnectionString);
        }

        /// <summary>
        /// Same, under the book's own columns (FieldName).
        /// </summary>
        public int Update(CLS_gMaestraInfo gMaestraInfo)
        {
            return Update(gMaestraInfo, FieldName);
        }

        /// <summary>
        /// The CFDI of the book billed from FechaInicial to FechaFinal (whole days) whose origin is
        /// in Origen (a list such as 'Clientes','Proveedores'; the three origins when empty), the
        /// cancelled ones only when MostrarCancelados. Without the book the table comes back
        /// empty.
        /// </summary>
        public virtual DataTable GetRangofechas(string FechaInicial, string FechaFinal, bool MostrarCancelados, string Origen)
        {
            DateTime Inicio, Fin;
            // Both dates are parsed with the current culture. Text that does not parse throws
            // rather than giving an empty table.
            if (!DateTime.TryParse(FechaInicial, out Inicio))
                throw new ArgumentException("Fecha inicial no válida.", "FechaInicial");
            if (!DateTime.TryParse(FechaFinal, out Fin))
                throw new ArgumentException("Fecha final no válida.", "FechaFinal");
            // Each origin must equal a value of the Origen column. Quotes and spaces are stripped
            // below, so 'Clientes' and Clientes match alike.
            if (string.IsNullOrEmpty(Origen))
                Origen = "'Clientes','Proveedores','Recibos de Nómina'";

            HeaderTableName = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrEmpty(HeaderTableName))
                return new DataTable();

            CLS_gMaestraInfo.FieldNames F = FieldName;
            // Only the date part is kept and the column is cast to DATE, so the end day counts in
            // full. For example, 01/03 to 01/03 returns every CFDI billed that day, whatever its
            // hour.
            List<SqlParameter> Parameters = new List<SqlParameter> { new SqlParameter("@FechaInicial", Inicio.Date), new SqlParameter("@FechaFinal", Fin.Date) };
            // Each origin becomes its own parameter, so the list never enters the SQL text. For
            // example, "'Clientes','Proveedores'" gives @Origen0 = Clientes and @Origen1 =
            // Proveedores. An origin holding a comma is split in two.
            string[] Origenes = Origen.Split(',').Select(o => o.Trim().Trim('\'')).ToArray();
            for (int i = 0; i < Origenes.Length; i++)
                Parameters.Add(new SqlParameter("@Origen" + i, Origenes[i]));

            // Column and table names come from FieldName and the book and are put into the text
            // unbracketed; only the dates and origins are parameters. A NULL in Cancelado counts
            // as not cancelled. Rows are sorted by billing date, then by document number.
            string Sql = string.Format("SELECT {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, {12}, {13}, {14}, {15}, {16}, {17} FROM {18} " +
                "WHERE NUM_DOC > 0 AND CAST({6} AS DATE) BETWEEN @FechaInicial AND @FechaFinal AND {2} IN ({19}){20} ORDER BY {6}, {0}",
                F.ID, F.uuid, F.Origen, F.TipoComprobante, F.Serie, F.Folio, F.FechaFacturacion, F.FechaTimbrado, F.RFCEmisor, F.RazonSocialEmisor,
                F.RFCReceptor, F.RazonSocialReceptor, F.Moneda, F.TipoDeCambio, F.Subtotal, F.Iva, F.Total, F.Cancelado, HeaderTableName,
                string.Join(", ", Origenes.Select((o, i) => "@Origen" + i)), MostrarCancelados ? "" : string.Format(" AND ISNULL({0}, 0) = 0", F.Cancelado));
            return SqlHelper.ExecuteDatatableWithParameters(Sql, ConnectionString, Parameters.ToArray());
        }

        /// <summary>
        /// Yearly summary of the payments of the Guardata master book (report
        /// usp_RPT_Guardata_ResumenAnualPagos), with the same parameters as AuditaNET's.
        /// </summary>
        public DataTable GetResumenAnualPagosG(int Anio, string Origen, string FechaPago)
        {
            // Unlike GetRangofechas, the origin list is passed whole as one parameter, quotes
            // included, for the stored procedure to read.
            Hashtable ht = new Hashtable();
            if (string.IsNullOrEmpty(Origen))
            {
                Origen = "'Clientes','Proveedores','Recibos de Nómina'";
            }
            ht.Add("@Anio", Anio);
            ht.Add("@Origen", Origen);
            // The initials come from gUsuario. The report runs on the system connection, not on
            // this object's ConnectionString, with 900 as its timeout.
            ht.Add("@Iniciales", gUsuario.Iniciales);
            ht.Add("@FechaPago", FechaPago);

            return SqlHelper.GetTableFromStoredProcedure("usp_RPT_Guardata_ResumenAnualPagos", ht, CONFIG.SystemConnectionString, 900);
        }
    }
}
