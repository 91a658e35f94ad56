/*
 * Installs and runs two stored procedures that report missing CFDIs, and reads the CFDIsFaltantes
 * book table. Both Create methods load an embedded SQL template and fill its placeholders with the
 * header table names of gMaestraSAT and gMetadatosSAT and the book id of CFDIsFaltantes. They then
 * create the procedure, or alter it when Funciones.StoredProcedureRequiresUpdate reports a change.
 * The Importar methods call those procedures by name, so the procedures must be installed first.
 * GetCFDIsFaltantes returns a display table with codes turned into labels, and GetMissingUUIDs
 * maps raw rows to entity objects through GetEntityObject.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;


using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

using SATProcessCore.Global;

namespace SATProcessCore.DataLayer.SATProcess
{
    class CLS_CFDIsFaltantesDAL
    {
        private CLS_MAESTRA MaestraDal;
        public string ConnectionString { set; get; }
        public const string BookName = "CFDIsFaltantes";
        public const int TimeOut = 999;

        /// <summary>
        /// Header table of the CFDIsFaltantes book, resolved once on the constructor's connection
        /// and used by both read methods.
        /// </summary>
        private String TableName = String.Empty;
        public CLS_CFDIsFaltantesDAL(String connectionString = "")
        {
            this.ConnectionString = String.IsNullOrWhiteSpace(connectionString) ? CONFIG.SystemConnectionString : connectionString;
            this.MaestraDal = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
            this.TableName = this.MaestraDal.GetHeaderTableName(CLS_CFDIsFaltantesDAL.BookName);
        }

        public void CreateStoredProcedure_usp_CFDIsFaltantes(string connection_string)
        {
            try
            {
                string sql = Properties.Resources.usp_CFDIsFaltantes;

                // Names are looked up through MaestraDal, which uses this.ConnectionString, even
                // though the script later runs on connection_string.
                string nombreLibro_gMaestraSAT = MaestraDal.GetHeaderTableName("gMaestraSAT");
                string nombreLibro_gMetadatosSAT = MaestraDal.GetHeaderTableName("gMetadatosSAT");
                // Unlike the two lines above, this substitutes the numeric result of
                // GetBookIdbyTableName turned to text, not a table name.
                string nombreLibro_CFDIsFaltantes = MaestraDal.GetBookIdbyTableName(CLS_CFDIsFaltantesDAL.BookName).ToString();

                sql = sql.Replace("$gMaestraSAT$", nombreLibro_gMaestraSAT);
                sql = sql.Replace("$gMetadatosSAT$", nombreLibro_gMetadatosSAT);
                sql = sql.Replace("$CFDIsFaltantes$", nombreLibro_CFDIsFaltantes);

                // The existence check, create and alter all use connection_string, so they act on
                // the same database.
                if (SqlHelper.StoreProcedureExists("usp_CFDIsFaltantes", connection_string))
                {
                    // The check is given the rendered CREATE text, before any switch to ALTER, so
                    // the comparison sees the same script that would be installed.
                    if (Funciones.StoredProcedureRequiresUpdate("usp_CFDIsFaltantes", sql, connection_string))
                    {
                        // string.Replace is case-sensitive, so only that exact spelling in the
                        // template is turned into ALTER.
                        sql = sql.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                        SqlHelper.ExecuteNonQuery(sql, connection_string, CLS_CFDIsFaltantesDAL.TimeOut);
                    }
                }
                else
                {
                    // A missing procedure is created from the filled template text unchanged.
                    SqlHelper.ExecuteNonQuery(sql, connection_string, CLS_CFDIsFaltantesDAL.TimeOut);
                }
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception here, while the Importar
                // and read methods pass on only its message.
                throw new Exception("CreateStoredProcedure_usp_CFDIsFaltantes: " + ex.Message, ex);
            }
        }
        /// <summary>
        /// Same install steps as CreateStoredProcedure_usp_CFDIsFaltantes, applied to the
        /// SP_MissingCFDIsByTypeOfReceipt template.
        /// </summary>
        public void CreateStoredProcedure_SP_MissingCFDIsByTypeOfReceipt(string connection_string)
        {
            try
            {
                String sql = Properties.Resources.SP_MissingCFDIsByTypeOfReceipt;

                String nombreLibro_gMaestraSAT = MaestraDal.GetHeaderTableName("gMaestraSAT");
                String nombreLibro_gMetadatosSAT = MaestraDal.GetHeaderTableName("gMetadatosSAT");
                String nombreLibro_CFDIsFaltantes = MaestraDal.GetBookIdbyTableName(CLS_CFDIsFaltantesDAL.BookName).ToString();

                sql = sql.Replace("$gMaestraSAT$", nombreLibro_gMaestraSAT);
                sql = sql.Replace("$gMetadatosSAT$", nombreLibro_gMetadatosSAT);
                sql = sql.Replace("$CFDIsFaltantes$", nombreLibro_CFDIsFaltantes);

                if (SqlHelper.StoreProcedureExists("SP_MissingCFDIsByTypeOfReceipt", connection_string))
                {
                    if (Funciones.StoredProcedureRequiresUpdate("SP_MissingCFDIsByTypeOfReceipt", sql, connection_string))
                    {
                        sql = sql.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                        SqlHelper.ExecuteNonQuery(sql, connection_string, CLS_CFDIsFaltantesDAL.TimeOut);
                    }
                }
                else
                {
                    SqlHelper.ExecuteNonQuery(sql, connection_string, CLS_CFDIsFaltantesDAL.TimeOut);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CreateStoredProcedure_SP_MissingCFDIsByTypeOfReceipt: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Runs usp_CFDIsFaltantes on connection_string and returns the first result row's
        /// ERRORMESSAGE as text, which is empty when the procedure reports none. It returns null
        /// when CompaniaRFC is null or the procedure gives no rows, and any failure is rethrown
        /// with the method name prefixed.
        /// </summary>
        public string ImportarCFDIsFaltantes(DateTime FechaInicio, DateTime FechaFinal, string CompaniaRFC, String connection_string, int ProjectId = 0)
        {
            try
            {
                if (CompaniaRFC == null)
                {
                    return null;
                }

                using (SqlConnection conn = new SqlConnection(connection_string))
                {
                    conn.Open();

                    using (SqlCommand cmd = new SqlCommand("usp_CFDIsFaltantes", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandTimeout = TimeOut;
                        // Only the calendar date is sent; the time part is dropped by .Date and by
                        // the Date parameter type.
                        cmd.Parameters.Add("@FechaInicio", SqlDbType.Date).Value = FechaInicio.Date;
                        cmd.Parameters.Add("@FechaFinal", SqlDbType.Date).Value = FechaFinal.Date;
                        // Kept within the declared VarChar(20): a 25-character value is cut to its
                        // first 20 characters.
                        cmd.Parameters.Add("@CompaniaRFC", SqlDbType.VarChar, 20).Value = (CompaniaRFC.Length <= 20 ? CompaniaRFC : CompaniaRFC.Substring(0, 20));

                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            DataTable dt = new DataTable();
                            da.Fill(dt);
                            conn.Close();
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                // The result must have an ERRORMESSAGE column; a missing one makes
                                // the row indexer throw, which the catch below rewraps.
                                if (!String.IsNullOrEmpty(dt.Rows[0]["ERRORMESSAGE"].ToString()))
                                {
                                    // The log name carries the project id, so ProjectId 7 logs
                                    // under ImportarCFDIsFaltantes_7.
                                    Global.Funciones.Log(String.Format("usp_CFDIsFaltantes: {0}", dt.Rows[0]["ERRORMESSAGE"]), String.Format("ImportarCFDIsFaltantes_{0}", ProjectId));
                                }

                                return dt.Rows[0]["ERRORMESSAGE"].ToString();
                            }
                        }
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception("ImportarCFDIsFaltantes: " + ex.Message);
            }
        }
        /// <summary>
        /// Same pattern as ImportarCFDIsFaltantes but for one receipt type, run on
        /// this.ConnectionString instead of a passed string. The RFC is sent untruncated with an
        /// inferred parameter type, and an empty result gives String.Empty rather than null.
        /// </summary>
        public string ImportarCFDIsFaltantesPorTipoComprobante(DateTime FechaInicio, DateTime FechaFinal, string CompaniaRFC, EntityObjects.Enums.Historics.eInvoiceType TipoComprobante, int ProjectId = 0)
        {
            try
            {
                if (CompaniaRFC == null)
                {
                    return null;
                }

                using (SqlConnection conn = new SqlConnection(this.ConnectionString))
                {
                    conn.Open();

                    using (SqlCommand cmd = new SqlCommand("SP_MissingCFDIsByTypeOfReceipt", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandTimeout = TimeOut;
                        cmd.Parameters.Add("@FechaInicio", SqlDbType.Date).Value = FechaInicio.Date;
                        cmd.Parameters.Add("@FechaFinal", SqlDbType.Date).Value = FechaFinal.Date;
                        cmd.Parameters.AddWithValue("@CompaniaRFC", CompaniaRFC);
                        // Converting the enum sends its underlying integer value.
                        cmd.Parameters.AddWithValue("@TipoComprobante", Convert.ToInt32(TipoComprobante));

                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            DataTable dt = new DataTable();
                            da.Fill(dt);
                            conn.Close();
                            if (dt.Rows.Count <= 0)
                            {
                                return String.Empty;
                            }

                            if (!String.IsNullOrEmpty(dt.Rows[0]["ERRORMESSAGE"].ToString()))
                            {
                                Global.Funciones.Log(String.Format("SP_MissingCFDIsByTypeOfReceipt: {0}", dt.Rows[0]["ERRORMESSAGE"]), String.Format("ImportarCFDIsFaltantesPorTipoComprobante_{0}", ProjectId));
                            }

                            return dt.Rows[0]["ERRORMESSAGE"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ImportarCFDIsFaltantesPorTipoComprobante: " + ex.Message);
            }
        }
        /// <summary>
        /// Returns display rows for a day range from this.TableName, run on connection_string. The
        /// result has no NUM_DOC column and carries text labels, so these rows don't fit
        /// GetEntityObject.
        /// </summary>
        public DataTable GetCFDIsFaltantes(DateTime FechaInicio, DateTime FechaFinal, string connection_string)
        {
            try
            {
                // CASE has no ELSE, so codes other than 0 and 1 come back as NULL, and Estatus
                // becomes a bit, so any nonzero value reads as 1. Fecha is compared by date only
                // and BETWEEN includes both ends, so a row late in the day on FechaFinal is still
                // returned.
                string sql = "SELECT Fecha " +
                             "      , RFCEmisor " +
                             "      , RFCReceptor " +
                             "      , UUID " +
                             "      , CASE WHEN Ubicacion = 0 THEN 'CFDI' WHEN Ubicacion = 1 THEN 'Metadatos' END AS Ubicacion " +
                             "      , CASE WHEN TipoComprobante = 0 THEN 'EMITIDO' WHEN TipoComprobante = 1 THEN 'RECIBIDO' END AS TipoComprobante " +
                             "      , Convert(bit, Estatus) as Estatus " +
                             "FROM " + this.TableName + " " +
                             String.Format("      WHERE CONVERT(DATE, Fecha) BETWEEN CONVERT(NVARCHAR, '{0:yyyy-MM-dd}', 120) AND CONVERT(NVARCHAR,'{1:yyyy-MM-dd}', 120)", FechaInicio, FechaFinal);

                return SqlHelper.ExecuteDatatable(sql.ToString(), connection_string, TimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("GetCFDIsFaltantes: " + ex.Message);
            }
        }

        /// <summary>
        /// Maps one raw CFDIsFaltantes row to an entity. The row must contain every column read
        /// below or the indexer throws, and DBNull columns leave the property at its default.
        /// </summary>
        private EntityObjects.SATProcess.CLS_CFDIsFaltantesInfo GetEntityObject(DataRow row)
        {
            try
            {
                // A row with no items is rejected before any column lookup.
                if (row.ItemArray.Length == 0)
                {
                    throw new Exception("El row no tiene elementos validos");
                }
                EntityObjects.SATProcess.CLS_CFDIsFaltantesInfo CFDIsFaltantesInfo = new EntityObjects.SATProcess.CLS_CFDIsFaltantesInfo();
                if (row["NUM_DOC"] != DBNull.Value)
                {
                    CFDIsFaltantesInfo.Id = Convert.ToInt32(row["NUM_DOC"]);
                }

                if (row["Fecha"] != DBNull.Value)
                {
                    CFDIsFaltantesInfo.Fecha = Convert.ToDateTime(row["Fecha"]);
                }

                if (row["RFCEmisor"] != DBNull.Value)
                {
                    CFDIsFaltantesInfo.RFCEmisor = row["RFCEmisor"].ToString();
                }

                if (row["RFCReceptor"] != DBNull.Value)
                {
                    CFDIsFaltantesInfo.RFCReceptor = row["RFCReceptor"].ToString();
                }

                if (row["UUID"] != DBNull.Value)
                {
                    CFDIsFaltantesInfo.UUID = row["UUID"].ToString();
                }

                if (row["Ubicacion"] != DBNull.Value)
                {
                    CFDIsFaltantesInfo.Ubicacion = Convert.ToInt32(row["Ubicacion"]);
                }

                if (row["TipoComprobante"] != DBNull.Value)
                {
                    // Integer codes are cast to the enums directly; a value with no matching
                    // member is kept as that number.
                    CFDIsFaltantesInfo.TipoComprobante = (EntityObjects.Enums.Historics.eInvoiceType)Convert.ToInt32(row["TipoComprobante"]);
                }

                if (row["Estatus"] != DBNull.Value)
                {
                    CFDIsFaltantesInfo.Estatus = (EntityObjects.Enums.Historics.eVoucherStatus)Convert.ToInt32(row["Estatus"]);
                }
                return CFDIsFaltantesInfo;
            }
            catch (Exception ex)
            {
                throw new Exception("GetEntityObject: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Loads rows with NUM_DOC above zero whose Fecha lies between the two timestamps, both
        /// ends included, and maps each through GetEntityObject; an empty result gives an empty
        /// list.
        /// </summary>
        public List<EntityObjects.SATProcess.CLS_CFDIsFaltantesInfo> GetMissingUUIDs(DateTime startDate, DateTime endDate)
        {
            try
            {
                List<EntityObjects.SATProcess.CLS_CFDIsFaltantesInfo> CFDIsFaltantesInfos = new List<EntityObjects.SATProcess.CLS_CFDIsFaltantesInfo>();
                // Full timestamps are compared, so an endDate at midnight leaves out rows later on
                // that day.
                DataTable dt = SqlHelper.ExecuteDatatable(String.Format("SELECT * FROM {0} WHERE NUM_DOC > 0 AND FECHA BETWEEN '{1:yyyy-MM-dd HH:mm:ss}' AND '{2:yyyy-MM-dd HH:mm:ss}'", this.TableName, startDate, endDate), this.ConnectionString, CLS_CFDIsFaltantesDAL.TimeOut);
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        CFDIsFaltantesInfos.Add(this.GetEntityObject(row));
                    }
                }
                return CFDIsFaltantesInfos;
            }
            catch (Exception ex)
            {
                throw new Exception("GetMissingUUIDs: " + ex.Message, ex);
            }
        }
    }
}
