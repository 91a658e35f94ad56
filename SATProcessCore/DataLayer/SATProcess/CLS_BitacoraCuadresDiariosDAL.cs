/*
 * Writes and reads a per-project log of daily reconciliation checks kept in a book table. The
 * constructor resolves the connection string, falling back to CONFIG.SystemConnectionString when
 * it is blank, and looks up the book's header table name through CLS_MAESTRA. GetUltimaConsulta
 * reads the latest FechaDescarga for a project from that table and turns it into a Spanish status
 * message. Insert passes typed field values to Functions.InsertinBook by book name.
 */
using System;
using System.Collections.Generic;

using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;


using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

namespace SATProcessCore.DataLayer.SATProcess
{
    class CLS_BitacoraCuadresDiariosDAL
    {
        private CLS_MAESTRA MaestraDal;
        public string ConnectionString { set; get; }
        public const string BookName = "BitacoraCuadresDiarios";
        public const int TimeOut = 999;

        /// <summary>
        /// Resolved once in the constructor; Insert returns 0 without writing when it is null or
        /// blank.
        /// </summary>
        private String TableName = String.Empty;

        public CLS_BitacoraCuadresDiariosDAL(String connectionString = "")
        {
            // ConnectionString must be set first because the CLS_MAESTRA instance below copies it
            // for the table-name lookup.
            this.ConnectionString = String.IsNullOrWhiteSpace(connectionString) ? CONFIG.SystemConnectionString : connectionString;
            this.MaestraDal = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
            this.TableName = this.MaestraDal.GetHeaderTableName(CLS_BitacoraCuadresDiariosDAL.BookName);
        }

        public string GetUltimaConsulta(int ProyectID)
        {
            try
            {
                if (ProyectID <= 0)
                {
                    // Ids of zero or below give this message and no query is run.
                    return "Proyecto no seleccionado";
                }

                Object ultimaConsulta = SqlHelper.ExecuteScalar(String.Format("SELECT TOP(1) FechaDescarga as Msg FROM {0} WHERE ProjectID = {1} ORDER BY FechaDescarga DESC", this.TableName, ProyectID).ToString(), this.ConnectionString, CLS_BitacoraCuadresDiariosDAL.TimeOut);
                // Null covers the case of no rows, and DBNull a stored null date; any other value
                // is shown as day/month/year with 24-hour time.
                return (ultimaConsulta == null || ultimaConsulta == DBNull.Value) ? "No hay comprobación realizada" : String.Format("Última Comprobación: {0:dd/MM/yyyy HH:mm:ss}", Convert.ToDateTime(ultimaConsulta));
            }
            catch (Exception ex)
            {
                throw new Exception("GetUltimaConsulta: " + ex.Message);
            }
        }

        public int Insert(EntityObjects.SATProcess.CLS_BitacoraCuadresDiariosInfo BitacoraCuadresDiariosInfo)
        {
            try
            {
                if (this.TableName == null || String.IsNullOrWhiteSpace(this.TableName))
                {
                    return 0;
                }

                List<CLS_FieldValues> fieldValues = new List<CLS_FieldValues>();
                // Each value goes in as text tagged with its field type; a null MsgRespuesta stays
                // null instead of becoming an empty string.
                fieldValues.Add(new CLS_FieldValues("ProjectID", BitacoraCuadresDiariosInfo.ProjectID.ToString().Trim(), ModEnums.FieldType.Numeric));
                fieldValues.Add(new CLS_FieldValues("FechaDescarga", BitacoraCuadresDiariosInfo.FechaDescarga.ToString().Trim(), ModEnums.FieldType.DateTime));
                fieldValues.Add(new CLS_FieldValues("MsgRespuesta", BitacoraCuadresDiariosInfo.MsgRespuesta == null ? null : BitacoraCuadresDiariosInfo.MsgRespuesta.ToString(), ModEnums.FieldType.Text));
                fieldValues.Add(new CLS_FieldValues("Estatus", BitacoraCuadresDiariosInfo.Estatus.ToString().Trim(), ModEnums.FieldType.Numeric));

                return Functions.InsertinBook(CLS_BitacoraCuadresDiariosDAL.BookName, fieldValues, null, this.ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("Insert: " + ex.Message);
            }
        }
    }
}
