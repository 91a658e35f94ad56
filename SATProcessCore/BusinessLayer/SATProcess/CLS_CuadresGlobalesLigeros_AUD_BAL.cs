/*
 * Business layer for the "global light reconciliation" audit records. It wraps one data-access
 * object, created in the constructor, that every method uses. It forwards lookups, saves and
 * deletes to that object, and runs a reconciliation whose stored procedure name comes from a
 * report definition. It also reads reconciliation rows, packs them into a compressed,
 * base64-encoded, pipe-delimited payload and sends it to a web service with timed retries. Finally
 * it describes the eBook structure and template fields for this book, building the fields from
 * comma-separated spec strings.
 */
using System;
using System.Data;
using System.Threading;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.DataLayer.SATProcess;
using SATProcessCore.EntityObjects.SATProcess;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;

using System.Collections.Generic;

using System.Text;

using System.Reflection;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using System.Windows.Forms;
using LORVAVEX.PROCNASA.BusinessLayer;
using static LORVAVEX.PROCNASA.GLOBAL;
using static LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Global.Authorization;


namespace SATProcessCore.BusinessLayer.SATProcess
{
    public class CLS_CuadresGlobalesLigeros_AUD_BAL
    {
        #region Constants

        /// <summary>
        /// Used in GetBookStructure as the book name, description and header table name, and as the
        /// template description.
        /// </summary>
        public const string BookName = "CuadresGlobalesLigeros_AUD";

        #endregion

        /// <summary>
        /// Created once in the constructor. ConnectionString has no storage of its own: it reads
        /// and writes this object's value directly, so changing it affects every later call.
        /// </summary>
        private CLS_CuadresGlobalesLigeros_AUD_DAL CuadresGlobalesLigeros_AUDDAL;
        public string ConnectionString
        {
            get { return CuadresGlobalesLigeros_AUDDAL.ConnectionString; }
            set { CuadresGlobalesLigeros_AUDDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Copied into Template.Version by GetBookStructure.
        /// </summary>
        private string TemplateVersion = "1.0.0.0";

        /// <summary>
        /// An empty connection string is passed straight to the data layer, and it can be replaced
        /// later through ConnectionString.
        /// </summary>
        public CLS_CuadresGlobalesLigeros_AUD_BAL(string connectionString = "")
        {
            CuadresGlobalesLigeros_AUDDAL = new CLS_CuadresGlobalesLigeros_AUD_DAL(connectionString);
        }

        #region Methods

        /// <summary>
        /// A record the data layer returns with Id 0 or below is treated as not found and becomes
        /// null, so callers only get records with a positive Id. Failures are rethrown carrying
        /// only a prefixed message, without the original exception attached.
        /// </summary>
        public CLS_CuadresGlobales_AUD_Info GetEntityObject(int Id)
        {
            try
            {
                CLS_CuadresGlobales_AUD_Info CuadresGlobales_AUDInfo = CuadresGlobalesLigeros_AUDDAL.GetEntityObject(Id);
                if (CuadresGlobales_AUDInfo != null && CuadresGlobales_AUDInfo.Id > 0)
                    return CuadresGlobales_AUDInfo;
                return null;
            }
            catch (Exception exc)
            {
                throw new Exception("GetEntityObject: " + exc.Message);
            }
        }

        /// <summary>
        /// No try/catch here, so data-layer exceptions reach the caller unchanged.
        /// </summary>
        public CLS_CuadresGlobales_AUD_Info GetEntityObjectWithOutNUM_DOC(DataRow row, CLS_CuadresGlobales_AUD_Info cuadreInfo)
        {
            return CuadresGlobalesLigeros_AUDDAL.GetEntityObjectWithOutNUM_DOC(row, cuadreInfo);
        }

        /// <summary>
        /// Uses the same not-found rule as GetEntityObject: a null result or an Id of 0 or below
        /// gives null.
        /// </summary>
        public CLS_CuadresGlobales_AUD_Info GetEntityObjectbyAnioMesProjectId(int Anio, int Mes, int ProjectId)
        {
            try
            {
                CLS_CuadresGlobales_AUD_Info CuadresGlobales_AUDInfo = CuadresGlobalesLigeros_AUDDAL.GetEntityObjectbyAnioMesProjectId(Anio, Mes, ProjectId);
                if (CuadresGlobales_AUDInfo != null && CuadresGlobales_AUDInfo.Id > 0)
                    return CuadresGlobales_AUDInfo;
                return null;
            }
            catch (Exception exc)
            {
                throw new Exception("GetEntityObjectbyAnioMes: " + exc.Message);
            }
        }

        /// <summary>
        /// Id 0 means insert, and whatever Insert returns is passed back. Any other Id means
        /// update. For example, Id 42 with one row affected returns 42, while zero rows affected
        /// returns 0. A null argument returns 0 without touching the database.
        /// </summary>
        public int Save(CLS_CuadresGlobales_AUD_Info CuadresGlobales_AUDInfo)
        {
            try
            {
                if (CuadresGlobales_AUDInfo == null)
                    return 0;

                if (CuadresGlobales_AUDInfo.Id == 0)
                    return CuadresGlobalesLigeros_AUDDAL.Insert(CuadresGlobales_AUDInfo);
                else
                {
                    int rowsAffected = CuadresGlobalesLigeros_AUDDAL.Update(CuadresGlobales_AUDInfo);
                    return rowsAffected > 0 ? CuadresGlobales_AUDInfo.Id : 0;
                }
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
        }

        /// <summary>
        /// Passes the data layer's result back with no wrapping or validation.
        /// </summary>
        public int Delete(int Id)
        {
            return CuadresGlobalesLigeros_AUDDAL.Delete(Id);
        }

        /// <summary>
        /// Unlike the other methods, this one never throws. Any failure, including a missing
        /// report, is written to MensajeError and null is returned, so callers must check for null
        /// and then read the message.
        /// </summary>
        public DataTable ExecReconcileSATDiarioVsCFD(int Anio, int Mes, int ProjectId, string Proyecto, string NewConnectionString, ref string MensajeError)
        {
            try
            {
                CLS_ReportBAL MyCLS_ReportBAL = new CLS_ReportBAL();
                MyCLS_ReportBAL.ConnectionString = NewConnectionString;
                // The report definition is read through the supplied connection, not this object's
                // own, and its StoredProcedure name decides what the data layer executes.
                CLS_ReportInfo MyReportInfo = MyCLS_ReportBAL.GetReport("SATDiarioVSCFDI");
                if (MyReportInfo == null || MyReportInfo.Id <= 0)
                    throw new Exception("No se encontro el reporte SATDiarioVSCFDI");

                return CuadresGlobalesLigeros_AUDDAL.ExecReconcileSATDiarioVsCFD(Anio, Mes, ProjectId, Proyecto, MyReportInfo.StoredProcedure, NewConnectionString);
            }
            catch (Exception exc)
            {
                MensajeError = exc.Message;
                return null;
            }
        }

        public int GetAnioInigMaestra(string NewConnectionString)
        {
            try
            {
                // The supplied connection string is passed explicitly instead of relying on the
                // one set on this object.
                return CuadresGlobalesLigeros_AUDDAL.GetAnioInigMaestra(NewConnectionString);
            }
            catch (Exception exc)
            {
                throw new Exception("GetAnioInigMaestra: " + exc.Message);
            }
        }

        /// <summary>
        /// Metodo para obtener el resultado de auditoria con filtro por Año y proyecto
        /// </summary>
        /// <param name="Anio"></param>
        /// <param name="ProjectId"></param>
        /// <returns></returns>
        public DataTable GetResultByAnioAndProjectID(int Anio, int ProjectId)
        {
            try
            {
                return CuadresGlobalesLigeros_AUDDAL.GetResultByAnioAndProjectID(Anio, ProjectId);
            }
            catch (Exception exc)
            {
                throw new Exception("CLS_CuadresGlobales_AUD_BAL.GetResultByAnioAndProjectID: " + exc.Message);
            }
        }
        /// <summary>
        /// Metodo para parametrizar el envio de la base de datos local a la en linea
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="projectId"></param>
        public void SendCuadresGlobalesLigeros(int year = 0, int month = 0, int projectId = 0)
        {
            // Two nested retry loops. The outer loop allows 3 attempts to read and format the
            // rows, waiting 60 s after a failure. The inner loop allows 3 send attempts, waiting
            // 30 s after a failure. Inner send failures end the method directly instead of falling
            // to the outer loop. Worst case, it blocks the calling thread for about 180 s of
            // sleeps: two failed reads (120 s) followed by two failed sends (60 s).
            try
            {

                SATProcessWSCredentials credentials = new SATProcessWSCredentials();
                CLS_SATProcessWS wsObj = new CLS_SATProcessWS(credentials.Username, credentials.Password);
                try
                {
                    DataTable result;
                    int intents = 3;
                    while (intents > 0)
                    {
                        try
                        {
                            result = CuadresGlobalesLigeros_AUDDAL.GetCuadresGlobales(year, month, projectId);
                            // If there are no rows, nothing is sent and the method ends quietly.
                            if (result == null || result.Rows.Count <= 0)
                                break;


                            string estadisticas = EstadisticasCuadresGlobales(result);
                            int intentsConnectOnline = 3;
                            while (intentsConnectOnline > 0)
                            {
                                try
                                {
                                    wsObj.SaveCuadresGlobalesLigeros(estadisticas);
                                    break;

                                }
                                catch (Exception exc)
                                {
                                    intentsConnectOnline--;
                                    // The inner exception message is upper-cased and trimmed
                                    // before the exact comparison, and a match stops the method
                                    // with no further attempts.
                                    if (exc.InnerException != null && exc.InnerException.Message.ToUpper().Trim() == "CREDENCIALES NO VÁLIDAS.")
                                        return;

                                    // After the third failed send there is no sleep and the method
                                    // returns, so nothing is retried by the outer loop.
                                    if (intentsConnectOnline > 0)
                                        System.Threading.Thread.Sleep(30000);
                                    else
                                        return;
                                }
                            }
                            // Reached only after a successful send, because every failed send path
                            // returns. This ends the outer loop as well.
                            break;
                        }
                        catch (Exception)
                        {
                            intents--;
                            if (intents > 0)
                                System.Threading.Thread.Sleep(60000);
                        }
                    }
                }
                catch
                {
                }
            }
            catch (Exception exc)
            {
                // Errors raised before the retry loops, such as while building the credentials or
                // the service client, are written to the console and not rethrown. Errors inside
                // are swallowed by the empty catch above.
                System.Console.WriteLine("SendCuadresGlobales: " + exc.Message, exc);
            }
        }
        /// <summary>
        /// Metodo para formatear el resultado de auditoria a enviar
        /// </summary>
        /// <param name="dt_CuadresGlobales_Info"></param>
        /// <returns></returns>
        private string EstadisticasCuadresGlobales(DataTable dt_CuadresGlobales_Info)
        {
            try
            {
                // Stays empty when the table is null or has no rows, so the caller would receive
                // an empty payload.
                string base64String = string.Empty;

                if (dt_CuadresGlobales_Info != null && dt_CuadresGlobales_Info.Rows.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    // The header has 23 column names and each record below writes 23 values in the
                    // same order. Adding or moving a column means changing both places together.
                    sb.Append("OID|ProjectId|Anio|NumeroMes|Mes|Porcentaje|Proyecto|MetaDatosCompletos|PorcentajeMetadatos|Metadatos");
                    sb.Append("|TotalMetadatos|CFDI|TotalCFDI|MetadatosCancelados|CFDICancelados|MetadatosVigentes|CFDIVigentes|CuadraCantidad|CuadraTotal|CuadraCancelados");
                    sb.Append("|CuadraVigentes|Cerrado|Licencia");


                    foreach (DataRow aRow in dt_CuadresGlobales_Info.Rows)
                    {
                        // The as cast gives null if the data layer returns another type. The
                        // property reads below would then throw, and that error is wrapped by the
                        // catch at the end.
                        CLS_CuadresGlobales_AUD_Info CuadresGlobales_AUD = CuadresGlobalesLigeros_AUDDAL.GetEntityObject(aRow) as CLS_CuadresGlobales_AUD_Info;
                        // Records are not separated by newlines. Each one, including the first,
                        // starts with this marker immediately after the previous text, for
                        // example: header...|Licencia<EOL>5|12|...
                        sb.Append("<EOL>"); // Marcador de fin de cada registro, se elimina donde se requiera

                        // AppendFormat uses the current culture, so decimal or boolean values are
                        // rendered in that culture's format.
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.Id);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.ProjectId);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.Anio);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.NumeroMes);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.Mes);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.Porcentaje);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.Proyecto);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.MetaDatosCompletos);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.PorcentajeMetadatos);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.Metadatos);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.TotalMetadatos);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.CFDI);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.TotalCFDI);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.MetadatosCancelados);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.CFDICancelados);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.MetadatosVigentes);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.CFDIVigentes);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.CuadraCantidad);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.CuadraTotal);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.CuadraCancelados);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.CuadraVigentes);
                        sb.AppendFormat("{0}|", CuadresGlobales_AUD.Cerrado);
                        // The license serial is the same for every row. It is the last value of
                        // each record and has no trailing pipe.
                        sb.AppendFormat("{0}", CONFIG.LicenseSerial);
                    }

                    // The whole text, header included, is compressed as one block, and the
                    // resulting bytes are base64-encoded for the service call.
                    base64String = Convert.ToBase64String(CLS_GZip.CompressString(sb.ToString()));

                }

                return base64String;
            }
            catch (Exception exc)
            {
                // Unlike the other wrappers in this class, this one keeps the original exception
                // as the inner exception.
                throw new Exception("EstadisticasCuadresGlobales: " + exc.Message, exc);
            }
        }


        #endregion

        #region eDoc

        /// <summary>
        /// The template is named "CuadresGlobales_AUD" while the book itself uses BookName. Its
        /// fields come from GetTemplateFieldCollection and its version from TemplateVersion.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                CLS_BookInfo BookStructureInfo = new CLS_BookInfo();
                BookStructureInfo.Name = BookName;
                BookStructureInfo.Description = BookName;
                BookStructureInfo.HeaderTableName = BookName;
                BookStructureInfo.DetailTableName = "CuadresGlobalesLigeros_AUDDET";
                BookStructureInfo.IsForModule = true;

                CLS_Template Template = new CLS_Template("CuadresGlobales_AUD");
                Template.Description = BookName;
                Template.Fields = GetTemplateFieldCollection();
                Template.Version = TemplateVersion;

                return new CLS_BookStructure(AssemblyName, BookStructureInfo, "CuadresGlobales_AUD", Template);
            }
            catch (Exception exc)
            {
                // Only the message of the original exception survives in the rethrown exception.
                throw new Exception(string.Format("GetBookStructure:  {0}", exc.Message));
            }
        }

        /// <summary>
        /// Each spec string has 16 comma-separated positions: X, Y, field name, description, type,
        /// letter, width, length, mandatory, base field, hide, multiline, read-only, email, default
        /// value and section. Values therefore must not contain commas.
        /// </summary>
        public CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            CLS_Template_Field_Collection CLS_Template_Field_Collection = new CLS_Template_Field_Collection();
            List<string> listFields = new List<string>();
            // Traced: X 0, Y 0, FieldName Anio, Description Anio, type NUMERO with letter A, width
            // 112, length 50, mandatory, hide/multiline/read-only/email all false, section E. Each
            // later spec moves Y down by 25, ending at 500 for the 21st field.
            listFields.Add(string.Format("{0},{1},{2},Anio,Numero,A,{3},{4},Si,0,No,No,No,No,,E", 0, 0, "Anio", 112,  50));
            listFields.Add(string.Format("{0},{1},{2},ProjectId,Numero,B,{3},{4},Si,0,No,No,No,No,,E", 0, 25, "ProjectId", 112,  50));
            listFields.Add(string.Format("{0},{1},{2},Proyecto,Texto,,{3},{4},Si,0,No,No,No,No,,E", 0, 50, "Proyecto", 112,  100));
            listFields.Add(string.Format("{0},{1},{2},Numero Mes,Numero,C,{3},{4},Si,0,No,No,No,No,,E", 0, 75, "NumeroMes", 112,  50));
            listFields.Add(string.Format("{0},{1},{2},Mes,Texto,,{3},{4},Si,0,No,No,No,No,,E", 0, 100, "Mes", 112,  50));
            listFields.Add(string.Format("{0},{1},{2},Porcentaje,Numero,D,{3},{4},Si,0,No,No,No,No,,E", 0, 125, "Porcentaje", 112,  50));
            listFields.Add(string.Format("{0},{1},{2},Metadatos Completos,SINO,,{3},{4},Si,0,No,No,No,No,,E", 0, 150, "MetaDatosCompletos", 112,  50));
            listFields.Add(string.Format("{0},{1},{2},Porcentaje Metadatos,Numero,E,{3},{4},Si,0,No,No,No,No,,E", 0, 175, "PorcentajeMetadatos", 112,  50));
            listFields.Add(string.Format("{0},{1},{2},Metadatos,Numero,F,{3},{4},Si,0,No,No,No,No,,E", 0, 200, "Metadatos", 112,  50));
            listFields.Add(string.Format("{0},{1},{2},Total Metadatos,Numero,G,{3},{4},Si,0,No,No,No,No,,E", 0, 225, "TotalMetadatos", 112,  50));
            listFields.Add(string.Format("{0},{1},{2},CFDI,Numero,H,{3},{4},Si,0,No,No,No,No,,E", 0, 250, "CFDI", 112,  50));
            listFields.Add(string.Format("{0},{1},{2},Total CFDI,Numero,I,{3},{4},Si,0,No,No,No,No,,E", 0, 275, "TotalCFDI", 112,  50));
            listFields.Add(string.Format("{0},{1},{2},Metadatos Cancelados,Numero,J,{3},{4},Si,0,No,No,No,No,,E", 0, 300, "MetadatosCancelados", 112,  50));
            listFields.Add(string.Format("{0},{1},{2},CFDI Cancelados,Numero,K,{3},{4},Si,0,No,No,No,No,,E", 0, 325, "CFDICancelados", 112,  50));
            listFields.Add(string.Format("{0},{1},{2},Metadatos Vigentes,Numero,L,{3},{4},Si,0,No,No,No,No,,E", 0, 350, "MetadatosVigentes", 112,  50));
            listFields.Add(string.Format("{0},{1},{2},CFDI Vigentes,Numero,M,{3},{4},Si,0,No,No,No,No,,E", 0, 375, "CFDIVigentes", 112,  50));
            listFields.Add(string.Format("{0},{1},{2},Cuadra Cantidad,SINO,,{3},{4},Si,0,No,No,No,No,,E", 0, 400, "CuadraCantidad", 112,  50));
            listFields.Add(string.Format("{0},{1},{2},Cuadra Total,SINO,,{3},{4},Si,0,No,No,No,No,,E", 0, 425, "CuadraTotal", 112,  50));
            listFields.Add(string.Format("{0},{1},{2},Cuadra Cancelados,SINO,,{3},{4},Si,0,No,No,No,No,,E", 0, 450, "CuadraCancelados", 112,  50));
            listFields.Add(string.Format("{0},{1},{2},Cuadra Vigentes,SINO,,{3},{4},Si,0,No,No,No,No,,E", 0, 475, "CuadraVigentes", 112,  50));
            listFields.Add(string.Format("{0},{1},{2},Cerrado,SINO,,{3},{4},Si,0,No,No,No,No,,E", 0, 500, "Cerrado", 112,  50));

            int iTabIndex = 0;
            // Tab indexes start at 5 and step by 5. The index is incremented before it is
            // assigned, so the first field gets 5 and the 21st gets 105.
            int iTabLevel = 5;
            for (int i = 0; i < listFields.Count; i++)
            {
                CLS_Template_Fields MyCLS_Template_Fields = new CLS_Template_Fields();

                string[] strFieldRange = listFields[i].Split(',');
                iTabIndex += iTabLevel;
                MyCLS_Template_Fields.Coord_X = Convert.ToInt32(strFieldRange[0]);
                MyCLS_Template_Fields.Coord_Y = Convert.ToInt32(strFieldRange[1]);
                MyCLS_Template_Fields.TabIndex = iTabIndex;
                MyCLS_Template_Fields.FieldName = strFieldRange[2];
                MyCLS_Template_Fields.Description = strFieldRange[3];
                // The letter is read only for Numero fields, and Texto and SINO specs leave that
                // position empty. An unrecognised type leaves FieldType unset.
                switch (strFieldRange[4])
                {
                    case "Texto": MyCLS_Template_Fields.FieldType = "TEXTO"; break;
                    case "Clave": MyCLS_Template_Fields.FieldType = "CLAVE"; break;
                    case "Numero":
                        MyCLS_Template_Fields.FieldType = "NUMERO";
                        MyCLS_Template_Fields.Letter = strFieldRange[5];
                        break;
                    case "Fecha": MyCLS_Template_Fields.FieldType = "FECHA"; break;
                    case "Archivo": MyCLS_Template_Fields.FieldType = "ARCHIVO"; break;
                    case "SINO": MyCLS_Template_Fields.FieldType = "SINO"; break;
                    default: break;
                }
                MyCLS_Template_Fields.Width = Convert.ToInt32(strFieldRange[6]);
                // A "0" in the length or base-field position leaves that property at whatever
                // value the new field object starts with.
                if (strFieldRange[7] != "0")
                    MyCLS_Template_Fields.Length = Convert.ToInt32(strFieldRange[7]);
                // Only the exact text "Si" counts as true in each yes/no position. Any other
                // value, including "si", gives false.
                MyCLS_Template_Fields.isMandatory = (strFieldRange[8] == "Si" ? 1 : 0) == 1;
                if (strFieldRange[9] != "0")
                    MyCLS_Template_Fields.BaseField = Convert.ToInt32(strFieldRange[9]);
                MyCLS_Template_Fields.Hide = (strFieldRange[10] == "Si" ? 1 : 0) == 1;
                MyCLS_Template_Fields.MultiLine = (strFieldRange[11] == "Si" ? 1 : 0) == 1;
                MyCLS_Template_Fields.Read_Only = (strFieldRange[12] == "Si" ? 1 : 0) == 1;
                MyCLS_Template_Fields.IsEmail = (strFieldRange[13] == "Si" ? 1 : 0) == 1;
                MyCLS_Template_Fields.DefaultValue = strFieldRange[14];

                // Sections E and D both set ActualizaChecka. Any other value leaves both
                // SectionType and ActualizaChecka unset. Every spec here uses E.
                if (strFieldRange[15] == "E")
                {
                    MyCLS_Template_Fields.SectionType = 'E';
                    MyCLS_Template_Fields.ActualizaChecka = true;
                }
                else if (strFieldRange[15] == "D")
                {
                    MyCLS_Template_Fields.SectionType = 'D';
                    MyCLS_Template_Fields.ActualizaChecka = true;
                }
                CLS_Template_Field_Collection.Add(MyCLS_Template_Fields);
            }
            return CLS_Template_Field_Collection;
        }
        #endregion
    }
}
