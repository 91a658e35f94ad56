/*
 * Copies vouchers for one company from an Oracle source into a freshly created SQL Server staging
 * table, then runs a merge into the main tables. The drop script in sbQuery is built first and is
 * reused by every failure path that runs after the Oracle query, so a failed import drops the
 * staging table. Control runs in order: create the table, load its empty schema through an
 * adapter, open Oracle and call the ref-cursor function, filter the rows by RFC, copy them into
 * the adapter's DataTable, insert them in one transaction, and run the merge SQL. Success returns
 * an empty string; most failures return message text instead of throwing.
 */
using Microsoft.VisualBasic;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public partial class CLS_gMaestraDAL
    {
        /// <summary>
        /// Both connections are opened here. FHAINI and FHAFIN bound the Oracle query, and Origen
        /// decides which RFC column the rows are filtered on. On a later failure the exception text
        /// is returned rather than thrown.
        /// </summary>
        public string ImportarFenreVikGuardata(int FHAINI, int FHAFIN, string m_Servidor, string m_protocolo, string m_puerto, string m_Service_Name, string m_database, string m_usuario, string m_password, string Origen, string PaqueteOracle, string FuncionProveedores, string Procedimiento, int MultiEmpresa, string LicenciaM, int Id_proyecto, string ConexionStringNuevo, string TablaActiva, string RFC_Empresa)
        {
            DataRow[] oracleRow = null;
            DataSet ds = new DataSet();
            DataSet dsInsert = new DataSet();
            StringBuilder sbQuery = new StringBuilder();
            // Holds the total number of rows the Oracle function returned before the RFC filter,
            // and is stored unchanged in every inserted row.
            int recordCount = 0;
            try
            {
                string tablaIdentificador = CitarIdentificadorTabla(TablaActiva);
                // The name is inside an N'...' literal here, so single quotes are doubled on top
                // of the bracket quoting. For example, a table name of O'Brien becomes
                // N'dbo.[O''Brien]'.
                sbQuery.AppendLine(string.Format("IF OBJECT_ID (N'dbo.{0}', N'U') IS NOT NULL  BEGIN", tablaIdentificador.Replace("'", "''")));
                sbQuery.AppendLine(string.Format("DROP TABLE [dbo].{0}", tablaIdentificador));
                sbQuery.AppendLine(string.Format("END"));
                // The override replaces the instance's connection string for this call and for any
                // later use of this object.
                if (!string.IsNullOrEmpty(ConexionStringNuevo))
                {
                    this.ConnectionString = ConexionStringNuevo;
                }
                var m_book = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                m_book.GetHeaderTableName(m_BookName);

                // The table is not dropped before it is created, so if it already exists the error
                // reaches the outer catch, which drops it and returns the message. The (documento,
                // empresa) primary key is what rejects duplicate documents further down.
                SqlHelper.ExecuteNonQuery(string.Format("CREATE TABLE [dbo].{0} ([documento] [nvarchar](100) not NULL," +
                    "[serie] [nvarchar](500) NULL,[folio] [nvarchar](100) NULL,[ORIGEN] [nvarchar](100) NULL,[tipoComprobante] [nvarchar](100) NULL," +
                    "[fechaEmision] [varchar](50) NULL,[fechaTimbrado] [varchar](50) NULL,[rfcEmisor] [nvarchar](50) NULL,[razonsocialEmisor] [nvarchar](3000) NULL," +
                    "[rfcReceptor] [nvarchar](50) NULL,[razonsocialReceptor] [nvarchar](3000) NULL,[total] [varchar](80) NULL,[empresa] [varchar](50) NOT NULL," +
                    " Accion [nvarchar](50) , FHA_CAMBIO [DATETIME],Encontrados int PRIMARY KEY ([documento],[empresa]))", tablaIdentificador).ToString(), this.ConnectionString);
                SqlConnection con = new SqlConnection(this.ConnectionString);
                con.Open();

                SqlDataAdapter adapter = new SqlDataAdapter(string.Format("SELECT * FROM [dbo].{0}", tablaIdentificador), con);
                // AddWithKey copies the primary key into the DataTable, so Rows.Add enforces
                // uniqueness in memory and SqlCommandBuilder has a key to build its update and
                // delete commands from.
                adapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                SqlCommandBuilder adapter_Commands = new SqlCommandBuilder(adapter);
                adapter.InsertCommand = adapter_Commands.GetInsertCommand();
                adapter.UpdateCommand = adapter_Commands.GetUpdateCommand();
                adapter.DeleteCommand = adapter_Commands.GetDeleteCommand();
                // The table was just created, so Fill only brings in the schema, and the DataTable
                // is registered under TablaActiva for the later lookups and Update.
                adapter.Fill(ds, TablaActiva);

                var oraBuilder = new OracleConnectionStringBuilder();
                // Builds a full connect descriptor from the separate server, protocol, port and
                // service name values instead of using a TNS alias.
                oraBuilder.DataSource = string.Format("(DESCRIPTION=(ADDRESS=(PROTOCOL={0})(HOST={1})(PORT={2}))(CONNECT_DATA=(SERVICE_NAME={3})))",
                m_protocolo, m_Servidor, m_puerto, m_Service_Name);
                oraBuilder.UserID = m_usuario;
                oraBuilder.Password = m_password;
                // ConnectionTimeout is measured in seconds.
                oraBuilder.ConnectionTimeout = 60;
                string oradb = oraBuilder.ConnectionString;

                OracleConnection conn = new OracleConnection(oradb);
                try
                {
                    conn.Open();
                }
                catch (Exception ex)
                {
                    // At this point no staging data exists yet; both connections are closed and
                    // the full exception text is returned.
                    conn.Close();
                    con.Close();
                    return ex.ToString();
                }
                OracleCommand cmd = new OracleCommand();
                try
                {
                    cmd.Connection = conn;
                    // The call target is schema, package and function joined with dots, for
                    // example a database of A, a package of B and a function of C give A.B.C.
                    cmd.CommandText = string.Format("{0}.{1}.{2}", m_database, PaqueteOracle, FuncionProveedores);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // BindByName matches parameters by name, so their order does not need to match
                    // the function signature.
                    cmd.BindByName = true;
                    cmd.Parameters.Add(new OracleParameter("P_FECHAINI", OracleDbType.Decimal)).Value = FHAINI;
                    cmd.Parameters.Add(new OracleParameter("P_FECHAFIN", OracleDbType.Decimal)).Value = FHAFIN;

                    // The function's ref cursor comes back as the return value, and
                    // OracleDataAdapter reads that cursor into dsInsert.
                    var v_Return = cmd.Parameters.Add("v_Return ", OracleDbType.RefCursor);
                    v_Return.Direction = ParameterDirection.ReturnValue;

                    var daOracle = new OracleDataAdapter(cmd);

                    daOracle.Fill(dsInsert, TablaActiva);

                    // Both branches give the same result: recordCount equals the number of rows in
                    // the first table.
                    if (dsInsert.Tables[0].Rows.Count == 0)
                    {
                        recordCount = 0;
                    }
                    else
                    {
                        recordCount = dsInsert.Tables[0].Rows.Count;
                    }
                }
                catch (Exception ex)
                {
                    // Drops the staging table that was created above before returning the
                    // exception text.
                    SqlHelper.ExecuteNonQuery(sbQuery.ToString(), this.ConnectionString);

                    conn.Close();
                    con.Close();
                    return ex.ToString();
                }
                // A null RFC becomes empty, and single quotes are doubled because the value is
                // placed inside a quoted DataTable.Select expression.
                string rfcFiltro = (RFC_Empresa ?? string.Empty).Replace("'", "''");
                // For PROVEEDOR and ACREEDOR the configured company is the receiver, and for
                // CLIENTE it is the issuer. Any other Origen leaves oracleRow null, so the Length
                // check throws and the outer catch handles it.
                if ((Origen == CLS_gMaestraInfo.TipoComprobanteFenreVik.PROVEEDOR.ToString()))
                {
                    oracleRow = dsInsert.Tables[0].Select(string.Format("RFCRECEPTOR='{0}'", rfcFiltro));
                }
                else if ((Origen == CLS_gMaestraInfo.TipoComprobanteFenreVik.ACREEDOR.ToString()))
                {
                    oracleRow = dsInsert.Tables[0].Select(string.Format("RFCRECEPTOR='{0}'", rfcFiltro));
                }
                else if ((Origen == CLS_gMaestraInfo.TipoComprobanteFenreVik.CLIENTE.ToString()))
                {
                    oracleRow = dsInsert.Tables[0].Select(string.Format("RFCEMISOR='{0}'", rfcFiltro));
                }

                // When no row matches the RFC, the empty staging table is left in place and a
                // readable message is returned.
                if (oracleRow.Length == 0)
                {
                    conn.Close();
                    con.Close();
                    return "No se encontraron comprobantes asociados al RFC configurado en el proyecto";
                }

                foreach (DataRow oraR in oracleRow)
                {
                    try
                    {
                        // A DBNull documento also converts to an empty string, so null keys are
                        // skipped along with empty ones; the column is NOT NULL and part of the
                        // key.
                        if (string.IsNullOrEmpty(oraR["documento"].ToString()))
                        {
                            continue;
                        }

                        var ndr = ds.Tables[TablaActiva].NewRow();

                        ndr["documento"] = oraR["documento"];
                        ndr["serie"] = oraR["serie"];
                        ndr["folio"] = oraR["folio"];

                        ndr["ORIGEN"] = oraR["ORIGEN"];

                        ndr["tipoComprobante"] = oraR["tipoComprobante"];
                        if (Information.IsDBNull(oraR["fechaEmision"]))
                        {
                            ndr["fechaEmision"] = DBNull.Value;
                        }
                        else
                        {
                            ndr["fechaEmision"] = oraR["fechaEmision"];
                        }

                        if (Information.IsDBNull(oraR["fechaTimbrado"]))
                        {
                            ndr["fechaTimbrado"] = DBNull.Value;
                        }
                        else
                        {
                            ndr["fechaTimbrado"] = oraR["fechaTimbrado"];
                        }

                        ndr["rfcEmisor"] = oraR["rfcEmisor"];
                        ndr["razonsocialEmisor"] = oraR["razonsocialEmisor"];

                        ndr["rfcReceptor"] = oraR["rfcReceptor"];
                        ndr["razonsocialReceptor"] = oraR["razonsocialReceptor"];

                        ndr["total"] = oraR["total"];

                        ndr["empresa"] = oraR["empresa"];

                        ndr["Accion"] = "";
                        ndr["FHA_CAMBIO"] = DBNull.Value;
                        // Example: if Oracle returns 120 rows and 80 match the RFC, each of the 80
                        // inserted rows stores 120 here.
                        ndr["Encontrados"] = recordCount;

                        // A second row with the same documento and empresa throws here because of
                        // the key loaded by AddWithKey. The catch then drops the staging table and
                        // returns the error.
                        ds.Tables[TablaActiva].Rows.Add(ndr);
                    }
                    catch (Exception ex)
                    {
                        SqlHelper.ExecuteNonQuery(sbQuery.ToString(), this.ConnectionString);
                        conn.Close();
                        con.Close();
                        return ex.ToString();
                    }
                }

                // The builder's commands run on con, which now has a local transaction, so each
                // command must be given m_Trans or it cannot execute.
                var m_Trans = con.BeginTransaction();
                adapter.InsertCommand.Transaction = m_Trans;
                adapter.UpdateCommand.Transaction = m_Trans;
                adapter.DeleteCommand.Transaction = m_Trans;

                try
                {
                    // Update inserts every added row in one transaction, so either all rows are
                    // committed or none are.
                    adapter.Update(ds, TablaActiva);
                    m_Trans.Commit();
                }
                catch (Exception ex)
                {
                    m_Trans.Rollback();
                    SqlHelper.ExecuteNonQuery(sbQuery.ToString(), this.ConnectionString);
                    conn.Close();
                    con.Close();
                    return ex.ToString();
                }

                // It starts as an empty table, so if ExecuteDatatable throws, the catch below sees
                // zero rows and reports ex.Message instead.
                var _ResultTable = new DataTable();
                try
                {
                    if ((Origen == CLS_gMaestraInfo.TipoComprobanteFenreVik.PROVEEDOR.ToString()))
                    {
                        // insertRegistrosFenreVik builds the merge SQL for the given Origen; the
                        // three branches are identical and differ only in which Origen passes
                        // through.
                        _ResultTable = SqlHelper.ExecuteDatatable(insertRegistrosFenreVik(TablaActiva, Origen, this.ConnectionString, RFC_Empresa), this.ConnectionString);
                    }
                    else if ((Origen == CLS_gMaestraInfo.TipoComprobanteFenreVik.ACREEDOR.ToString()))
                    {
                        _ResultTable = SqlHelper.ExecuteDatatable(insertRegistrosFenreVik(TablaActiva, Origen, this.ConnectionString, RFC_Empresa), this.ConnectionString);
                    }
                    else if ((Origen == CLS_gMaestraInfo.TipoComprobanteFenreVik.CLIENTE.ToString()))
                    {
                        _ResultTable = SqlHelper.ExecuteDatatable(insertRegistrosFenreVik(TablaActiva, Origen, this.ConnectionString, RFC_Empresa), this.ConnectionString);
                    }
                    // The merge SQL reports failure through an ErrorMessage column in its first
                    // row, not through a SQL exception.
                    if (_ResultTable.Rows.Count >= 1 && !string.IsNullOrEmpty(_ResultTable.AsEnumerable().ElementAtOrDefault(0)["ErrorMessage"].ToString())) throw new Exception(_ResultTable.AsEnumerable().ElementAtOrDefault(0)["ErrorMessage"].ToString());
                }
                catch (Exception ex)
                {
                    conn.Close();
                    con.Close();
                    // The wrapped exception thrown here is caught by the outer catch, which drops
                    // the staging table and returns only the message text, so the caller gets a
                    // string.
                    if (!(_ResultTable is null) && _ResultTable.Rows.Count > 0)
                    {
                        throw new Exception(string.Format("Error al Actualizar gMaestra({0}", _ResultTable.AsEnumerable().ElementAtOrDefault(0)["ErrorMessage"].ToString()));
                    }
                    throw new Exception(string.Format("Error al Actualizar gMaestra({0}", ex.Message));
                }
                conn.Close();
                con.Close();
                // On success the staging table is kept, and an empty string means no error.
                return "";
            }
            catch (Exception ex)
            {
                // Errors from the early steps, such as CREATE TABLE failing or a null oracleRow,
                // end here. The table is dropped and only ex.Message is returned, not the full
                // ToString.
                SqlHelper.ExecuteNonQuery(sbQuery.ToString(), this.ConnectionString);
                return ex.Message;
            }
        }

        /// <summary>
        /// Wraps a name in square brackets and doubles any ']' so the name cannot close the bracket
        /// early. For example, Tab]la becomes [Tab]]la], and null becomes [].
        /// </summary>
        private static string CitarIdentificadorTabla(string nombre)
        {
            return "[" + (nombre ?? string.Empty).Replace("]", "]]") + "]";
        }
    }
}
