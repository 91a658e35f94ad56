/*
 * Runs one Guardata command per call. ExecuteOption takes an id, a space-separated argument string
 * and a configuration path. VerifyParameters splits the arguments into login, password, option key
 * and extra parameters, loads the configuration and authenticates the user, and MenuOptions then
 * sends the key to the layout import or to the CFDI status update. The extra parameters live in
 * ParameterList, and the handlers write their result into m_Response. Each step rethrows failures
 * with its own name in front, so a failed call returns a Description such as "VerifyParameters:
 * Login: ...".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.VisualBasic.CompilerServices;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.Classes;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.PROCNASA.DataAccess;


namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.Classes
{
    public class CLS_Execute : CLS_BaseExecute
    {
        /// <summary>
        /// Holds the tokens from index 3 onward of the argument string. It is cleared and refilled
        /// on every VerifyParameters call, and the handlers read entries 0 and 1.
        /// </summary>
        protected List<string> ParameterList;

        private string m_Id;

        private string m_ExecutionPath;

        /// <summary>
        /// ExecuteOption replaces this on each call, and the option handlers write OK and
        /// Description into it. The handlers therefore expect ExecuteOption to have created it
        /// first.
        /// </summary>
        private CLS_ServerZeroClient.Response m_Response;

        public CLS_Execute()
        {
            ParameterList = new List<string>();
        }

        protected override string ProductName
        {
            get
            {
                // LoadConfig copies this value into GLOBAL.SateliteProductName and into
                // CLAVE_SISTEMA.
                return "Guardata";
            }
        }

        protected override void MenuOptions(string OptionKey)
        {
            // Keys are compared case-sensitively, but VerifyParameters upper-cases and trims the
            // key first, so "gav" reaches the "GAV" case.
            switch (OptionKey)
            {
                case "CHK":
                    // This exception is caught by ExecuteOption, which turns it into OK = false
                    // with this message.
                    throw new NotImplementedException("No implementado. (En desarrollo...)");
                case "GAV":
                    PerformImportacionLayoutTxt();
                    break;
                case "ZSU":
                    ZSUpdateStatusCfdisGuardata();
                    break;
                default:
                    {
                        var optionKey = OptionKey;
                        throw new Exception(string.Format("No se encontró la opción [{0}].", optionKey));
                    }
            }
        }

        /// <summary>
        /// Exceptions raised while parsing, logging in or running the option are caught here and
        /// reported as OK = false with the chained message instead of propagating.
        /// </summary>
        public CLS_ServerZeroClient.Response ExecuteOption(string Id, string Args, string Path)
        {
            // A fresh response on each call keeps the result of an earlier call from being
            // returned again.
            m_Response = new CLS_ServerZeroClient.Response();
            try
            {
                this.m_Id = Id;
                m_ExecutionPath = Path;
                MenuOptions(VerifyParameters(Args, Path));
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                if (m_Response == null)
                {
                    m_Response = new CLS_ServerZeroClient.Response();
                }
                m_Response.OK = false;
                m_Response.Description = ex.Message;
                ProjectData.ClearProjectError();
            }
            finally
            {
                // Ensures the caller never receives null, even if a handler left the field unset.
                if (m_Response == null)
                {
                    m_Response = new CLS_ServerZeroClient.Response();
                    m_Response.OK = false;
                    m_Response.Description = "Error no especificado.";
                }
            }
            return m_Response;
        }

        /// <summary>
        /// Expects "login password option [params...]" separated by single spaces. For example,
        /// "ana secret gav 12" fills ParameterList with ["12"], logs in as ana and returns "GAV".
        /// Consecutive spaces produce empty tokens that shift these positions.
        /// </summary>
        private string VerifyParameters(string Args, string Path)
        {
            string result;
            try
            {
                if (string.IsNullOrWhiteSpace(Args))
                {
                    throw new Exception("No se recibieron los parámetros necesarios");
                }
                var source = Args.Split(' ');
                // One token gives the credentials error, and exactly two tokens give the
                // missing-option error.
                if (source == null || source.Length < 2)
                {
                    throw new Exception("No se recibieron las credenciales del usuario.");
                }
                if (source == null || source.Length < 3)
                {
                    throw new Exception("No se recibió la opción a ejecutar.");
                }
                if (ParameterList == null)
                {
                    ParameterList = new List<string>();
                }
                // Clearing stops parameters from a previous call from leaking into this one.
                ParameterList.Clear();
                var num = checked(source.Length - 1);
                // Length is at least 3 at this point. With exactly three tokens the loop body
                // never runs and the list stays empty.
                for (var i = 3; i <= num; i++)
                {
                    ParameterList.Add(source[i]);
                }
                // The configuration must load before Login, because Login reads
                // GLOBAL.CONFIG.SystemConnectionString.
                LoadConfig(Path);
                Login(source[0], source[1]);
                result = source[2].ToUpper().Trim();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                throw new Exception(string.Format("VerifyParameters: {0}", ex.Message));
            }
            return result;
        }

        private void LoadConfig(string Path)
        {
            try
            {
                GLOBAL.SateliteProductName = ProductName;
                GLOBAL.SateliteProductVersion = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
                // The configuration is read only while no system connection string is loaded. Once
                // one is present, later calls keep it even if they pass a different Path.
                if (GLOBAL.CONFIG == null || string.IsNullOrEmpty(GLOBAL.CONFIG.SystemConnectionString))
                {
                    // A blank Path selects the constructor that takes only FileSysName.
                    GLOBAL.CONFIG = !string.IsNullOrWhiteSpace(Path) ? new CLS_Config99(FileSysName, Path) : new CLS_Config99(FileSysName);
                    GLOBAL.CONFIG.Read();
                    GLOBAL.CONFIG.CONN_STRING_SIST = GLOBAL.CONFIG.EstuderConnectionString;
                    GLOBAL.CONFIG.CONN_STRING_PASS = GLOBAL.CONFIG.PassConnectionString;
                    GLOBAL.CONFIG.CONN_STRING_BOOK = GLOBAL.CONFIG.SystemConnectionString;
                    GLOBAL.CONFIG.CLAVE_SISTEMA = GLOBAL.SateliteProductName;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                throw new Exception(string.Format("LoadConfig: {0}", ex.Message));
            }
        }

        private void Login(string Login, string Password)
        {
            try
            {
                // Connectivity is checked before the credentials, so a database failure is
                // reported even when the credentials are empty.
                if (!SqlHelper.VerifyDatabaseConnection(GLOBAL.CONFIG.SystemConnectionString))
                {
                    throw new Exception("No fue posible conectarse a la base de datos.");
                }
                // The login must contain non-whitespace characters, but the password only has to
                // be non-empty, so a password made of spaces passes this check.
                if (string.IsNullOrWhiteSpace(Login) || string.IsNullOrEmpty(Password))
                {
                    throw new Exception("No se recibieron las credenciales del usuario.");
                }
                if (CLS_USUARIO.ExistUsuario_(Login, Password))
                {
                    // Stores the authenticated user in global state shared beyond this class.
                    GLOBAL.gUsuario = CLS_USUARIO.GetUsuaurioByLogin_(Login);
                }
                else
                {
                    throw new Exception("El usuario especificado no existe, favor de verificar los datos.");
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                throw new Exception(string.Format("Login: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Handles "GAV". It expects ParameterList[0] to hold a positive numeric branch id and
        /// passes the execution path to the importer.
        /// </summary>
        private void PerformImportacionLayoutTxt()
        {
            try
            {
                if (ParameterList == null || ParameterList.Count <= 0)
                {
                    throw new Exception("No se recibió el Id de la sucursal.");
                }
                string value = ParameterList[0];
                // Rejects non-numeric values and values of zero or below. For example, "0" and
                // "-3" fail, while "7" passes.
                if (!Versioned.IsNumeric(value) ||
                    Versioned.IsNumeric(value) && Conversions.ToDouble(value) <= 0.0)
                {
                    throw new Exception("El Id de sucursal no es válido: [ParameterList(0)]");
                }
                CLS_ImportLayoutTxt cLS_ImportLayoutTxt = new CLS_ImportLayoutTxt();
                cLS_ImportLayoutTxt.ExecutionPath = m_ExecutionPath;
                cLS_ImportLayoutTxt.Import_by_sucursal(Conversions.ToInteger(ParameterList[0]));
                m_Response.OK = true;
                m_Response.Description = "Importación ejecutada correctamente.";
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                throw new Exception(string.Format("PerformImportacionLayoutTxt: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Handles "ZSU". ParameterList[0] is the number of months to process and ParameterList[1]
        /// is the output folder. Work happens only when exactly two parameters are given. Otherwise
        /// nothing is updated and the response keeps its default values.
        /// </summary>
        private void ZSUpdateStatusCfdisGuardata()
        {
            try
            {
                if (ParameterList.Count <= 0)
                {
                    throw new Exception("No se encontraron parametros configurados o no son los parametros suficientes.");
                }
                var value = ParameterList[0];
                if (!Versioned.IsNumeric(value) ||
                    Versioned.IsNumeric(value) && Conversions.ToDouble(value) <= 0.0)
                {
                    throw new Exception("Los meses a procesar no se han proporcionado: [ParameterList(2)]");
                }
                if (ParameterList.Count == 2)
                {
                    // A decimal such as "1.5" passes the IsNumeric check above, but
                    // Convert.ToInt32 throws on it. The catch below then reports that failure.
                    var mesActualizar = Convert.ToInt32(ParameterList[0]);
                    var BL = new CLS_InvoiceStatus_BAL();
                    // The business call must return a DataTable, or this cast throws.
                    var dt = (DataTable)BL.UpdateAndGetUpdatedCfdiStatus(mesActualizar);
                    // The CSV is written only when rows were returned and a folder was given.
                    // Count() here counts the characters of the folder string.
                    if (dt.Rows.Count > 0 && ParameterList[1].Count() > 0)
                    {
                        // The file is named after the date, e.g. 2024-03-05 gives "20240305.csv".
                        // Runs on the same day overwrite the same file.
                        var pathFile = Path.Combine(ParameterList[1], string.Format("{0:yyyyMMdd}.csv", DateTime.Now));
                        Export2ExcelFile(dt, pathFile);
                    }
                    // Success is reported even when no file was written because no rows came back.
                    m_Response.Description = "El proceso de actualización se realizó correctamente.";
                    m_Response.OK = true;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                // The message is logged before being rethrown, so the log keeps it even if the
                // caller discards the response.
                Funciones.WriteLog("LogDeSeguimiento_SZ", string.Format("ZSUpdateStatusCfdisGuardata: {0}", ex.Message));
                throw new Exception(string.Format("ZSUpdateStatusCfdisGuardata: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Returns 0 after writing the file and -1 when the table is null or the name is empty. An
        /// existing file is deleted first. The output is a header line of column names, then one
        /// comma-joined line per row, in UTF-8.
        /// </summary>
        public int Save2CsvFile(DataTable dt, string fullFileName, bool allText)
        {
            try
            {
                if (dt != null && !string.IsNullOrEmpty(fullFileName))
                {
                    if (File.Exists(fullFileName))
                    {
                        File.Delete(fullFileName);
                    }
                    using (var sw = new StreamWriter(fullFileName, false, Encoding.UTF8))
                    {
                        var headers = dt.Columns.Cast<DataColumn>().Select(column => this.EscapeCsvValue(column.ColumnName));
                        sw.WriteLine(string.Join(",", headers));
                        foreach (DataRow row in dt.Rows)
                        {
                            // Both branches end in ToString inside EscapeCsvValue. DBNull cells
                            // come out empty either way.
                            var values = row.ItemArray.Select(value => this.EscapeCsvValue(allText ? value.ToString() : value));
                            sw.WriteLine(string.Join(",", values));
                        }
                    }
                    return 0;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Funciones.WriteLog("Save2CsvFile", string.Format("Save2CsvFile exeption: {0}", ex.Message));
                throw;
            }
            return -1;
        }

        /// <summary>
        /// Null and DBNull give an empty field. Values containing a comma, quote, CR or LF are
        /// wrapped in quotes with inner quotes doubled, so a,"b" becomes "a,""b""".
        /// </summary>
        private string EscapeCsvValue(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }

            string stringValue = value.ToString();
            if (stringValue.Contains(",") || stringValue.Contains("\"") || stringValue.Contains("\r") || stringValue.Contains("\n"))
            {
                stringValue = stringValue.Replace("\"", "\"\"");
                return $"\"{stringValue}\"";
            }

            return stringValue;
        }

        /// <summary>
        /// Unlike Save2CsvFile, this throws on a null table or an empty name rather than returning
        /// -1. It writes a copy of the table as all-text CSV and returns 0.
        /// </summary>
        public int Export2ExcelFile(DataTable dtData, string filename)
        {
            try
            {
                if (dtData != null && !string.IsNullOrEmpty(filename))
                {
                    var clonDt = dtData.Copy();
                    Save2CsvFile(clonDt, filename, true);
                }
                else
                {
                    throw new Exception("Save2ExcelFile: No recibí los parámetros completos.");
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Funciones.WriteLog("Save2ExcelFile", string.Format("Save2ExcelFile exeption: {0}", ex.Message));
                throw;
            }
            return 0;
        }

        /// <summary>
        /// Only writes the file and returns its path. An empty filename returns null without
        /// writing anything.
        /// </summary>
        public string ExportAndOpenExcelFile(DataTable dtData, string filename)
        {
            if (!string.IsNullOrEmpty(filename))
            {
                Export2ExcelFile(dtData, filename);
                return filename;
            }
            return null;
        }
    }
}
