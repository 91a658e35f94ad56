/*
 * Reads and writes the SPBitacoraVisores book, which holds one header record with an optional set
 * of detail rows, through the LORVAVEX book helpers. The constructor resolves the header and
 * detail table names once through CLS_MAESTRA. Insert and Update turn a BitacoraVisoresInfo into a
 * header field list plus one field list per detail and pass both to Functions.
 * GetLogBySchedulingDocumentId instead writes its own join over the two resolved tables. Every
 * public method rethrows a failure as a new Exception whose message starts with the method name.
 */
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.DownloadCenter.DocumentsTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace SATProcessCore.DataLayer.DownloadCenter.DocumentsTypes
{
    public class BitacoraVisoresDAL
    {
        /// <summary>
        /// Created only in the constructor, where it shares this instance's connection string; it
        /// is used there to look up the physical table names behind BookName.
        /// </summary>
        private readonly CLS_MAESTRA MaestraDAL;
        public string ConnectionString { get; set; }
        /// <summary>
        /// Logical book name; Functions uses it for inserts and updates, and CLS_MAESTRA maps it to
        /// the real header and detail table names.
        /// </summary>
        public const string BookName = "SPBitacoraVisores";
        /// <summary>
        /// Resolved once in the constructor and left null when no connection string was given,
        /// which is why GetLogBySchedulingDocumentId checks it before building SQL.
        /// </summary>
        private readonly string HeaderTableName;
        private readonly string DetailTableName;

        /// <summary>
        /// Constructor de BitacoraVisoresDAL.
        /// </summary>
        /// <param name="connectionString">Cadena de conexión</param>
        public BitacoraVisoresDAL(string connectionString)
        {
            //Validaciones
            if(!string.IsNullOrEmpty(connectionString))
            {
                //Asignaciones
                ConnectionString = connectionString;
                // This block only runs for a non-empty connection string. Otherwise
                // ConnectionString, MaestraDAL and both table names stay null, and the query
                // method fails with the book-not-found error.
                MaestraDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                HeaderTableName = MaestraDAL.GetHeaderTableName(BookName);
                DetailTableName = MaestraDAL.GetDetailTableName(BookName);
            }
        }

        /// <summary>
        /// Inserta un registro de BitacoraVisoresInfo a BD.
        /// </summary>
        /// <param name="bitacoraInfo">Objeto que contiene la información a insertar</param>
        public int Insert(BitacoraVisoresInfo bitacoraInfo)
        {
            int id;
            try
            {
                // Thrown inside the try, so the caller receives it wrapped with the "Insert: "
                // prefix.
                if (bitacoraInfo == null)
                {
                    throw new Exception("No se recibió parámetro para agregar.");
                }
                List<List<CLS_FieldValues>> lstDetails = new List<List<CLS_FieldValues>>();
                // Booleans are stored as integers (OkExecuted true becomes "1" and false becomes
                // "0"), and the MetodoDescarga enum is stored as its numeric value.
                List<CLS_FieldValues> lstHeader = new List<CLS_FieldValues>
                {
                    new CLS_FieldValues("MetodoDescarga", ((int)bitacoraInfo.MetodoDescarga).ToString(), ModEnums.FieldType.INTEGER),
                    new CLS_FieldValues("RFC", bitacoraInfo.RFC.ToString()),
                    new CLS_FieldValues("IdDocProgramado", bitacoraInfo.IdDocProgramado.ToString()),
                    new CLS_FieldValues("OkExecuted", (bitacoraInfo.OkExecuted ? 1 : 0).ToString(), ModEnums.FieldType.INTEGER),
                    new CLS_FieldValues("Observation", bitacoraInfo.Observation)
                };

                lstHeader.Add(new CLS_FieldValues("InitialDate", bitacoraInfo.InitialDate.ToString(), ModEnums.FieldType.DATE));
                // EndDate is sent only when it has a value, so an unfinished run inserts no
                // EndDate field at all.
                if(bitacoraInfo.EndDate.HasValue)
                {
                    lstHeader.Add(new CLS_FieldValues("EndDate", bitacoraInfo.EndDate.ToString(), ModEnums.FieldType.DATE));
                }
                
                // A null Detalles list inserts the header alone, with an empty detail list.
                if (bitacoraInfo.Detalles != null)
                {
                    foreach (BitacoraVisoresDetalleInfo item in bitacoraInfo.Detalles)
                    {
                        // Each detail becomes its own field list, so three
                        // BitacoraVisoresDetalleInfo items give three detail rows under the same
                        // header. ResultStep uses 1/0, and LogType and LogLevel are converted to
                        // their integer values.
                        List<CLS_FieldValues> detailItem = new List<CLS_FieldValues>
                        {
                            new CLS_FieldValues("Date", item.Date.ToString(), ModEnums.FieldType.DATE),
                            new CLS_FieldValues("DescriptionStep", item.DescriptionStep),
                            new CLS_FieldValues("ResultStep", (item.ResultStep ? 1 : 0).ToString(), ModEnums.FieldType.INTEGER),
                            new CLS_FieldValues("NumberAttempt", item.NumberAttempt.ToString(), ModEnums.FieldType.INTEGER),
                            new CLS_FieldValues("ErrorMessage", item.ErrorMessage),
                            new CLS_FieldValues("LogType", Convert.ToInt32(item.LogType).ToString(), ModEnums.FieldType.INTEGER),
                            new CLS_FieldValues("LogLevel", Convert.ToInt32(item.LogLevel).ToString(), ModEnums.FieldType.INTEGER)
                        };
                        lstDetails.Add(detailItem);
                    }
                }

                // The int returned by InsertinBook is passed straight back to the caller.
                id = Functions.InsertinBook(BookName, lstHeader, lstDetails, ConnectionString);
            }
            catch (Exception ex)
            {
                // Only the message text is carried into the new exception, with the method name in
                // front.
                throw new Exception("Insert: " + ex.Message);
            }
            return id;
        }

        /// <summary>
        /// Actualiza un registro de BitacoraVisoresInfo en BD.
        /// </summary>
        /// <param name="bitacoraInfo">Objeto que contiene la información a actualizar</param>
        public int Update(BitacoraVisoresInfo bitacoraInfo)
        {
            int id;
            try
            {
                if (bitacoraInfo == null)
                {
                    throw new Exception("No se recibió parámetro para agregar.");
                }
                List<List<CLS_FieldValues>> lstDetails = new List<List<CLS_FieldValues>>();
                // Only OkExecuted, Observation, InitialDate and, if present, EndDate are sent, so
                // MetodoDescarga, RFC and IdDocProgramado keep whatever values Insert stored.
                List<CLS_FieldValues> lstHeader = new List<CLS_FieldValues>
                {
                    new CLS_FieldValues("OkExecuted", (bitacoraInfo.OkExecuted ? 1 : 0).ToString(), ModEnums.FieldType.INTEGER),
                    new CLS_FieldValues("Observation", bitacoraInfo.Observation)
                };
                lstHeader.Add(new CLS_FieldValues("InitialDate", bitacoraInfo.InitialDate.ToString(), ModEnums.FieldType.DATE));
                if(bitacoraInfo.EndDate.HasValue)
                {
                    lstHeader.Add(new CLS_FieldValues("EndDate", bitacoraInfo.EndDate.ToString(), ModEnums.FieldType.DATE));
                }
                // The detail rows are built exactly as in Insert, from the current Detalles list.
                if (bitacoraInfo.Detalles != null)
                {
                    foreach (BitacoraVisoresDetalleInfo item in bitacoraInfo.Detalles)
                    {
                        List<CLS_FieldValues> detailItem = new List<CLS_FieldValues>
                        {
                            new CLS_FieldValues("Date", item.Date.ToString(), ModEnums.FieldType.DATE),
                            new CLS_FieldValues("DescriptionStep", item.DescriptionStep),
                            new CLS_FieldValues("ResultStep", (item.ResultStep ? 1 : 0).ToString(), ModEnums.FieldType.INTEGER),
                            new CLS_FieldValues("NumberAttempt", item.NumberAttempt.ToString(), ModEnums.FieldType.INTEGER),
                            new CLS_FieldValues("ErrorMessage", item.ErrorMessage),
                            new CLS_FieldValues("LogType", Convert.ToInt32(item.LogType).ToString(), ModEnums.FieldType.INTEGER),
                            new CLS_FieldValues("LogLevel", Convert.ToInt32(item.LogLevel).ToString(), ModEnums.FieldType.INTEGER)
                        };
                        lstDetails.Add(detailItem);
                    }
                }

                // The record to change is chosen by bitacoraInfo.Id; the int that UpdateinBook
                // returns is passed back unchanged.
                id = Functions.UpdateinBook(BookName, lstHeader, lstDetails, bitacoraInfo.Id, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("Update: " + ex.Message);
            }
            return id;
        }

        public DataTable GetLogBySchedulingDocumentId(int SchedulingDocumentId)
        {
            try
            {
                // Guards against an instance built with an empty connection string, where the
                // table names were never resolved.
                if(string.IsNullOrWhiteSpace(HeaderTableName))
                {
                    throw new Exception($"No se encontro el book de encabezado {BookName}");
                }
                StringBuilder query = new StringBuilder();
                // Returns one row per detail step. Header columns such as NUM_DOC and RFC repeat
                // on every detail row of the same header, and a header with no details produces no
                // rows at all.
                query.AppendFormat("SELECT E.NUM_DOC, E.RFC, D.Date, D.ErrorMessage, D.DescriptionStep, D.NumberAttempt FROM {0} E ", HeaderTableName);
                query.AppendFormat("INNER JOIN {0} D ON D.NUM_DOC = E.NUM_DOC ", DetailTableName);
                query.AppendFormat("WHERE E.IdDocProgramado = {0};", SchedulingDocumentId);
                return SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, 900);
            }
            catch (Exception ex)
            {
                throw new Exception("GetLogBySchedulingDocumentId: " + ex.Message, ex);
            }
        }
    }
}
