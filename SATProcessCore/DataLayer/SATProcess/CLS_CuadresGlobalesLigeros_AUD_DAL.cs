/*
 * Reads and writes rows of the CuadresGlobalesLigeros_AUD table and maps each row to and from a
 * CLS_CuadresGlobales_AUD_Info object. The single-record readers build SQL text and run it through
 * SqlHelper on the instance's ConnectionString. They then turn the first returned row into an
 * entity with GetEntityObject(DataRow). Insert and Update instead pass a list of column, value and
 * type entries to the eBook Functions helpers under BookName. Delete is logical: it negates
 * NUM_DOC, and the queries that filter on NUM_DOC > 0 then skip the row. Two methods read other
 * data, a named stored procedure and the gMaestraSAT table, on a connection string given with each
 * call.
 */
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using SATProcessCore.EntityObjects.SATProcess;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace SATProcessCore.DataLayer.SATProcess
{
    /// <summary>
    /// An instance holds only a connection string and a table name, so one instance can serve
    /// repeated calls. The mapping methods need the row to contain every column they read by name.
    /// </summary>
    public class CLS_CuadresGlobalesLigeros_AUD_DAL
    {
        /// <summary>
        /// Book identifier given to InsertinBook and UpdateinBook, and the starting value of
        /// HeaderTableName. Insert and Update always write under this name, even if HeaderTableName
        /// is changed afterwards.
        /// </summary>
        public const string BookName = "CuadresGlobalesLigeros_AUD";

        /// <summary>
        /// Used by the instance's own reads, writes and Delete; ExecReconcileSATDiarioVsCFD and
        /// GetAnioInigMaestra use the connection string passed to them instead.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Table name spliced into every SELECT and into Delete's UPDATE. It is a public field, so
        /// callers can point reads at another table. When it is blank, GetEntityObject(int) and
        /// GetEntityObjectbyAnioMesProjectId return null, and Insert and Update return 0 without
        /// touching the database.
        /// </summary>
        public string HeaderTableName = string.Empty;


        public CLS_CuadresGlobalesLigeros_AUD_DAL(string connectionString = "")
        {
            // A null, empty or whitespace-only argument, including the default "", falls back to
            // CONFIG.SystemConnectionString.
            this.ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? CONFIG.SystemConnectionString : connectionString;
            this.HeaderTableName = BookName;
        }

        public CLS_CuadresGlobales_AUD_Info GetEntityObject(int Id)
        {
            if (string.IsNullOrWhiteSpace(HeaderTableName))
            {
                return null;
            }

            // There is no NUM_DOC > 0 filter here, so a logically deleted record is found only by
            // its negated number. For example, after Delete(15) the record is returned by
            // GetEntityObject(-15), and its Id comes back as -15.
            DataTable dt = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC = {1};", HeaderTableName, Id), ConnectionString);
            if (dt.Rows.Count > 0)
            {
                return this.GetEntityObject(dt.Rows[0]);
            }

            // Null also means no row had exactly this NUM_DOC.
            return null;
        }

        public CLS_CuadresGlobales_AUD_Info GetEntityObject(DataRow row)
        {
            // Rejects a null row or a row with no columns. A row that lacks any of the named
            // columns below makes the DataRow indexer throw an ArgumentException at that column
            // instead.
            if ((row == null) || (row.ItemArray.Length == 0))
            {
                throw new ArgumentNullException("El Valor del registro especificado está vacio.");
            }

            // A column holding DBNull leaves its property at the value the new object starts with.
            // Anio and NumeroMes are read as double, although the lookup methods take them as int.
            CLS_CuadresGlobales_AUD_Info obj = new CLS_CuadresGlobales_AUD_Info();

            if (row["NUM_DOC"] != DBNull.Value)
            {
                // NUM_DOC becomes Id as stored, so a row read from a logically deleted record
                // yields a negative Id.
                obj.Id = Convert.ToInt32(row["NUM_DOC"]);
            }
            if (row["ProjectId"] != DBNull.Value)
            {
                obj.ProjectId = Convert.ToInt32(row["ProjectId"]);
            }
            if (row["Anio"] != DBNull.Value)
            {
                obj.Anio = Convert.ToDouble(row["Anio"]);
            }
            if (row["NumeroMes"] != DBNull.Value)
            {
                obj.NumeroMes = Convert.ToDouble(row["NumeroMes"]);
            }
            if (row["Mes"] != DBNull.Value)
            {
                obj.Mes = row["Mes"].ToString();
            }
            if (row["Porcentaje"] != DBNull.Value)
            {
                obj.Porcentaje = Convert.ToDouble(row["Porcentaje"]);
            }
            if (row["Proyecto"] != DBNull.Value)
            {
                obj.Proyecto = row["Proyecto"].ToString();
            }
            if (row["MetaDatosCompletos"] != DBNull.Value)
            {
                // Convert.ToBoolean takes a bit or numeric value, where non-zero means true. A
                // string column holding anything other than "True" or "False" would throw a
                // FormatException.
                obj.MetaDatosCompletos = Convert.ToBoolean(row["MetaDatosCompletos"]);
            }
            if (row["PorcentajeMetadatos"] != DBNull.Value)
            {
                obj.PorcentajeMetadatos = Convert.ToDouble(row["PorcentajeMetadatos"]);
            }
            if (row["Metadatos"] != DBNull.Value)
            {
                obj.Metadatos = Convert.ToInt32(row["Metadatos"]);
            }
            if (row["TotalMetadatos"] != DBNull.Value)
            {
                obj.TotalMetadatos = Convert.ToDouble(row["TotalMetadatos"]);
            }
            if (row["CFDI"] != DBNull.Value)
            {
                obj.CFDI = Convert.ToInt32(row["CFDI"]);
            }
            if (row["TotalCFDI"] != DBNull.Value)
            {
                obj.TotalCFDI = Convert.ToDouble(row["TotalCFDI"]);
            }
            if (row["MetadatosCancelados"] != DBNull.Value)
            {
                obj.MetadatosCancelados = Convert.ToInt32(row["MetadatosCancelados"]);
            }
            if (row["CFDICancelados"] != DBNull.Value)
            {
                obj.CFDICancelados = Convert.ToInt32(row["CFDICancelados"]);
            }
            if (row["MetadatosVigentes"] != DBNull.Value)
            {
                obj.MetadatosVigentes = Convert.ToInt32(row["MetadatosVigentes"]);
            }
            if (row["CFDIVigentes"] != DBNull.Value)
            {
                obj.CFDIVigentes = Convert.ToInt32(row["CFDIVigentes"]);
            }
            if (row["CuadraCantidad"] != DBNull.Value)
            {
                obj.CuadraCantidad = Convert.ToBoolean(row["CuadraCantidad"]);
            }
            if (row["CuadraTotal"] != DBNull.Value)
            {
                obj.CuadraTotal = Convert.ToBoolean(row["CuadraTotal"]);
            }
            if (row["CuadraCancelados"] != DBNull.Value)
            {
                obj.CuadraCancelados = Convert.ToBoolean(row["CuadraCancelados"]);
            }
            if (row["CuadraVigentes"] != DBNull.Value)
            {
                obj.CuadraVigentes = Convert.ToBoolean(row["CuadraVigentes"]);
            }
            if (row["Cerrado"] != DBNull.Value)
            {
                obj.Cerrado = Convert.ToBoolean(row["Cerrado"]);
            }

            return obj;
        }

        /// <summary>
        /// Fills an existing object instead of creating one and leaves its Id untouched. A row
        /// without a NUM_DOC column can therefore be merged into an entity that already has its
        /// identity. The same instance is returned. A null target throws NullReferenceException at
        /// the first column that is not DBNull.
        /// </summary>
        public CLS_CuadresGlobales_AUD_Info GetEntityObjectWithOutNUM_DOC(DataRow row, CLS_CuadresGlobales_AUD_Info CuadresGlobales_AUD)
        {
            if ((row == null) || (row.ItemArray.Length == 0))
            {
                throw new ArgumentNullException("El Valor del registro especificado está vacio.");
            }

            // Same column-by-column rules as GetEntityObject(DataRow): DBNull leaves the current
            // property value in place rather than resetting it.
            if (row["ProjectId"] != DBNull.Value)
            {
                CuadresGlobales_AUD.ProjectId = Convert.ToInt32(row["ProjectId"]);
            }
            if (row["Anio"] != DBNull.Value)
            {
                CuadresGlobales_AUD.Anio = Convert.ToDouble(row["Anio"]);
            }
            if (row["NumeroMes"] != DBNull.Value)
            {
                CuadresGlobales_AUD.NumeroMes = Convert.ToDouble(row["NumeroMes"]);
            }
            if (row["Mes"] != DBNull.Value)
            {
                CuadresGlobales_AUD.Mes = row["Mes"].ToString();
            }
            if (row["Porcentaje"] != DBNull.Value)
            {
                CuadresGlobales_AUD.Porcentaje = Convert.ToDouble(row["Porcentaje"]);
            }
            if (row["Proyecto"] != DBNull.Value)
            {
                CuadresGlobales_AUD.Proyecto = row["Proyecto"].ToString();
            }
            if (row["MetaDatosCompletos"] != DBNull.Value)
            {
                CuadresGlobales_AUD.MetaDatosCompletos = Convert.ToBoolean(row["MetaDatosCompletos"]);
            }
            if (row["PorcentajeMetadatos"] != DBNull.Value)
            {
                CuadresGlobales_AUD.PorcentajeMetadatos = Convert.ToDouble(row["PorcentajeMetadatos"]);
            }
            if (row["Metadatos"] != DBNull.Value)
            {
                CuadresGlobales_AUD.Metadatos = Convert.ToInt32(row["Metadatos"]);
            }
            if (row["TotalMetadatos"] != DBNull.Value)
            {
                CuadresGlobales_AUD.TotalMetadatos = Convert.ToDouble(row["TotalMetadatos"]);
            }
            if (row["CFDI"] != DBNull.Value)
            {
                CuadresGlobales_AUD.CFDI = Convert.ToInt32(row["CFDI"]);
            }
            if (row["TotalCFDI"] != DBNull.Value)
            {
                CuadresGlobales_AUD.TotalCFDI = Convert.ToDouble(row["TotalCFDI"]);
            }
            if (row["MetadatosCancelados"] != DBNull.Value)
            {
                CuadresGlobales_AUD.MetadatosCancelados = Convert.ToInt32(row["MetadatosCancelados"]);
            }
            if (row["CFDICancelados"] != DBNull.Value)
            {
                CuadresGlobales_AUD.CFDICancelados = Convert.ToInt32(row["CFDICancelados"]);
            }
            if (row["MetadatosVigentes"] != DBNull.Value)
            {
                CuadresGlobales_AUD.MetadatosVigentes = Convert.ToInt32(row["MetadatosVigentes"]);
            }
            if (row["CFDIVigentes"] != DBNull.Value)
            {
                CuadresGlobales_AUD.CFDIVigentes = Convert.ToInt32(row["CFDIVigentes"]);
            }
            if (row["CuadraCantidad"] != DBNull.Value)
            {
                CuadresGlobales_AUD.CuadraCantidad = Convert.ToBoolean(row["CuadraCantidad"]);
            }
            if (row["CuadraTotal"] != DBNull.Value)
            {
                CuadresGlobales_AUD.CuadraTotal = Convert.ToBoolean(row["CuadraTotal"]);
            }
            if (row["CuadraCancelados"] != DBNull.Value)
            {
                CuadresGlobales_AUD.CuadraCancelados = Convert.ToBoolean(row["CuadraCancelados"]);
            }
            if (row["CuadraVigentes"] != DBNull.Value)
            {
                CuadresGlobales_AUD.CuadraVigentes = Convert.ToBoolean(row["CuadraVigentes"]);
            }
            if (row["Cerrado"] != DBNull.Value)
            {
                CuadresGlobales_AUD.Cerrado = Convert.ToBoolean(row["Cerrado"]);
            }

            return CuadresGlobales_AUD;
        }

        public CLS_CuadresGlobales_AUD_Info GetEntityObjectbyAnioMesProjectId(int Anio, int Mes, int ProjectId)
        {
            if (string.IsNullOrWhiteSpace(HeaderTableName))
            {
                return null;
            }
            
            // NUM_DOC > 0 skips logically deleted rows. The Mes argument is compared with the
            // NumeroMes column, not with the Mes text column. TOP 1 has no ORDER BY, so if several
            // live rows share year, month and project, the query does not fix which one comes
            // back.
            DataTable dt = SqlHelper.ExecuteDatatable(string.Format("SELECT TOP 1 * FROM {0} WHERE NUM_DOC >0 AND Anio = {1} AND NumeroMes = {2} AND PROJECTID = {3}",HeaderTableName, Anio, Mes,ProjectId), ConnectionString);
            if (dt.Rows.Count > 0)
            {
                return this.GetEntityObject(dt.Rows[0]);
            }

            return null;
        }

        public int Insert(CLS_CuadresGlobales_AUD_Info CuadresGlobales_AUD)
        {
            try
            {
                // A null entity or a blank HeaderTableName returns 0 and writes nothing.
                if ((CuadresGlobales_AUD == null) || string.IsNullOrWhiteSpace(HeaderTableName))
                {
                    return 0;
                }

                // Names must match the columns that GetEntityObject reads back. NUM_DOC is not
                // sent. Integer properties such as ProjectId, Metadatos and CFDI are sent as text
                // and tagged Double. Each boolean is sent as "1" or "0" and tagged Logic.
                List<CLS_FieldValues> HeaderFields = new List<CLS_FieldValues>();
                HeaderFields.Add(new CLS_FieldValues( "Anio", CuadresGlobales_AUD.Anio.ToString().Trim(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues("ProjectId", CuadresGlobales_AUD.ProjectId.ToString().Trim(), ModEnums.FieldType.Double));
                // Proyecto and Mes are passed as they are, with no trimming, so a null property is
                // handed on as null.
                HeaderFields.Add(new CLS_FieldValues("Proyecto", CuadresGlobales_AUD.Proyecto, ModEnums.FieldType.Text));
                HeaderFields.Add(new CLS_FieldValues("NumeroMes", CuadresGlobales_AUD.NumeroMes.ToString().Trim(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues( "Mes", CuadresGlobales_AUD.Mes, ModEnums.FieldType.Text));
                HeaderFields.Add(new CLS_FieldValues( "Porcentaje", CuadresGlobales_AUD.Porcentaje.ToString().Trim(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues( "MetaDatosCompletos", (CuadresGlobales_AUD.MetaDatosCompletos ? 1 : 0).ToString(), ModEnums.FieldType.Logic));
                HeaderFields.Add(new CLS_FieldValues( "PorcentajeMetadatos", CuadresGlobales_AUD.PorcentajeMetadatos.ToString(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues( "Metadatos", CuadresGlobales_AUD.Metadatos.ToString(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues( "TotalMetadatos", CuadresGlobales_AUD.TotalMetadatos.ToString(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues( "CFDI", CuadresGlobales_AUD.CFDI.ToString(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues( "TotalCFDI", CuadresGlobales_AUD.TotalCFDI.ToString(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues( "MetadatosCancelados", CuadresGlobales_AUD.MetadatosCancelados.ToString(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues( "CFDICancelados", CuadresGlobales_AUD.CFDICancelados.ToString(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues( "MetadatosVigentes", CuadresGlobales_AUD.MetadatosVigentes.ToString(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues( "CFDIVigentes", CuadresGlobales_AUD.CFDIVigentes.ToString(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues("CuadraCantidad", (CuadresGlobales_AUD.CuadraCantidad ? 1 : 0).ToString(), ModEnums.FieldType.Logic));
                HeaderFields.Add(new CLS_FieldValues("CuadraTotal", (CuadresGlobales_AUD.CuadraTotal ? 1 : 0).ToString(), ModEnums.FieldType.Logic));
                HeaderFields.Add(new CLS_FieldValues("CuadraCancelados", (CuadresGlobales_AUD.CuadraCancelados ? 1 : 0).ToString(), ModEnums.FieldType.Logic));
                HeaderFields.Add(new CLS_FieldValues("CuadraVigentes", (CuadresGlobales_AUD.CuadraVigentes ? 1 : 0).ToString(), ModEnums.FieldType.Logic));
                HeaderFields.Add(new CLS_FieldValues("Cerrado", (CuadresGlobales_AUD.Cerrado ? 1 : 0).ToString(), ModEnums.FieldType.Logic));

                // The null third argument is passed on unchanged, and the int result comes
                // straight from InsertinBook.
                return Functions.InsertinBook(BookName, HeaderFields,
                                                null,
                                                this.ConnectionString);
            }
            catch (Exception ex)
            {
                // Rewrapping keeps only the message, so callers see a base Exception without the
                // original exception type or stack trace.
                throw new Exception(ex.Message);
            }
        }

        public int Update(CLS_CuadresGlobales_AUD_Info CuadresGlobales_AUD)
        {
            try
            {
                if ((CuadresGlobales_AUD == null) || string.IsNullOrWhiteSpace(HeaderTableName))
                {
                    return 0;
                }

                // Same field list as Insert. A column added to either list also has to be added to
                // the other and to both mapping methods, or reads and writes go out of step.
                List<CLS_FieldValues> HeaderFields = new List<CLS_FieldValues>();
                HeaderFields.Add(new CLS_FieldValues( "Anio", CuadresGlobales_AUD.Anio.ToString().Trim(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues("ProjectId", CuadresGlobales_AUD.ProjectId.ToString().Trim(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues("Proyecto", CuadresGlobales_AUD.Proyecto, ModEnums.FieldType.Text));
                HeaderFields.Add(new CLS_FieldValues("NumeroMes", CuadresGlobales_AUD.NumeroMes.ToString().Trim(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues("Mes", CuadresGlobales_AUD.Mes, ModEnums.FieldType.Text));
                HeaderFields.Add(new CLS_FieldValues("Porcentaje", CuadresGlobales_AUD.Porcentaje.ToString().Trim(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues("MetaDatosCompletos", (CuadresGlobales_AUD.MetaDatosCompletos ? 1 : 0).ToString(), ModEnums.FieldType.Logic));
                HeaderFields.Add(new CLS_FieldValues("PorcentajeMetadatos", CuadresGlobales_AUD.PorcentajeMetadatos.ToString(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues("Metadatos", CuadresGlobales_AUD.Metadatos.ToString(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues("TotalMetadatos", CuadresGlobales_AUD.TotalMetadatos.ToString(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues("CFDI", CuadresGlobales_AUD.CFDI.ToString(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues("TotalCFDI", CuadresGlobales_AUD.TotalCFDI.ToString(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues("MetadatosCancelados", CuadresGlobales_AUD.MetadatosCancelados.ToString(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues("CFDICancelados", CuadresGlobales_AUD.CFDICancelados.ToString(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues("MetadatosVigentes", CuadresGlobales_AUD.MetadatosVigentes.ToString(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues("CFDIVigentes", CuadresGlobales_AUD.CFDIVigentes.ToString(), ModEnums.FieldType.Double));
                HeaderFields.Add(new CLS_FieldValues("CuadraCantidad", (CuadresGlobales_AUD.CuadraCantidad ? 1 : 0).ToString(), ModEnums.FieldType.Logic));
                HeaderFields.Add(new CLS_FieldValues("CuadraTotal", (CuadresGlobales_AUD.CuadraTotal ? 1 : 0).ToString(), ModEnums.FieldType.Logic));
                HeaderFields.Add(new CLS_FieldValues("CuadraCancelados", (CuadresGlobales_AUD.CuadraCancelados ? 1 : 0).ToString(), ModEnums.FieldType.Logic));
                HeaderFields.Add(new CLS_FieldValues("CuadraVigentes", (CuadresGlobales_AUD.CuadraVigentes ? 1 : 0).ToString(), ModEnums.FieldType.Logic));
                HeaderFields.Add(new CLS_FieldValues("Cerrado", (CuadresGlobales_AUD.Cerrado ? 1 : 0).ToString(), ModEnums.FieldType.Logic));

                // CuadresGlobales_AUD.Id picks the record to update. NUM_DOC is not in the field
                // list, so Update never changes a record's number. An entity read from a deleted
                // row carries its negative Id here.
                return Functions.UpdateinBook(BookName, HeaderFields,
                                                null,
                                                CuadresGlobales_AUD.Id, this.ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

         public int Delete(int Id)
        {
            // Logical delete that multiplies NUM_DOC by -1. Record 15 becomes -15 and drops out of
            // every NUM_DOC > 0 query. A second Delete(15) matches nothing, while Delete(-15)
            // flips the record back to 15. The text ends with SELECT @@RowCount, and whatever the
            // helper returns is converted to int.
            return Convert.ToInt32(SqlHelper.ExecuteNonQuery(string.Format("UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {1}; SELECT @@RowCount", this.HeaderTableName, Id), ConnectionString));
        }

        /// <summary>
        /// Obtiene los datos del reporte de Diario vs CFDIs
        /// </summary>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public DataTable ExecReconcileSATDiarioVsCFD(int Anio, int Mes, int ProjectId, string Proyecto, string Procedure, string NewConnectionString)
        {
            try
            {
                // Keys must match the parameter names that the stored procedure declares. Anio,
                // Mes and ProjectId go in as ints and Proyecto as the caller's string.
                Hashtable valueParameters = new Hashtable();
                valueParameters.Add("@ANIO", Anio);
                valueParameters.Add("@MES", Mes);                
                valueParameters.Add("@PROJECTID", ProjectId);
                valueParameters.Add("@PROYECTO", Proyecto);

                // The procedure name and connection string come from the caller, not from the
                // instance; 9999 is passed as the helper's last argument.
                return SqlHelper.GetTableFromStoredProcedure(Procedure, valueParameters, NewConnectionString, 9999);
            }
            catch (Exception ex)
            {
                // The method name is prefixed to the message so the caller can tell which query
                // failed; the inner exception is not kept.
                throw new Exception("ExecReconcileSATDiarioVsCFD: " + ex.Message);
            }
        }

        public int GetAnioInigMaestra(string NewConnectionString)
        {
            try
            {
                // Gets the earliest AnioSAT among live gMaestraSAT rows, using the supplied
                // connection string rather than ConnectionString.
                DataTable dt = SqlHelper.ExecuteDatatable("SELECT TOP 1 AnioSAT FROM gMaestraSAT WHERE NUM_DOC > 0 ORDER BY AnioSAT ASC",NewConnectionString);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // If the first AnioSAT is DBNull, Convert.ToInt32 throws, and the catch below
                    // rewraps that exception.
                    return Convert.ToInt32(dt.Rows[0]["AnioSAT"]);
                }
                else
                {
                    // A return of 0 means the helper returned no table or no live row.
                    return 0;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetAnioInigMaestra: " + ex.Message);
            }
        }

        public DataTable GetResultByAnioAndProjectID(int Anio, int ProjectId)
        {
            try
            {
                // The columns are listed by name and NUM_DOC is left out. Rows from this result
                // cannot be passed to GetEntityObject(DataRow), because that method reads NUM_DOC
                // by name and would throw.
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("SELECT");
                sb.AppendLine("ProjectId,");
                sb.AppendLine("Proyecto,");
                sb.AppendLine("Anio,");
                sb.AppendLine("NumeroMes,");
                sb.AppendLine("Mes,");
                sb.AppendLine("Porcentaje,");
                sb.AppendLine("MetaDatosCompletos,");
                sb.AppendLine("PorcentajeMetadatos,");
                sb.AppendLine("Metadatos,");
                sb.AppendLine("TotalMetadatos,");
                sb.AppendLine("CFDI,");
                sb.AppendLine("TotalCFDI,");
                sb.AppendLine("MetadatosCancelados,");
                sb.AppendLine("CFDICancelados,");
                sb.AppendLine("MetadatosVigentes,");
                sb.AppendLine("CFDIVigentes,");
                sb.AppendLine("CuadraCantidad,");
                sb.AppendLine("CuadraTotal,");
                sb.AppendLine("CuadraCancelados,");
                sb.AppendLine("CuadraVigentes,");
                sb.AppendLine("Cerrado");
                sb.AppendLine("FROM " + this.HeaderTableName);
                sb.AppendLine("WHERE NUM_DOC > 0");
                // Anio is always filtered, with no zero check, so Anio 0 matches only rows stored
                // with a year of 0.
                sb.AppendLine(string.Format("AND {0} = {1}", "Anio", Anio));
                // ProjectId 0 removes the project filter. ProjectId 7 appends "AND ProjectId = 7",
                // while ProjectId 0 appends an empty line and returns every project for the year.
                sb.AppendLine(ProjectId != 0 ? string.Format("AND {0} = {1}", "ProjectId", ProjectId) : string.Empty);
                // The whole query text is upper-cased, including the table name and the column
                // names in the SELECT list.
                return SqlHelper.ExecuteDatatable(sb.ToString().ToUpper(), ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("GetResultByAnioAndProjectID: " + ex.Message);
            }
        }

        public DataTable GetCuadresGlobales(int year, int month, int projectId)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // "WHERE" is always written, because the closing NUM_DOC > 0 line below completes
                // the condition.
                sb.AppendLine("SELECT * FROM " + this.HeaderTableName + " WHERE");
                // Each positive argument appends "column = value AND", and the final NUM_DOC > 0
                // line closes the last AND, so the clause stays valid for any combination. For
                // example, month 3, year 0 and projectId 7 give "WHERE NumeroMes = 3 AND ProjectId
                // = 7 AND NUM_DOC > 0". A zero or negative argument adds no filter for its column.
                if (month > 0)
                {
                    sb.AppendLine(string.Format("{0} = {1} AND", "NumeroMes", month));
                }
                if (year > 0)
                {
                    sb.AppendLine(string.Format("{0} = {1} AND", "Anio", year));
                }
                if (projectId > 0)
                {
                    sb.AppendLine(string.Format("{0} = {1} AND", "ProjectId", projectId));
                }
                // Also excludes logically deleted rows, so with all three arguments at 0 the query
                // returns every live row.
                sb.AppendLine("NUM_DOC > 0");
                // 900 is passed as the helper's third argument. SELECT * keeps NUM_DOC, so each
                // row can be turned into an entity with GetEntityObject(DataRow).
                return SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString, 900);
            }
            catch (Exception ex)
            {
                // The method name is prefixed to the message; the original exception type and
                // stack trace are dropped.
                throw new Exception("GetCuadresGlobales: " + ex.Message);
            }
        }
    }
        
}
