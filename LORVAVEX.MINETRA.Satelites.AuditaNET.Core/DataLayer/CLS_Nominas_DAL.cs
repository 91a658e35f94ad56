/*
 * Builds and runs SQL queries that fetch one month and year of stored receipt records, then turns
 * each result row into an entity object. Each query method first asks CLS_MAESTRA for the header
 * table linked to the gMaestraSAT book, and it queries only when that name is non-empty. The
 * general queries narrow rows by origin. When the user-serie or user-sucursal options are active
 * for the current user, they also limit rows to that user's assigned series or branches; the
 * traslado query filters on TipoComprobante instead. Rows are mapped by GetEntityObjects,
 * GetTrasladoEntityObjects or a CLS_gMaestraDAL instance, and text values reach the SQL through
 * EscapeSqlLiteral and QuoteSqlLiteralList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Keeps only a connection string and the most recently looked-up header table name between
    /// calls. The query methods need no call order beyond construction.
    /// </summary>
    public class CLS_Nominas_DAL
    {
        #region "Propiedades"

        /// <summary>
        /// Book key passed to CLS_MAESTRA.GetHeaderTableName at the start of every query method;
        /// the table name it returns goes into each FROM clause under the alias Maestra.
        /// </summary>
        public const string BookName = "gMaestraSAT";
        /// <summary>
        /// Public storage behind ConnectionString, so both properties read and write the same
        /// value. It is passed to CLS_MAESTRA for the table lookup and used for the main SELECT of
        /// each query.
        /// </summary>
        public string m_ConnectionString { get; set; }

        public string ConnectionString
        {
            get
            {
                return m_ConnectionString;
            }
            set
            {
                m_ConnectionString = value;
            }
        }

        #endregion
        #region "Variables"
        PROCNASA.DataAccess.SqlHelper sqlHelper = new SqlHelper();
        /// <summary>
        /// Row mapper used only by the first GetEntityObjectsbyMesAño overload; it turns each
        /// DataRow into a CLS_gMaestraInfo.
        /// </summary>
        CLS_gMaestraDAL CLSMaestraDal = new CLS_gMaestraDAL();
        /// <summary>
        /// Overwritten at the start of every query method and read only later in that same call, so
        /// after a call it holds the table found by the latest lookup.
        /// </summary>
        string HeaderTableName = string.Empty;
        #endregion
        #region "Constructor"

        /// <summary>
        /// Leaves ConnectionString null when the global system connection string is null, empty or
        /// whitespace, and it stays null until a caller sets it. The per-user option checks inside
        /// the query methods always use the global system connection string directly, not this
        /// property.
        /// </summary>
        public CLS_Nominas_DAL()
        {

            #region "ConnectionString"
            if (!string.IsNullOrWhiteSpace(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                this.ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
            #endregion

        }
        #endregion
        #region "FUNCIONES PUBLICAS"

        /// <summary>
        /// Recupera  Lista de objetos  de nomina  de  acuerdo al  Mes y Año
        /// </summary>
        public List<CLS_gMaestraInfo> GetEntityObjectsbyMesAño(string Mes, int Anio, bool IncludeXML, string Origen = "'Clientes','Proveedores','Recibos de Nómina'")
        {
            // Returns null, not an empty list, when no header table name is found or the query
            // returns no rows, so callers must check for null. Origen is a comma-separated list of
            // origins, quoted or bare. Any error is rethrown as a plain Exception that carries
            // only the original message.
            try
            {
                // The lookup object is given this instance's connection string, so the table name
                // comes from the same database that the main SELECT reads.
                CLS_MAESTRA BO = new CLS_MAESTRA();
                BO.ConnectionString = this.m_ConnectionString;
                // The whole query is built and run only when this lookup returns a non-empty name;
                // otherwise the method falls through to return null.
                HeaderTableName = BO.GetHeaderTableName(BookName);

                if (!String.IsNullOrEmpty(HeaderTableName))
                {
                    // Two origin predicates. Client and payroll-receipt rows go through
                    // colClientes, which a serie rule may narrow. Supplier rows go through
                    // colProveedor, which a branch rule may narrow.
                    string colClientes = string.Format("Maestra.{0} IN ('Clientes','Recibos de Nómina')", "Origen");
                    string colProveedor = string.Format("Maestra.{0} = 'Proveedores'", "Origen");

                    #region "USO DE SERIES POR USUARIO"

                    // The scalar is 1 only when the aud_userserie row in dbconf_bloq has Estatus
                    // 'A' and the current user's initials have at least one Aud_UserSerie row with
                    // num_doc above zero; otherwise it is 0. The initials are escaped before they
                    // are embedded in the query.
                    bool SerieXUsuario = System.Convert.ToInt32(PROCNASA.DataAccess.SqlHelper.ExecuteScalar(string.Format("if exists(select cve_bloq from dbconf_bloq where des_bloq = 'aud_userserie' and Estatus = 'A') and exists(select num_doc from Aud_UserSerie where AsignadoAUsuario = '{0}' and num_doc > 0) select 1; else select 0;", EscapeSqlLiteral(PROCNASA.GLOBAL.gUsuario.Iniciales)), PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) > 0;

                    // When this option applies, client and receipt rows must have a Serie assigned
                    // to the user. Supplier rows are not affected.
                    if (SerieXUsuario)
                    {
                        colClientes = string.Concat(colClientes, string.Format(" and Maestra.{0} in (select UserSerie.Serie from Aud_UserSerie UserSerie where UserSerie.AsignadoAusuario = '{1}' and UserSerie.num_doc > 0)", "Serie", EscapeSqlLiteral(PROCNASA.GLOBAL.gUsuario.Iniciales)));
                    }

                    #endregion

                    // Runs the same two-part check for aud_usersucursal and Aud_UserSucursal. When
                    // it returns 1, supplier rows are limited to the Sucursal values assigned to
                    // the user, while client rows keep only the serie rule.
                    bool SucursalXUsuario = System.Convert.ToInt32(PROCNASA.DataAccess.SqlHelper.ExecuteScalar(string.Format("if exists(select cve_bloq from dbconf_bloq where des_bloq = 'aud_usersucursal' and Estatus = 'A') and exists(select num_doc from Aud_UserSucursal where AsignadoAUsuario = '{0}' and num_doc > 0) select 1; else select 0;", EscapeSqlLiteral(PROCNASA.GLOBAL.gUsuario.Iniciales)), PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) > 0;

                    if (SucursalXUsuario)
                    {
                        colProveedor = string.Concat(colProveedor, string.Format(" and Maestra.{0} in (select UserSucursal.Sucursal from Aud_UserSucursal UserSucursal where UserSucursal.AsignadoAusuario = '{1}' and UserSucursal.num_doc > 0)", "Sucursal", EscapeSqlLiteral(PROCNASA.GLOBAL.gUsuario.Iniciales)));
                    }

                    // With neither option active this gives " AND ((Maestra.Origen =
                    // 'Proveedores') or (Maestra.Origen IN ('Clientes','Recibos de Nómina')))". A
                    // row passes if either side holds. The clause is appended after the caller's
                    // Origen IN list, so a row must also match one of the caller's origins.
                    string whereCommand = string.Format(" AND (({0}) or ({1}))", colProveedor, colClientes);

                    // A null or empty Origen falls back to all three origins, so the IN list built
                    // below is never empty in this overload.
                    if (String.IsNullOrEmpty(Origen))
                        Origen = "'Clientes','Proveedores','Recibos de Nómina'";
                    StringBuilder sqlCommand = new StringBuilder();

                    // Every line of the column list ends in a comma up to MetodoDePago, which has
                    // none. The MontoPago and Xml lines begin with a comma, so Xml can be added or
                    // left out without breaking the list.
                    sqlCommand.AppendLine(string.Format("SELECT {0}, {1}, {2}, {3}, {4},", "Num_Doc",
                                                                                                "AgrupacionId",
                                                                                                    "Anio",
                                                                                                        "Cancelado",
                                                                                                            "CanceladoContabilizado"));

                    sqlCommand.AppendLine(string.Format("{0}, {1}, {2}, {3},", "ClaveNomina",
                                                                                        "FechaFacturacion",
                                                                                            "FechaGeneracionPoliza",
                                                                                                "FechaPago"));

                    sqlCommand.AppendLine(string.Format("{0}, {1}, {2}, {3}, {4},", "FechaTimbrado",
                                                                                                "Folio",
                                                                                                    "IdPDF",
                                                                                                        "Informacion",
                                                                                                            "IsValid"));
                    // Converts Iva with the exchange rate. When TipoCambio is above zero and
                    // Moneda is neither 'MXN' nor 'PESOS', Iva is multiplied by TipoCambio and
                    // keeps the Iva column name. Example: Iva 16, TipoCambio 20 and Moneda 'USD'
                    // give 320. The same row with Moneda 'MXN', or with a null TipoCambio (treated
                    // as 0), stays 16.
                    sqlCommand.AppendLine(string.Format("case when isnull({5},0)>0 and ({2} Not in ('MXN')) and ({2} not in ('PESOS')) then {0}*{5} else {0} end as {0} , {1}, {2}, {3}, {4},", "Iva",
                                                                                            "Mes",
                                                                                                "Moneda",
                                                                                                   "Origen",
                                                                                                        "PeriodicidadPago",
                                                                                                            "TipoCambio"));

                    sqlCommand.AppendLine(string.Format("{0}, {1}, {2}, {3}, {4},", "PolizaGenerada",
                                                                                            "RazonSocialEmisor",
                                                                                                "RazonSocialReceptor",
                                                                                                        "RFCEmisor",
                                                                                                            "RFCReceptor"));
                    // Applies the same conversion rule to Subtotal, while TipoCambio itself is
                    // selected unchanged alongside it.
                    sqlCommand.AppendLine(string.Format("{0}, case when isnull({3},0)>0 and ({5} not in ('MXN')) and ({5} not in ('PESOS')) then {1}*{3} else {1} end as {1} , {2}, {3}, {4},", "Serie",
                                                                                            "Subtotal",
                                                                                                "TipoComprobante",
                                                                                                        "TipoCambio",
                                                                                                            "TipoNomina",
                                                                                                                "Moneda"));

                    // Total gets the same conversion. For example, Total 116 with TipoCambio 20
                    // and Moneda 'EUR' comes back as 2320.
                    sqlCommand.AppendLine(string.Format("case when isnull({2},0)>0 and ({3} not in ('MXN')) and ({3} not in ('PESOS')) then {0}*{2} else {0} end as {0} , {1},", "Total",
                                                                                                                    "UUID",
                                                                                                                    "TipoCambio",
                                                                                                                    "Moneda"));

                    sqlCommand.AppendLine(string.Format("{0},", "AcuseCancelado"));

                    sqlCommand.AppendLine(string.Format("{0},", "Descuento"));

                    sqlCommand.AppendLine(string.Format("{0},", "ISHPorcentaje"));

                    sqlCommand.AppendLine(string.Format("{0},", "ISHImporte"));

                    sqlCommand.AppendLine(string.Format("{0},", "Version"));

                    sqlCommand.AppendLine(string.Format("{0},", "FormaDePago"));

                    sqlCommand.AppendLine(string.Format("{0}", "MetodoDePago"));

                    sqlCommand.AppendLine(string.Format(",{0}", "MontoPago"));

                    #region "XML"
                    // The Xml column is selected only when IncludeXML is true; otherwise the row
                    // has no Xml column at all.
                    if (IncludeXML)
                        sqlCommand.AppendLine(string.Format(",{0}", "Xml"));
                    #endregion

                    // Mes is escaped and quoted, and Anio is also written inside quotes, so both
                    // are compared as text literals. Origen goes through QuoteSqlLiteralList, so
                    // 'Clientes','Proveedores' and Clientes,Proveedores produce the same IN list.
                    // Rows with NUM_DOC zero or below are excluded.
                    sqlCommand.AppendLine(string.Format("FROM {0} Maestra WHERE (NUM_DOC > 0) AND (MES = '{1}') AND (ANIO = '{2}') AND ({3} IN ({4})){5}",
                                                                     HeaderTableName,
                                                                         EscapeSqlLiteral(Mes),
                                                                             Anio,
                                                                                "Origen",
                                                                                    QuoteSqlLiteralList(Origen),
                                                                                        whereCommand));

                    var Dt = SqlHelper.ExecuteDatatable(sqlCommand.ToString(), ConnectionString);

                    // A null table or zero rows skips the mapping, and the method returns null
                    // below.
                    if ((Dt != null) && (Dt.Rows.Count > 0))
                    {
                        List<CLS_gMaestraInfo> ListMaestra = new List<CLS_gMaestraInfo>();
                        foreach (DataRow Row in Dt.Rows)
                        {
                            // Each row is mapped by CLS_gMaestraDAL, so this overload returns
                            // CLS_gMaestraInfo objects, unlike the methods below.
                            ListMaestra.Add(CLSMaestraDal.GetEntityObjects(Row));
                        }
                        return ListMaestra;
                    }
                }

            }
            catch (Exception ex)
            {
                // Wrapping passes on only the message; the original exception type and stack trace
                // are not carried to the caller.
                throw new Exception(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Recupera  Lista de objetos  Cancelados de Nomina de acuerdo al Mes y Año
        /// </summary>
        public List<CLS_gMaestraEspecialNominaInfo> GetEntityObjectsbyMesAño(string Mes, int Anio, bool IncludeXML, CLS_gMaestraInfo.FieldNames FieldName, int Status, string Origen = "'Clientes','Proveedores','Recibos de Nómina'")
        {
            // Takes every column name from FieldName instead of literals, returns Cancelado as
            // text, and lets Status select canceled or current rows. Returns an empty list, never
            // null, when nothing is found. Unlike the first overload, an empty Origen is not
            // replaced with a default list.
            try
            {
                CLS_MAESTRA BO = new CLS_MAESTRA();
                BO.ConnectionString = this.m_ConnectionString;
                HeaderTableName = BO.GetHeaderTableName(BookName);
                BO.GetHeaderTableName("gComprobanteSATENC");
                BO.GetHeaderTableName("gRecibosSAT");

                StringBuilder sqlCommand = new StringBuilder();
                // When no header table name is found, everything is skipped, including the
                // user-option checks.
                if (!String.IsNullOrEmpty(HeaderTableName))
                {
                    string colClientes = string.Format("Maestra.{0} IN ('Clientes','Recibos de Nómina')", FieldName.Origen);
                    string colProveedor = string.Format("Maestra.{0} = 'Proveedores'", FieldName.Origen);

                    // Performs the same active-option-and-assignment check as the first overload;
                    // it is built here and executed further down.
                    var sqlBloqSerie = string.Format("if exists(select cve_bloq from dbconf_bloq where des_bloq = 'aud_userserie' and Estatus = 'A') and exists(select num_doc from Aud_UserSerie where AsignadoAUsuario = '{0}' and num_doc > 0) select 1; else select 0;", EscapeSqlLiteral(PROCNASA.GLOBAL.gUsuario.Iniciales));

                    #region "Filtrar canceladas si el status maestra es > 0 "
                    // Status 1 adds CanceladoSAT = 1, and Status 0 adds CanceladoSAT = 0. Any
                    // other value, such as -1 or 2, adds no cancellation filter. The text is
                    // appended at the very end of the WHERE clause.
                    string WhereStatus;
                    switch (Status)
                    {
                        case 1:
                            WhereStatus = "AND CanceladoSAT = 1";
                            break;
                        case 0:
                            WhereStatus = "AND CanceladoSAT = 0";
                            break;
                        default:
                            WhereStatus = string.Empty;
                            break;
                    }
                    #endregion

                    bool SerieXUsuario = System.Convert.ToInt32(PROCNASA.DataAccess.SqlHelper.ExecuteScalar(sqlBloqSerie, PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) > 0;

                    if (SerieXUsuario)
                    {
                        colClientes = string.Concat(colClientes, string.Format(" and Maestra.{0} in (select UserSerie.Serie from Aud_UserSerie UserSerie where UserSerie.AsignadoAusuario = '{1}' and UserSerie.num_doc > 0)", FieldName.Serie, EscapeSqlLiteral(PROCNASA.GLOBAL.gUsuario.Iniciales)));
                    }

                    #region "USO DE SUCURSAL POR USUARIO"

                    // The branch rule is checked only when FieldName.Folio is not "FolioSAT",
                    // compared case-insensitively. With that name, supplier rows get no branch
                    // limit and the aud_usersucursal query is never run.
                    if (string.Compare(FieldName.Folio, "FolioSAT", true) != 0)
                    {
                        bool SucursalXUsuario = System.Convert.ToInt32(PROCNASA.DataAccess.SqlHelper.ExecuteScalar(string.Format("if exists(select cve_bloq from dbconf_bloq where des_bloq = 'aud_usersucursal' and Estatus = 'A') and exists(select num_doc from Aud_UserSucursal where AsignadoAUsuario = '{0}' and num_doc > 0) select 1; else select 0;", EscapeSqlLiteral(PROCNASA.GLOBAL.gUsuario.Iniciales)), PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) > 0;
                        if (SucursalXUsuario)
                        {
                            colProveedor = string.Concat(colProveedor, string.Format(" and Maestra.{0} in (select UserSucursal.Sucursal from Aud_UserSucursal UserSucursal where UserSucursal.AsignadoAusuario = '{1}' and UserSucursal.num_doc > 0)", FieldName.Sucursal, EscapeSqlLiteral(PROCNASA.GLOBAL.gUsuario.Iniciales)));
                        }
                    }

                    #endregion

                    // Turns the raw cancellation flag into text: 0 becomes 'Vigente' and 1 becomes
                    // 'Cancelado'. Any other value, or null, gives SQL NULL because the CASE has
                    // no ELSE. The result column is named CanceladoSAT.
                    var colFrameStatus = string.Format("CASE WHEN {0} = 0 THEN 'Vigente' WHEN {0} = 1 THEN 'Cancelado' END AS CanceladoSAT", FieldName.Cancelado);

                    string whereCommand = string.Format(" AND (({0}) or ({1}))", colProveedor, colClientes);

                    // Follows the same column order and comma rule as the first overload, but
                    // without currency conversion: Subtotal, Total and TipoDeCambio come back as
                    // stored. Iva is not selected, which is why GetEntityObjects checks for that
                    // column before reading it.
                    sqlCommand.AppendLine(string.Format("SELECT {0}, {1}, {2}, {3}, {4},", FieldName.ID,
                                                                                                FieldName.AgrupacionId,
                                                                                                    FieldName.Año,
                                                                                                        colFrameStatus,
                                                                                                            FieldName.CanceladoContabilizado));

                    sqlCommand.AppendLine(string.Format("{0}, {1}, {2}, {3},", FieldName.ClaveNomina,
                                                                                        FieldName.FechaFacturacion,
                                                                                            FieldName.FechaGeneracionPoliza,
                                                                                                FieldName.FechaPago));

                    sqlCommand.AppendLine(string.Format("{0}, {1}, {2}, {3}, {4},", FieldName.FechaTimbrado,
                                                                                                FieldName.Folio,
                                                                                                    FieldName.IdPDF,
                                                                                                        FieldName.Informacion,
                                                                                                            FieldName.IsValid));

                    sqlCommand.AppendLine(string.Format("{0}, {1}, {2},", FieldName.Mes,
                                                                                FieldName.Moneda,
                                                                                    FieldName.Origen));

                    sqlCommand.AppendLine(string.Format("{0}, {1}, {2}, {3}, {4},", FieldName.PolizaGenerada,
                                                                                            FieldName.RazonSocialEmisor,
                                                                                                FieldName.RazonSocialReceptor,
                                                                                                        FieldName.RFCEmisor,
                                                                                                            FieldName.RFCReceptor));

                    // LOWER changes the TipoComprobante value to lower case, but the AS keeps its
                    // name, so the row mapper still finds it under FieldName.TipoComprobante.
                    sqlCommand.AppendLine(string.Format("{0}, {1}, LOWER({2}) AS {2}, {3}, {4},", FieldName.Serie,
                                                                                            FieldName.Subtotal,
                                                                                                FieldName.TipoComprobante,
                                                                                                        FieldName.TipoDeCambio,
                                                                                                            FieldName.TipoNomina));

                    sqlCommand.AppendLine(string.Format("{0}, {1},", FieldName.Total,
                                                                                    FieldName.uuid));

                    sqlCommand.AppendLine(string.Format("{0},", FieldName.AcuseCancelado));

                    sqlCommand.AppendLine(string.Format("{0},", FieldName.Descuento));

                    sqlCommand.AppendLine(string.Format("{0},{1},", FieldName.ISHPorcentaje, FieldName.ISHImporte));

                    sqlCommand.AppendLine(string.Format("{0},", FieldName.VersionCFDI));

                    sqlCommand.AppendLine(string.Format("{0},", FieldName.FormaDePago));

                    sqlCommand.AppendLine(string.Format("{0}", FieldName.MetodoDePago));

                    sqlCommand.AppendLine(string.Format(",{0}", FieldName.MontoPago));


                    #region "XML"
                    if (IncludeXML)
                        sqlCommand.AppendLine(string.Format(",{0}", FieldName.XML));
                    #endregion

                    // The placeholders do not follow argument order: {4} is the year column
                    // compared with '{2}' (Anio), and {3} is the month column compared with '{1}'
                    // (escaped Mes). whereCommand follows the origin IN list, and WhereStatus
                    // comes last after a space.
                    sqlCommand.AppendLine(string.Format("FROM {0} Maestra WHERE (NUM_DOC > 0) AND ({4} = '{2}') AND ({3} = '{1}') AND ({5} IN ({6})){7} {8}",
                                                                                    HeaderTableName,
                                                                                        EscapeSqlLiteral(Mes),
                                                                                            Anio,
                                                                                                FieldName.Mes,
                                                                                                    FieldName.Año,
                                                                                                        FieldName.Origen,
                                                                                                            QuoteSqlLiteralList(Origen),
                                                                                                                whereCommand,
                                                                                                                WhereStatus));

                 var    Dt = PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(sqlCommand.ToString(), this.ConnectionString, 900);

                    // Each row is mapped with the same FieldName that built the SELECT, so the
                    // names GetEntityObjects reads without a presence check must all be among the
                    // selected columns.
                    if ((Dt != null) && (Dt.Rows.Count > 0))
                    {
                        List<CLS_gMaestraEspecialNominaInfo> ListMaestra = new List<CLS_gMaestraEspecialNominaInfo>();
                        foreach (DataRow Row in Dt.Rows)
                        {
                            ListMaestra.Add(GetEntityObjects(Row, FieldName));
                        }
                        return ListMaestra;
                    }

                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            // Reached when the header table name is empty or the query returns no rows.
            return new List<CLS_gMaestraEspecialNominaInfo>();
        }


        /// <summary>
        /// Recupera  Lista de objetos  de Traslado de acuerdo al Mes y Año
        /// </summary>
        public List<CLS_gMaestraEspecialNominaInfo> GetEntityTrasladoObjectsbyMesAño(string Mes, int Anio, bool IncludeXML, CLS_gMaestraInfo.FieldNames FieldName, int Status, string Origen)
        {
            // Selects only traslado receipts for the month and year, with no per-user serie or
            // branch restriction. Origen has no default here. The method returns an empty list
            // when nothing is found and rethrows errors as message-only exceptions.
            try
            {
                CLS_MAESTRA BO = new CLS_MAESTRA();
                BO.ConnectionString = this.m_ConnectionString;
                HeaderTableName = BO.GetHeaderTableName(BookName);

                StringBuilder sqlCommand = new StringBuilder();
                if (!String.IsNullOrEmpty(HeaderTableName))
                {
                    // Maps the cancellation flag the same way, 0 to 'Vigente' and 1 to
                    // 'Cancelado', under the name CanceladoSAT.
                    var colFrameStatus = string.Format("CASE WHEN {0} = 0 THEN 'Vigente' WHEN {0} = 1 THEN 'Cancelado' END AS CanceladoSAT", FieldName.Cancelado);

                    // Selects a smaller column set than the other queries, with no amounts,
                    // payroll or payment columns. IdPDF ends the list without a comma, so the
                    // optional Xml line starts with one.
                    sqlCommand.AppendLine(string.Format("SELECT {0}, {1}, {2}, {3}, {4}, {5},", FieldName.ID,
                                                                                                    FieldName.AgrupacionId,
                                                                                                        FieldName.Año,
                                                                                                            colFrameStatus,
                                                                                                                FieldName.FechaTimbrado,
                                                                                                                    FieldName.FechaFacturacion));

                    sqlCommand.AppendLine(string.Format("{0}, {1}, {2}, {3}, {4},", FieldName.Origen,
                                                                                                    FieldName.RazonSocialEmisor,
                                                                                                        FieldName.RazonSocialReceptor,
                                                                                                            FieldName.RFCEmisor,
                                                                                                                FieldName.RFCReceptor));

                    sqlCommand.AppendLine(string.Format("{0}, {1}, {2}, {3}, {4}, {5},", FieldName.Folio,
                                                                                                    FieldName.Mes,
                                                                                                        FieldName.Serie,
                                                                                                            FieldName.TipoComprobante,
                                                                                                                FieldName.uuid,
                                                                                                                    FieldName.VersionCFDI));

                    sqlCommand.AppendLine(string.Format("{0}", FieldName.IdPDF));

                    #region "XML"
                    if (IncludeXML)
                        sqlCommand.AppendLine(string.Format(",{0}", FieldName.XML));
                    #endregion

                    #region "Filtrar canceladas si el status maestra es > 0 "
                    // Although it is built after the column list, this text is placed at the end
                    // of the WHERE clause. Status 1, 0 and any other value behave as in the
                    // overload above.
                    string WhereStatus;
                    switch (Status)
                    {
                        case 1:
                            WhereStatus = "AND CanceladoSAT = 1";
                            break;
                        case 0:
                            WhereStatus = "AND CanceladoSAT = 0";
                            break;
                        default:
                            WhereStatus = string.Empty;
                            break;
                    }
                    #endregion

                    // Keeps rows with NUM_DOC above zero, TipoComprobante equal to 'Traslado', the
                    // origin column equal to the quoted Origen and the given year and month.
                    // Origen is compared with = rather than IN, so Clientes yields Origen =
                    // 'Clientes'. WhereStatus is appended directly after the closing parenthesis.
                    sqlCommand.AppendLine(String.Format("FROM {0} Maestra WHERE (NUM_DOC > 0) AND {6} = 'Traslado' AND {7} = {3} AND ({5} = '{2}') AND ({4} = '{1}'){8}",
                        HeaderTableName,
                        EscapeSqlLiteral(Mes),
                        Anio,
                        QuoteSqlLiteralList(Origen),
                        FieldName.Mes,
                        FieldName.Año,
                        FieldName.TipoComprobante,
                        FieldName.Origen,
                        WhereStatus));

                    System.Data.DataTable Dt = SqlHelper.ExecuteDatatable(sqlCommand.ToString(), ConnectionString, 900);


                    // A null table or zero rows falls through to the empty list at the end.
                    if ((Dt != null) && (Dt.Rows.Count > 0))
                    {

                        List<CLS_gMaestraEspecialNominaInfo> ListMaestra = new List<CLS_gMaestraEspecialNominaInfo>();
                        foreach (DataRow Row in Dt.Rows)
                        {
                            // GetTrasladoEntityObjects reads only columns this query selects, plus
                            // optional ones it first checks for.
                            ListMaestra.Add(GetTrasladoEntityObjects(Row, FieldName));
                        }
                        return ListMaestra;
                    }

                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return new List<CLS_gMaestraEspecialNominaInfo>();
        }

        /// <summary>
        /// Copies one row into a CLS_gMaestraEspecialNominaInfo, reading each column by the name
        /// held in fieldName. A DBNull value leaves the property at its default. Columns read
        /// without a Columns.Contains check must exist, or the DataRow indexer throws. Dates become
        /// DateTime, amounts double, MontoPago decimal, and flags bool.
        /// </summary>
        public CLS_gMaestraEspecialNominaInfo GetEntityObjects(DataRow Row, CLS_gMaestraInfo.FieldNames fieldName)
        {
            try
            {
                CLS_gMaestraEspecialNominaInfo EntityObject = new CLS_gMaestraEspecialNominaInfo();
                if (!(Row[fieldName.FechaTimbrado] is DBNull))
                    EntityObject.FechaTimbrado = System.Convert.ToDateTime(Row[fieldName.FechaTimbrado]);
                if (!(Row[fieldName.Folio] is DBNull))
                    EntityObject.Folio = System.Convert.ToString(Row[fieldName.Folio]);
                if (!(Row[fieldName.ID] is DBNull))
                    EntityObject.ID = System.Convert.ToInt32(Row[fieldName.ID]);
                if (!(Row[fieldName.Origen] is DBNull))
                    EntityObject.Origen = System.Convert.ToString(Row[fieldName.Origen]);
                if (!(Row[fieldName.RazonSocialEmisor] is DBNull))
                    EntityObject.RazonSocialEmisor = System.Convert.ToString(Row[fieldName.RazonSocialEmisor]);
                if (!(Row[fieldName.RazonSocialReceptor] is DBNull))
                    EntityObject.RazonSocialReceptor = System.Convert.ToString(Row[fieldName.RazonSocialReceptor]);
                if (!(Row[fieldName.RFCEmisor] is DBNull))
                    EntityObject.RFCEmisor = System.Convert.ToString(Row[fieldName.RFCEmisor]);
                if (!(Row[fieldName.RFCReceptor] is DBNull))
                    EntityObject.RFCReceptor = System.Convert.ToString(Row[fieldName.RFCReceptor]);
                if (!(Row[fieldName.Serie] is DBNull))
                    EntityObject.Serie = System.Convert.ToString(Row[fieldName.Serie]);
                if (!(Row[fieldName.Subtotal] is DBNull))
                    EntityObject.Subtotal = System.Convert.ToDouble(Row[fieldName.Subtotal]);
                if (!(Row[fieldName.Total] is DBNull))
                    EntityObject.Total = System.Convert.ToDouble(Row[fieldName.Total]);
                // Iva is checked for presence because the FieldName overload does not select it.
                // Rows from that query keep Iva at its default.
                if (Row.Table.Columns.Contains(fieldName.Iva) && !(Row[fieldName.Iva] is DBNull))
                    EntityObject.Iva = System.Convert.ToDouble(Row[fieldName.Iva]);
                if (!(Row[fieldName.uuid] is DBNull))
                    EntityObject.uuid = System.Convert.ToString(Row[fieldName.uuid]);
                // The XML column exists only when the query was built with IncludeXML true.
                if (Row.Table.Columns.Contains(fieldName.XML))
                    if (!(Row[fieldName.XML] is DBNull))
                        EntityObject.XML = System.Convert.ToString(Row[fieldName.XML]);
                if (!(Row[fieldName.IdPDF] is DBNull))
                    EntityObject.IdPDF = System.Convert.ToInt32(Row[fieldName.IdPDF]);
                if (!(Row[fieldName.TipoComprobante] is DBNull))
                    EntityObject.TipoComprobante = System.Convert.ToString(Row[fieldName.TipoComprobante]);
                if (!(Row[fieldName.AgrupacionId] is DBNull))
                    EntityObject.AgrupacionId = System.Convert.ToInt32(Row[fieldName.AgrupacionId]);
                if (!(Row[fieldName.Año] is DBNull))
                    EntityObject.Año = System.Convert.ToInt32(Row[fieldName.Año]);
                if (!(Row[fieldName.Mes] is DBNull))
                    EntityObject.Mes = System.Convert.ToString(Row[fieldName.Mes]);
                // Read as a string, so both the CASE text ('Vigente' or 'Cancelado') and a raw
                // numeric flag come through as text.
                if (!(Row[fieldName.Cancelado] is DBNull))
                    EntityObject.Cancelado = System.Convert.ToString(Row[fieldName.Cancelado]);
                if (!(Row[fieldName.Moneda] is DBNull))
                    EntityObject.Moneda = System.Convert.ToString(Row[fieldName.Moneda]);
                if (!(Row[fieldName.TipoDeCambio] is DBNull))
                    EntityObject.TipoDeCambio = System.Convert.ToDouble(Row[fieldName.TipoDeCambio]);
                if (!(Row[fieldName.Informacion] is DBNull))
                    EntityObject.Informacion = System.Convert.ToString(Row[fieldName.Informacion]);
                // IsValid, PolizaGenerada and CanceladoContabilizado pass through
                // Convert.ToBoolean, where a numeric value is true when non-zero.
                if (!(Row[fieldName.IsValid] is DBNull))
                    EntityObject.IsValid = System.Convert.ToBoolean(Row[fieldName.IsValid]);
                if (!(Row[fieldName.ClaveNomina] is DBNull))
                    EntityObject.ClaveNomina = System.Convert.ToString(Row[fieldName.ClaveNomina]);
                if (!(Row[fieldName.TipoNomina] is DBNull))
                    EntityObject.TipoNomina = System.Convert.ToString(Row[fieldName.TipoNomina]);
                if (!(Row[fieldName.FechaPago] is DBNull))
                    EntityObject.FechaPago = System.Convert.ToDateTime(Row[fieldName.FechaPago]);
                if (!(Row[fieldName.PolizaGenerada] is DBNull))
                    EntityObject.PolizaGenerada = System.Convert.ToBoolean(Row[fieldName.PolizaGenerada]);
                if (!(Row[fieldName.FechaGeneracionPoliza] is DBNull))
                    EntityObject.FechaGeneracionPoliza = System.Convert.ToDateTime(Row[fieldName.FechaGeneracionPoliza]);
                if (!(Row[fieldName.FechaFacturacion] is DBNull))
                    EntityObject.FechaFacturacion = System.Convert.ToDateTime(Row[fieldName.FechaFacturacion]);
                if (!(Row[fieldName.CanceladoContabilizado] is DBNull))
                    EntityObject.CanceladoContabilizado = System.Convert.ToBoolean(Row[fieldName.CanceladoContabilizado]);
                if (!(Row[fieldName.ISHPorcentaje] is DBNull))
                    EntityObject.ISHPorcentaje = System.Convert.ToDouble(Row[fieldName.ISHPorcentaje]);
                if (!(Row[fieldName.ISHImporte] is DBNull))
                    EntityObject.ISHImporte = System.Convert.ToDouble(Row[fieldName.ISHImporte]);
                if (!(Row[fieldName.VersionCFDI] is DBNull))
                    EntityObject.VersionCFDI = System.Convert.ToString(Row[fieldName.VersionCFDI]);
                if (!(Row[fieldName.FormaDePago] is DBNull))
                    EntityObject.FormaDePago = System.Convert.ToString(Row[fieldName.FormaDePago]);
                if (!(Row[fieldName.MetodoDePago] is DBNull))
                    EntityObject.MetodoDePago = System.Convert.ToString(Row[fieldName.MetodoDePago]);
                // From here on every column is checked for presence first, so rows from queries
                // that do not select these fields still map, and those properties keep their
                // defaults.
                if (Row.Table.Columns.Contains(fieldName.MontoPago))
                    if (!(Row[fieldName.MontoPago] is DBNull))
                        EntityObject.MontoPago = System.Convert.ToDecimal(Row[fieldName.MontoPago]);
                if (Row.Table.Columns.Contains(fieldName.EstatusSAT))
                    if (!(Row[fieldName.EstatusSAT] is DBNull))
                        EntityObject.EstatusSAT = System.Convert.ToString(Row[fieldName.EstatusSAT]);
                if (Row.Table.Columns.Contains(fieldName.FechaIniSAT))
                    if (!(Row[fieldName.FechaIniSAT] is DBNull))
                        EntityObject.FechaIniSAT = System.Convert.ToString(Row[fieldName.FechaIniSAT]);
                if (Row.Table.Columns.Contains(fieldName.FechaUltSAT))
                    if (!(Row[fieldName.FechaUltSAT] is DBNull))
                        EntityObject.FechaUltSAT = System.Convert.ToString(Row[fieldName.FechaUltSAT]);
                // Addenda is looked up by a literal column name, not through fieldName.
                if (Row.Table.Columns.Contains("Addenda"))
                    if (!(Row["Addenda"] is DBNull))
                        EntityObject.Addenda = System.Convert.ToBoolean(Row["Addenda"]);
                if (Row.Table.Columns.Contains(fieldName.FechaCancelacion))
                    if (!(Row[fieldName.FechaCancelacion] is DBNull))
                        EntityObject.FechaCancelacion = System.Convert.ToDateTime(Row[fieldName.FechaCancelacion]);
                if (Row.Table.Columns.Contains(fieldName.FechaCambioEstatus))
                    if (!(Row[fieldName.FechaCambioEstatus] is DBNull))
                        EntityObject.FechaCambioEstatus = System.Convert.ToDateTime(Row[fieldName.FechaCambioEstatus]);
                if (Row.Table.Columns.Contains(fieldName.LugarExpedicion))
                    if (!(Row[fieldName.LugarExpedicion] is DBNull))
                        EntityObject.LugarExpedicion = System.Convert.ToString(Row[fieldName.LugarExpedicion]);
                if (Row.Table.Columns.Contains(fieldName.Descuento))
                    if (!(Row[fieldName.Descuento] is DBNull))
                        EntityObject.Descuento = System.Convert.ToDouble(Row[fieldName.Descuento]);
                if (Row.Table.Columns.Contains(fieldName.DeduccionImporteSAT))
                    if (!(Row[fieldName.DeduccionImporteSAT] is DBNull))
                        EntityObject.DeduccionImporteSAT = System.Convert.ToDouble(Row[fieldName.DeduccionImporteSAT]);
                if (Row.Table.Columns.Contains(fieldName.Observaciones1))
                    if (!(Row[fieldName.Observaciones1] is DBNull))
                        EntityObject.Observaciones1 = System.Convert.ToString(Row[fieldName.Observaciones1]);
                if (Row.Table.Columns.Contains(fieldName.Observaciones2))
                    if (!(Row[fieldName.Observaciones2] is DBNull))
                        EntityObject.Observaciones2 = System.Convert.ToString(Row[fieldName.Observaciones2]);
                if (Row.Table.Columns.Contains(fieldName.Observaciones3))
                    if (!(Row[fieldName.Observaciones3] is DBNull))
                        EntityObject.Observaciones3 = System.Convert.ToString(Row[fieldName.Observaciones3]);
                if (Row.Table.Columns.Contains(fieldName.Observaciones4))
                    if (!(Row[fieldName.Observaciones4] is DBNull))
                        EntityObject.Observaciones4 = System.Convert.ToString(Row[fieldName.Observaciones4]);
                if (Row.Table.Columns.Contains(fieldName.Observaciones5))
                    if (!(Row[fieldName.Observaciones5] is DBNull))
                        EntityObject.Observaciones5 = System.Convert.ToString(Row[fieldName.Observaciones5]);
                return EntityObject;
            }
            catch (Exception ex)
            {
                // Any failure in the mapping, such as a missing unchecked column or a value that
                // cannot be converted, reaches the caller as a plain Exception with only the
                // original message.
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Recupera los datos de la Tabla
        /// </summary>
        /// <param name="Row"></param>
        /// <param name="fieldName"></param>
        public CLS_gMaestraEspecialNominaInfo GetTrasladoEntityObjects(DataRow Row, CLS_gMaestraInfo.FieldNames fieldName)
        {
            // Copies the traslado subset: Subtotal, Total, Iva, payroll and payment fields stay at
            // their defaults. TipoComprobante and AgrupacionId are not read even though the
            // traslado query selects them. DBNull and missing-column handling work as in
            // GetEntityObjects.
            try
            {
                CLS_gMaestraEspecialNominaInfo EntityObject = new CLS_gMaestraEspecialNominaInfo();
                if (!(Row[fieldName.FechaTimbrado] is DBNull))
                    EntityObject.FechaTimbrado = System.Convert.ToDateTime(Row[fieldName.FechaTimbrado]);
                if (!(Row[fieldName.Folio] is DBNull))
                    EntityObject.Folio = System.Convert.ToString(Row[fieldName.Folio]);
                if (!(Row[fieldName.ID] is DBNull))
                    EntityObject.ID = System.Convert.ToInt32(Row[fieldName.ID]);
                if (!(Row[fieldName.Origen] is DBNull))
                    EntityObject.Origen = System.Convert.ToString(Row[fieldName.Origen]);
                if (!(Row[fieldName.RazonSocialEmisor] is DBNull))
                    EntityObject.RazonSocialEmisor = System.Convert.ToString(Row[fieldName.RazonSocialEmisor]);
                if (!(Row[fieldName.RazonSocialReceptor] is DBNull))
                    EntityObject.RazonSocialReceptor = System.Convert.ToString(Row[fieldName.RazonSocialReceptor]);
                if (!(Row[fieldName.RFCEmisor] is DBNull))
                    EntityObject.RFCEmisor = System.Convert.ToString(Row[fieldName.RFCEmisor]);
                if (!(Row[fieldName.RFCReceptor] is DBNull))
                    EntityObject.RFCReceptor = System.Convert.ToString(Row[fieldName.RFCReceptor]);
                if (!(Row[fieldName.Serie] is DBNull))
                    EntityObject.Serie = System.Convert.ToString(Row[fieldName.Serie]);
                if (!(Row[fieldName.uuid] is DBNull))
                    EntityObject.uuid = System.Convert.ToString(Row[fieldName.uuid]);
                if (Row.Table.Columns.Contains(fieldName.XML))
                    if (!(Row[fieldName.XML] is DBNull))
                        EntityObject.XML = System.Convert.ToString(Row[fieldName.XML]);
                if (!(Row[fieldName.IdPDF] is DBNull))
                    EntityObject.IdPDF = System.Convert.ToInt32(Row[fieldName.IdPDF]);
                if (!(Row[fieldName.Año] is DBNull))
                    EntityObject.Año = System.Convert.ToInt32(Row[fieldName.Año]);
                if (!(Row[fieldName.Mes] is DBNull))
                    EntityObject.Mes = System.Convert.ToString(Row[fieldName.Mes]);
                // Read as text, so rows from the traslado query carry the CASE result here.
                if (!(Row[fieldName.Cancelado] is DBNull))
                    EntityObject.Cancelado = System.Convert.ToString(Row[fieldName.Cancelado]);
                if (!(Row[fieldName.FechaFacturacion] is DBNull))
                    EntityObject.FechaFacturacion = System.Convert.ToDateTime(Row[fieldName.FechaFacturacion]);
                if (!(Row[fieldName.VersionCFDI] is DBNull))
                    EntityObject.VersionCFDI = System.Convert.ToString(Row[fieldName.VersionCFDI]);
                // The traslado query selects none of these optional columns, so for its rows they
                // keep their defaults; only XML may be present.
                if (Row.Table.Columns.Contains(fieldName.MontoPago))
                    if (!(Row[fieldName.MontoPago] is DBNull))
                        EntityObject.MontoPago = System.Convert.ToDecimal(Row[fieldName.MontoPago]);
                if (Row.Table.Columns.Contains(fieldName.EstatusSAT))
                    if (!(Row[fieldName.EstatusSAT] is DBNull))
                        EntityObject.EstatusSAT = System.Convert.ToString(Row[fieldName.EstatusSAT]);
                if (Row.Table.Columns.Contains(fieldName.FechaIniSAT))
                    if (!(Row[fieldName.FechaIniSAT] is DBNull))
                        EntityObject.FechaIniSAT = System.Convert.ToString(Row[fieldName.FechaIniSAT]);
                if (Row.Table.Columns.Contains(fieldName.FechaUltSAT))
                    if (!(Row[fieldName.FechaUltSAT] is DBNull))
                        EntityObject.FechaUltSAT = System.Convert.ToString(Row[fieldName.FechaUltSAT]);
                if (Row.Table.Columns.Contains("Addenda"))
                    if (!(Row["Addenda"] is DBNull))
                        EntityObject.Addenda = System.Convert.ToBoolean(Row["Addenda"]);
                if (Row.Table.Columns.Contains(fieldName.FechaCancelacion))
                    if (!(Row[fieldName.FechaCancelacion] is DBNull))
                        EntityObject.FechaCancelacion = System.Convert.ToDateTime(Row[fieldName.FechaCancelacion]);
                if (Row.Table.Columns.Contains(fieldName.FechaCambioEstatus))
                    if (!(Row[fieldName.FechaCambioEstatus] is DBNull))
                        EntityObject.FechaCambioEstatus = System.Convert.ToDateTime(Row[fieldName.FechaCambioEstatus]);
                if (Row.Table.Columns.Contains(fieldName.LugarExpedicion))
                    if (!(Row[fieldName.LugarExpedicion] is DBNull))
                        EntityObject.LugarExpedicion = System.Convert.ToString(Row[fieldName.LugarExpedicion]);
                if (Row.Table.Columns.Contains(fieldName.Descuento))
                    if (!(Row[fieldName.Descuento] is DBNull))
                        EntityObject.Descuento = System.Convert.ToDouble(Row[fieldName.Descuento]);
                if (Row.Table.Columns.Contains(fieldName.DeduccionImporteSAT))
                    if (!(Row[fieldName.DeduccionImporteSAT] is DBNull))
                        EntityObject.DeduccionImporteSAT = System.Convert.ToDouble(Row[fieldName.DeduccionImporteSAT]);
                if (Row.Table.Columns.Contains(fieldName.Observaciones1))
                    if (!(Row[fieldName.Observaciones1] is DBNull))
                        EntityObject.Observaciones1 = System.Convert.ToString(Row[fieldName.Observaciones1]);
                if (Row.Table.Columns.Contains(fieldName.Observaciones2))
                    if (!(Row[fieldName.Observaciones2] is DBNull))
                        EntityObject.Observaciones2 = System.Convert.ToString(Row[fieldName.Observaciones2]);
                if (Row.Table.Columns.Contains(fieldName.Observaciones3))
                    if (!(Row[fieldName.Observaciones3] is DBNull))
                        EntityObject.Observaciones3 = System.Convert.ToString(Row[fieldName.Observaciones3]);
                if (Row.Table.Columns.Contains(fieldName.Observaciones4))
                    if (!(Row[fieldName.Observaciones4] is DBNull))
                        EntityObject.Observaciones4 = System.Convert.ToString(Row[fieldName.Observaciones4]);
                if (Row.Table.Columns.Contains(fieldName.Observaciones5))
                    if (!(Row[fieldName.Observaciones5] is DBNull))
                        EntityObject.Observaciones5 = System.Convert.ToString(Row[fieldName.Observaciones5]);
                return EntityObject;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Duplica las comillas simples de un valor que se inserta como literal SQL
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Doubles every single quote, so the value keeps its exact text inside a '...'
            // literal: it's becomes it''s. A null value returns null, and string.Format then
            // writes nothing in its place.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Reconstruye una lista de literales SQL separados por comas ('a','b') con cada valor entrecomillado
        /// </summary>
        private static string QuoteSqlLiteralList(string list)
        {
            // Splits on commas that are outside quotes, removes the quotes around each item, trims
            // it, then wraps each item again with escaping. Both 'Clientes','Proveedores' and
            // Clientes, Proveedores become 'Clientes','Proveedores'. A quoted 'a,b' stays one
            // item. Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(list))
                return list;
            List<string> items = new List<string>();
            StringBuilder current = new StringBuilder();
            // Tracks whether the scan is inside a quoted item. Each lone quote flips it, so an
            // unbalanced quote makes the rest of the string part of one item.
            bool inQuotes = false;
            for (int i = 0; i < list.Length; i++)
            {
                char c = list[i];
                if (c == '\'')
                {
                    // Inside quotes, two quotes in a row stand for one literal quote. i++ skips
                    // the second one so it does not close the item: 'it''s' yields the item it's.
                    if (inQuotes && i + 1 < list.Length && list[i + 1] == '\'')
                    {
                        current.Append('\'');
                        i++;
                    }
                    else
                        inQuotes = !inQuotes;
                }
                else if (c == ',' && !inQuotes)
                {
                    // Trim removes spaces around the item, including spaces just inside the
                    // quotes, so ' a ' becomes a.
                    items.Add(current.ToString().Trim());
                    current.Clear();
                }
                else
                    current.Append(c);
            }
            // The last item is added after the loop, so a trailing comma yields an empty item: a,
            // becomes 'a',''.
            items.Add(current.ToString().Trim());
            // Every item is escaped again through EscapeSqlLiteral, wrapped in single quotes and
            // joined with commas and no spaces.
            return string.Join(",", items.Select(item => "'" + EscapeSqlLiteral(item) + "'"));
        }

        #endregion
    }
}
