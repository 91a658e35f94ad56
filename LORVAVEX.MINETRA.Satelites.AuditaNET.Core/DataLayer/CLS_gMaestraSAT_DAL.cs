/*
 * Reads and writes records of the "gMaestraSAT" book. It does this by overriding the base book
 * DAL's book name and column map, and by running report queries. Update turns an entity into a
 * typed list of column/value pairs and passes it to the book update helper, but only after the
 * book's header table is found. The report methods either call stored procedures on the system
 * connection with the current user's initials, or build SQL text run on this instance's
 * connection. The header table name looked up in Update is kept in a field shared by the instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using System.Linq;
using System.Text;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    public partial class CLS_gMaestraSAT_DAL : CLS_gMaestraDAL
    {
        /// <summary>
        /// Set as a side effect of each Update call from the book's header table lookup; blank or
        /// null means the update is skipped.
        /// </summary>
        string HeaderTableName;



        /// <summary>
        /// Key used both to look up the header table and to address the book in the update helper.
        /// </summary>
        public override string BookName
        {
            get { return "gMaestraSAT"; }
        }

        /// <summary>
        /// Maps each logical field to its column in this book, mostly the field name with a "SAT"
        /// suffix (Año becomes AnioSAT, TipoDeCambio becomes TipoCambioSAT), while ID maps to
        /// NUM_DOC; each read builds a fresh instance.
        /// </summary>
        public override CLS_gMaestraInfo.FieldNames FieldName
        {
            get
            {
                return new CLS_gMaestraSATFieldNames
                {
                    FechaTimbrado = "FechaTimbradoSAT",
                    Folio = "FolioSAT",
                    Iva = "IvaSAT",
                    Origen = "OrigenSAT",
                    IdPDF = "IdPDFSAT",
                    RazonSocialEmisor = "RazonSocialEmisorSAT",
                    RazonSocialReceptor = "RazonSocialReceptorSAT",
                    RFCEmisor = "RFCEmisorSAT",
                    RFCReceptor = "RFCReceptorSAT",
                    Serie = "SerieSAT",
                    Subtotal = "SubtotalSAT",
                    Total = "TotalSAT",
                    XML = "XMLSAT",
                    ID = "NUM_DOC",
                    TipoComprobante = "TipoComprobanteSAT",
                    AgrupacionId = "AgrupacionIdSAT",
                    Año = "AnioSAT",
                    Mes = "MesSAT",
                    Cancelado = "CanceladoSAT",
                    Moneda = "MonedaSAT",
                    TipoDeCambio = "TipoCambioSAT",
                    Informacion = "InformacionSAT",
                    IsValid = "IsValidSAT",
                    ClaveNomina = "ClaveNominaSAT",
                    TipoNomina = "TipoNominaSAT",
                    PeriodicidadPago = "PeriodicidadPagoSAT",
                    FechaPago = "FechaPagoSAT",
                    FechaFacturacion = "FechaFacturacionSAT",
                    CanceladoContabilizado = "CanceladoContabilizadoSAT",
                    Descuento = "DescuentoSAT",
                    ISHPorcentaje = "ISHPorcentajeSAT",
                    ISHImporte = "ISHImporteSAT",
                    LugarExpedicion = "LugarExpedicionSAT"
                };
            }
        }

        /// <summary>
        /// Returns the helper's result for the record whose key is gMaestraInfo.ID, or 0 when the
        /// entity is null or the book has no header table name; column names come from the
        /// FieldName argument, so callers may pass a different map than the property.
        /// </summary>
        public override int Update(CLS_gMaestraInfo gMaestraInfo, CLS_gMaestraInfo.FieldNames FieldName)
        {
            if (gMaestraInfo != null)
            {
                List<CLS_FieldValues> FieldValues = new List<CLS_FieldValues>();
                FieldValues.Add(new CLS_FieldValues(FieldName.FechaTimbrado, gMaestraInfo.FechaTimbrado.ToString(), ModEnums.FieldType.Date));
                FieldValues.Add(new CLS_FieldValues(FieldName.Folio, gMaestraInfo.Folio, ModEnums.FieldType.String));
                FieldValues.Add(new CLS_FieldValues(FieldName.Iva, gMaestraInfo.Iva.ToString(), ModEnums.FieldType.Float));
                FieldValues.Add(new CLS_FieldValues(FieldName.Origen, gMaestraInfo.Origen, ModEnums.FieldType.String));
                FieldValues.Add(new CLS_FieldValues(FieldName.IdPDF, gMaestraInfo.IdPDF.ToString(), ModEnums.FieldType.Float));
                FieldValues.Add(new CLS_FieldValues(FieldName.RazonSocialEmisor, gMaestraInfo.RazonSocialEmisor, ModEnums.FieldType.String));
                FieldValues.Add(new CLS_FieldValues(FieldName.RazonSocialReceptor, gMaestraInfo.RazonSocialReceptor, ModEnums.FieldType.String));
                FieldValues.Add(new CLS_FieldValues(FieldName.RFCEmisor, gMaestraInfo.RFCEmisor, ModEnums.FieldType.String));
                FieldValues.Add(new CLS_FieldValues(FieldName.RFCReceptor, gMaestraInfo.RFCReceptor, ModEnums.FieldType.String));
                FieldValues.Add(new CLS_FieldValues(FieldName.Serie, gMaestraInfo.Serie, ModEnums.FieldType.String));
                FieldValues.Add(new CLS_FieldValues(FieldName.Subtotal, gMaestraInfo.Subtotal.ToString(), ModEnums.FieldType.Float));
                FieldValues.Add(new CLS_FieldValues(FieldName.Total, gMaestraInfo.Total.ToString(), ModEnums.FieldType.Float));
                FieldValues.Add(new CLS_FieldValues(FieldName.XML, gMaestraInfo.XML, ModEnums.FieldType.String));
                // The ID is also written as a column value as well as used as the update key
                // below.
                FieldValues.Add(new CLS_FieldValues(FieldName.ID, gMaestraInfo.ID.ToString(), ModEnums.FieldType.Int));
                FieldValues.Add(new CLS_FieldValues(FieldName.TipoComprobante, gMaestraInfo.TipoComprobante, ModEnums.FieldType.String));
                FieldValues.Add(new CLS_FieldValues(FieldName.AgrupacionId, gMaestraInfo.AgrupacionId.ToString(), ModEnums.FieldType.Float));
                FieldValues.Add(new CLS_FieldValues(FieldName.Año, gMaestraInfo.Año.ToString(), ModEnums.FieldType.Float));
                FieldValues.Add(new CLS_FieldValues(FieldName.Mes, gMaestraInfo.Mes, ModEnums.FieldType.String));
                // Booleans are stored as numeric flags, so Cancelado true is sent as "1" and false
                // as "0"; IsValid and CanceladoContabilizado follow the same rule.
                FieldValues.Add(new CLS_FieldValues(FieldName.Cancelado, (gMaestraInfo.Cancelado == true ? 1 : 0).ToString(), ModEnums.FieldType.Float));
                FieldValues.Add(new CLS_FieldValues(FieldName.Moneda, gMaestraInfo.Moneda, ModEnums.FieldType.String));
                FieldValues.Add(new CLS_FieldValues(FieldName.TipoDeCambio, gMaestraInfo.TipoDeCambio.ToString(), ModEnums.FieldType.Float));
                FieldValues.Add(new CLS_FieldValues(FieldName.Informacion, gMaestraInfo.Informacion, ModEnums.FieldType.String));
                FieldValues.Add(new CLS_FieldValues(FieldName.IsValid, (gMaestraInfo.IsValid == true ? 1 : 0).ToString(), ModEnums.FieldType.Float));
                FieldValues.Add(new CLS_FieldValues(FieldName.ClaveNomina, gMaestraInfo.ClaveNomina, ModEnums.FieldType.String));
                FieldValues.Add(new CLS_FieldValues(FieldName.TipoNomina, gMaestraInfo.TipoNomina, ModEnums.FieldType.String));
                FieldValues.Add(new CLS_FieldValues(FieldName.PeriodicidadPago, gMaestraInfo.PeriodicidadPago, ModEnums.FieldType.String));

                // Dates in year 1900 or earlier, such as an unset DateTime with year 1, are left
                // out of the list, so that column is not part of the update rather than being
                // written as that date.
                if (gMaestraInfo.FechaPago.Year > 1900)
                {
                    FieldValues.Add(new CLS_FieldValues(FieldName.FechaPago, gMaestraInfo.FechaPago.ToString(), ModEnums.FieldType.Date));
                }

                if (gMaestraInfo.FechaFacturacion.Year > 1900)
                {
                    FieldValues.Add(new CLS_FieldValues(FieldName.FechaFacturacion, gMaestraInfo.FechaFacturacion.ToString(), ModEnums.FieldType.Date));
                }

                FieldValues.Add(new CLS_FieldValues(FieldName.CanceladoContabilizado, (gMaestraInfo.CanceladoContabilizado == true ? 1 : 0).ToString(), ModEnums.FieldType.Float));
                FieldValues.Add(new CLS_FieldValues(FieldName.Descuento, gMaestraInfo.Descuento.ToString(), ModEnums.FieldType.Float));
                FieldValues.Add(new CLS_FieldValues(FieldName.ISHPorcentaje, gMaestraInfo.ISHPorcentaje.ToString(), ModEnums.FieldType.Float));
                FieldValues.Add(new CLS_FieldValues(FieldName.ISHImporte, gMaestraInfo.ISHImporte.ToString(), ModEnums.FieldType.Float));
                // A null LugarExpedicion is sent as an empty string.
                FieldValues.Add(new CLS_FieldValues(FieldName.LugarExpedicion, gMaestraInfo.LugarExpedicion != null ? gMaestraInfo.LugarExpedicion.ToString() : string.Empty, ModEnums.FieldType.String));

                // The lookup runs on this DAL's connection string so the header table comes from
                // the same database being updated.
                CLS_MAESTRA _CLS_MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };

                HeaderTableName = _CLS_MAESTRA.GetHeaderTableName(BookName);

                if (!string.IsNullOrWhiteSpace(HeaderTableName))
                    return Functions.UpdateinBook(BookName, FieldValues, null, gMaestraInfo.ID, this.ConnectionString);
            }

            return 0;
        }

        /// <summary>
        /// Returns the yearly summary from the stored procedure on the system connection; a null or
        /// empty Origen becomes a quoted, comma-separated list of the three origins, which the
        /// procedure receives as one string.
        /// </summary>
        public DataTable GetResumenAnual(int Anio, string Origen)
        {
            Hashtable ht = new Hashtable();
            if (string.IsNullOrEmpty(Origen))
            {
                Origen = "'Clientes','Proveedores','Recibos de Nómina'";
            }
            ht.Add("@Anio", Anio);
            ht.Add("@Origen", Origen);
            ht.Add("@Iniciales", gUsuario.Iniciales);

            return SqlHelper.GetTableFromStoredProcedure("usp_RPT_AuditaNet_ResumenAnual", ht, CONFIG.SystemConnectionString,900);
        }

        /// <summary>
        /// Same as GetResumenAnual with an added FechaPago parameter passed through as text,
        /// calling the payments variant of the procedure.
        /// </summary>
        public DataTable GetResumenAnualPagos(int Anio, string Origen, string FechaPago)
        {
            Hashtable ht = new Hashtable();
            if (string.IsNullOrEmpty(Origen))
            {
                Origen = "'Clientes','Proveedores','Recibos de Nómina'";
            }
            ht.Add("@Anio", Anio);
            ht.Add("@Origen", Origen);
            ht.Add("@Iniciales", gUsuario.Iniciales);
            ht.Add("@FechaPago", FechaPago);

            return SqlHelper.GetTableFromStoredProcedure("usp_RPT_AuditaNet_ResumenAnualPagos", ht, CONFIG.SystemConnectionString, 900);
        }

        /// <summary>
        /// Unlike GetResumenAnualPagos, Origen gets no default here, so null or empty values reach
        /// the procedure as given.
        /// </summary>
        public DataTable GetResumenAnualPagos2(int Anio, string Origen, string FechaPago)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@Anio", Anio);
            ht.Add("@Origen", Origen);
            ht.Add("@Iniciales", gUsuario.Iniciales);
            ht.Add("@FechaPago", FechaPago);

            return SqlHelper.GetTableFromStoredProcedure("usp_RPT_AuditaNet_ResumenAnualPagos2", ht, CONFIG.SystemConnectionString, 900);
        }

        /// <summary>
        /// Monthly summary; applies the same default origin list as the yearly report and adds the
        /// month number.
        /// </summary>
        public DataTable GetResumenMensual(int Anio, int Mes, string Origen)
        {
            Hashtable ht = new Hashtable();
            if (string.IsNullOrEmpty(Origen))
            {
                Origen = "'Clientes','Proveedores','Recibos de Nómina'";
            }
            ht.Add("@Anio", Anio);
            ht.Add("@Mes", Mes);
            ht.Add("@Origen", Origen);
            ht.Add("@Iniciales", gUsuario.Iniciales);
            return SqlHelper.GetTableFromStoredProcedure("usp_RPT_AuditaNet_ResumenMensual", ht, CONFIG.SystemConnectionString, 999);
        }

        /// <summary>
        /// Builds an export query over the book's header table for rows whose FechaFacturacionSAT
        /// falls between the two instants, inclusive, matching the given origins and receipt types.
        /// It returns null when no header table name is found.
        /// </summary>
        public DataTable GetDataExportExcel(DateTime DateStart, DateTime DateEnd, List<string> Origin, List<string> TypeOfReceipt)
        {
            try
            {
                var _CLS_MAESTRA = new CLS_MAESTRA();
                var succInv = _CLS_MAESTRA.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(succInv))
                {
                    // Each item is wrapped in single quotes with embedded quotes doubled and null
                    // treated as empty, so ["Clientes", "O'Neil"] becomes 'Clientes','O''Neil' for
                    // the IN list.
                    var origenString = string.Join(",", Origin.Select(o => "'" + (o ?? string.Empty).Replace("'", "''") + "'"));
                    var tipoComprobanteString = string.Join(",", TypeOfReceipt.Select(o => "'" + (o ?? string.Empty).Replace("'", "''") + "'"));

                    var strBuilder = new StringBuilder();
                    strBuilder.AppendLine("SELECT");
                    strBuilder.AppendLine("    RFCReceptorSAT,");
                    strBuilder.AppendLine("    OrigenSAT,");
                    strBuilder.AppendLine("    TipoComprobanteSAT,");
                    // A null or zero cancel flag is reported as 'vigente' and any other value as
                    // 'cancelado'.
                    strBuilder.AppendLine("    CASE WHEN ISNULL(CanceladoSAT, 0) = 0 THEN 'vigente' ELSE 'cancelado' END AS Estatus,");
                    strBuilder.AppendLine("    RFCEmisorSAT,");
                    strBuilder.AppendLine("    RazonSocialEmisorSAT,");
                    strBuilder.AppendLine("    SerieSAT,");
                    strBuilder.AppendLine("    FolioSAT,");
                    strBuilder.AppendLine("    FechaFacturacionSAT,");
                    strBuilder.AppendLine("    FechaTimbradoSAT,");
                    strBuilder.AppendLine("    TotalSAT,");
                    strBuilder.AppendLine("    SubtotalSAT,");
                    strBuilder.AppendLine("    MonedaSAT,");
                    strBuilder.AppendLine("    TipoCambioSAT,");
                    strBuilder.AppendLine("    UUIDSAT,");
                    strBuilder.AppendLine("    VersionSAT,");
                    strBuilder.AppendLine("    FormaDePagoSAT,");
                    strBuilder.AppendLine("    MetodoDePagoSAT");
                    strBuilder.AppendLine("FROM " + succInv);
                    // Dates are written in yyyy-MM-dd HH:mm:ss form, so 2024-03-01 00:00 to
                    // 2024-03-31 23:59:59 covers all of March including its last day up to that
                    // second.
                    strBuilder.AppendLine($"WHERE {"FechaFacturacionSAT"} BETWEEN '{DateStart:yyyy-MM-dd HH:mm:ss}' AND '{DateEnd:yyyy-MM-dd HH:mm:ss}'");
                    strBuilder.AppendLine("AND OrigenSAT IN (" + origenString + ") ");
                    strBuilder.AppendLine("AND TipoComprobanteSAT IN (" + tipoComprobanteString + ") ");
                    // Only rows whose UUIDSAT is exactly 36 characters long are exported.
                    strBuilder.AppendLine("AND LEN(UUIDSAT) = 36 ");
                    strBuilder.AppendLine("ORDER BY FechaFacturacionSAT");
                    return SqlHelper.ExecuteDatatable(strBuilder.ToString(), ConnectionString, 999);
                }
                return null;
            }
            catch (Exception ex)
            {
                // Any error is rethrown as a new exception whose message is the original message
                // prefixed with "ConsultarEmitidosBD: ".
                throw new Exception("ConsultarEmitidosBD: " + ex.Message);
            }
        }

        /// <summary>
        /// Fills the date-range report from a SQL text resource by plain string replacement of the
        /// tokens Fini, Ffin, cancel and tiporig, then runs it on this instance's connection.
        /// </summary>
        public override DataTable GetRangofechas(string FechaInicial, string FechaFinal, bool MostrarCancelados, string Origen)
        {
            if (string.IsNullOrEmpty(Origen))
            {
                // Quotes in this default are already doubled, and a given Origen has each quote
                // doubled, so 'Clientes' arrives in the text as ''Clientes''; this differs from
                // the stored procedure reports, which take the list with single quotes.
                Origen = "''Clientes'',''Proveedores'',''Recibos de Nómina''";
            }
            else
            {
                Origen = Origen.Replace("'", "''");
            }
            
            // The parsed values are discarded; parsing only rejects inputs that DateTime.TryParse
            // cannot read, and the original strings are what get substituted.
            DateTime fechaValidada;
            if (!DateTime.TryParse(FechaInicial, out fechaValidada))
                throw new ArgumentException("Fecha inicial no válida.", "FechaInicial");
            if (!DateTime.TryParse(FechaFinal, out fechaValidada))
                throw new ArgumentException("Fecha final no válida.", "FechaFinal");

            // The MostrarCancelados flag becomes the text "1" or "0" for the cancel token.
            string cancel;
            if (MostrarCancelados)
                cancel = "1";
            else
                cancel = "0";

            // Replace changes every occurrence of each token in the resource text, in the order
            // shown, so each token's text must appear in the resource only where a value belongs.
            return LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(Resources.usp_RPT_AUDITANET_RANGOFECHA.Replace("Fini", FechaInicial).Replace("Ffin", FechaFinal).Replace("cancel", cancel).Replace("tiporig", Origen), ConnectionString, 1800);
        }
        
        /// <summary>
        /// Calls a stored procedure named "USP_RPT_" followed by NombreReporte, so the report name
        /// picks the procedure; Origen is passed unchanged, and unlike the other calls no extra
        /// argument is given to the helper.
        /// </summary>
        public DataTable GetResumenMensualCancelados(int Anio, int Mes, string Origen, string NombreReporte)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@Anio", Anio);
            ht.Add("@Mes", Mes);
            ht.Add("@Origen", Origen);
            ht.Add("@Iniciales", gUsuario.Iniciales);

            return SqlHelper.GetTableFromStoredProcedure("USP_RPT_" + NombreReporte, ht, CONFIG.SystemConnectionString);
        }
    }
}
