/*
 * Shared helpers for the AuditaNET core. Multi-company mode is detected by .sys files beside the
 * executable. Projects.sys is decrypted when its whole text parses as Base64, loaded as XML, and
 * turned into per-project SQL Server connection tables for three databases. Other members append
 * to daily log files, register help catalogs and their filters through the eBook business layer,
 * and maintain the ROWS_PER_PAGE project variable. They also scramble text reversibly by inserting
 * a day-of-week count of random characters, hash with MD5, and export a DataTable to a formatted
 * XLSX file. The only shared state is the settable ExecPath and the static workbook used during
 * export.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using Ionic.Zip;
using System.Reflection;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.PROCNASA.BusinessLayer;
using DevExpress.Spreadsheet;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.eBook;
using System.Data.SqlClient;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Web;
using System.Security.Cryptography;
using System.ServiceProcess;
using Oracle.ManagedDataAccess.Client;
using System.Xml.Serialization;


namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Funciones
{
    public class CLS_Funciones
    {
        //CONSTANTES
        const string ProjectsSysFileName = "Projects.sys";
        const string LorvavexSysFileName = "Lorvavex.sys";
        const string MinetraCorpSysFileName = "MinetraCorp.sys";



        #region METODOS AUDITANET CORE MULTIEMPRESA
        /// <summary>
        /// Multi-company mode is signalled by the mere presence of MinetraCorp.sys next to the
        /// executable; its content is not read here.
        /// </summary>
        public static bool EsMultiEmpresaByMinetraCorpSys()
        {
            try
            {
                return File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, MinetraCorpSysFileName));
            }
            catch (Exception ex)
            {
                throw new Exception("EsMultiEmpresaByMinetraCorpSys: " + ex.Message);
            }
        }

        /// <summary>
        /// Same presence test as the MinetraCorp.sys check, but for Projects.sys, whose content the
        /// GetProjects*InfoByProjectSys methods read. Any exception is rethrown as a plain
        /// Exception whose message starts with the method name.
        /// </summary>
        public static bool EsMultiEmpresaByProjectsSys()
        {
            try
            {
                return File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProjectsSysFileName));
            }
            catch (Exception ex)
            {
                throw new Exception("EsMultiEmpresaByProjectsSys: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds one row per project table row of Projects.sys, with PROJECTID, PROJECTNAME and a
        /// connection string built from the Ebook* columns. Every value, ids and names included,
        /// passes through GetValueByRow and so through CLS_Encryption.Decrypt. If the XML yields no
        /// table named project, XmlToTable returns null and the loop throws; the bare catch
        /// rethrows that exception unchanged.
        /// </summary>
        public static DataTable GetProjectsEBookInfoByProjectSys()
        {
            try
            {
                DataTable dtXmlData = XmlToTable(GetXmlDataFromSys(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProjectsSysFileName)), "project");

                DataTable dtEBookConnections = new DataTable("EBookConnections");
                dtEBookConnections.Columns.Add(new DataColumn { ColumnName = "PROJECTID", DataType = typeof(string) });
                dtEBookConnections.Columns.Add(new DataColumn { ColumnName = "PROJECTNAME", DataType = typeof(string) });
                dtEBookConnections.Columns.Add(new DataColumn { ColumnName = "ConnectionString", DataType = typeof(string) });

                foreach (DataRow row in dtXmlData.Rows)
                {
                    DataRow newRow = dtEBookConnections.NewRow();
                    newRow["PROJECTID"] = GetValueByRow(row, "ProjectId");
                    newRow["PROJECTNAME"] = GetValueByRow(row, "ProjectName");
                    newRow["ConnectionString"] = GenerateConnectionString(GetValueByRow(row, "EbookServer"), GetValueByRow(row, "EbookUser"), GetValueByRow(row, "EbookPassword"), GetValueByRow(row, "EbookDatabase"));
                    dtEBookConnections.Rows.Add(newRow);
                }

                return dtEBookConnections;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same shape as GetProjectsEBookInfoByProjectSys, but reads the Password* columns. The
        /// result has the same three columns, with each connection string pointing at a different
        /// database per project.
        /// </summary>
        public static DataTable GetProjectsPasswordInfoByProjectSys()
        {
            try
            {
                DataTable dtXmlData = XmlToTable(GetXmlDataFromSys(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProjectsSysFileName)), "project");

                DataTable dtPasswordConnections = new DataTable("PasswordConnections");
                dtPasswordConnections.Columns.Add(new DataColumn { ColumnName = "PROJECTID", DataType = typeof(string) });
                dtPasswordConnections.Columns.Add(new DataColumn { ColumnName = "PROJECTNAME", DataType = typeof(string) });
                dtPasswordConnections.Columns.Add(new DataColumn { ColumnName = "ConnectionString", DataType = typeof(string) });

                foreach (DataRow row in dtXmlData.Rows)
                {
                    DataRow newRow = dtPasswordConnections.NewRow();
                    newRow["PROJECTID"] = GetValueByRow(row, "ProjectId");
                    newRow["PROJECTNAME"] = GetValueByRow(row, "ProjectName");
                    newRow["ConnectionString"] = GenerateConnectionString(GetValueByRow(row, "PasswordServer"), GetValueByRow(row, "PasswordUser"), GetValueByRow(row, "PasswordPassword"), GetValueByRow(row, "PasswordDatabase"));
                    dtPasswordConnections.Rows.Add(newRow);
                }

                return dtPasswordConnections;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Third variant, using the Estuder* columns. Each of the three methods rereads and
        /// decrypts the file on every call.
        /// </summary>
        public static DataTable GetProjectsEstuderInfoByProjectSys()
        {
            try
            {
                DataTable dtXmlData = XmlToTable(GetXmlDataFromSys(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProjectsSysFileName)), "project");

                DataTable dtEstuderConnections = new DataTable("EstuderConnections");
                dtEstuderConnections.Columns.Add(new DataColumn { ColumnName = "PROJECTID", DataType = typeof(string) });
                dtEstuderConnections.Columns.Add(new DataColumn { ColumnName = "PROJECTNAME", DataType = typeof(string) });
                dtEstuderConnections.Columns.Add(new DataColumn { ColumnName = "ConnectionString", DataType = typeof(string) });

                foreach (DataRow row in dtXmlData.Rows)
                {
                    DataRow newRow = dtEstuderConnections.NewRow();
                    newRow["PROJECTID"] = GetValueByRow(row, "ProjectId");
                    newRow["PROJECTNAME"] = GetValueByRow(row, "ProjectName");
                    newRow["ConnectionString"] = GenerateConnectionString(GetValueByRow(row, "EstuderServer"), GetValueByRow(row, "EstuderUser"), GetValueByRow(row, "EstuderPassword"), GetValueByRow(row, "EstuderDatabase"));

                    dtEstuderConnections.Rows.Add(newRow);
                }

                return dtEstuderConnections;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds a SQL Server connection string with SQL authentication from the four decrypted
        /// parts. The builder quotes values that contain separators such as ';', so a password with
        /// a semicolon stays intact.
        /// </summary>
        private static string GenerateConnectionString(string server, string user, string pass, string db)
        {
            string result;
            SqlConnectionStringBuilder sqlConnectionStringBuilder = new SqlConnectionStringBuilder();
            sqlConnectionStringBuilder.DataSource = server;
            sqlConnectionStringBuilder.UserID = user;
            sqlConnectionStringBuilder.Password = pass;
            sqlConnectionStringBuilder.InitialCatalog = db;
            result = sqlConnectionStringBuilder.ConnectionString;
            return result;
        }

        /// <summary>
        /// Decides on decryption by format alone. If the entire file text decodes as Base64, it is
        /// handed to CLS_Encryption.AES256_Decrypt; otherwise it is used as plain XML. Plain XML
        /// contains characters such as '&lt;' that Base64 parsing rejects, so it is never sent to
        /// decryption.
        /// </summary>
        private static string GetXmlDataFromSys(string sysFileName)
        {
            string xmlData = File.ReadAllText(sysFileName);
            bool isEncrypted = IsBase64String(xmlData);
            if(isEncrypted)
            {
                xmlData = CLS_Encryption.AES256_Decrypt(xmlData);
            }

            return xmlData;
        }

        /// <summary>
        /// Only whether Convert.FromBase64String succeeds matters; the decoded bytes are discarded.
        /// That parser tolerates whitespace, so a line-wrapped Base64 file still counts as encoded.
        /// An empty string decodes to zero bytes and also counts.
        /// </summary>
        private static bool IsBase64String(string str)
        {
            try
            {
                byte[] data = Convert.FromBase64String(str);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// DataSet.ReadXml infers a schema from the XML, turning repeated elements into tables. The
        /// table named tableName is returned, or null when no such table was inferred. Its columns
        /// are whatever child elements appear, which is why GetValueByRow reads values by column
        /// name.
        /// </summary>
        private static DataTable XmlToTable(string xml, string tableName)
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            using (StringReader reader = new StringReader(xml))
            {
                ds.ReadXml(reader);
                dt = ds.Tables[tableName];
                return dt;
            }
        }

        /// <summary>
        /// The null-conditionals only cover a null row. A missing column makes the DataRow indexer
        /// throw ArgumentException, and a DBNull cell becomes "" through ToString. Whatever text
        /// results is always passed to CLS_Encryption.Decrypt before being returned.
        /// </summary>
        private static string GetValueByRow(DataRow row, string columnName)
        {
            string value = row?[columnName]?.ToString();
            return CLS_Encryption.Decrypt(value);
        }


        #endregion


        /// <summary>
        /// Loads programCode.exe from the folder of this assembly. It returns the highest-versioned
        /// reference whose name starts with dll + ".v", with ".dll" appended. Any failure returns
        /// null rather than throwing, including a missing exe or no matching reference (First
        /// throws).
        /// </summary>
        public string GetReferenceVersionDll(string programCode, string dll)
        {
            try
            {
                // CodeBase is a file URI. GetDirectoryName turns it into a path that still begins
                // with "file:\", and that prefix is stripped here.
                string strPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase).Replace(@"file:\", "");

                if (!File.Exists(strPath + "\\" + programCode + ".exe")) throw new Exception("No existe el ejecutable '" + programCode + "'");

                string referenceName = Assembly.LoadFile(strPath + "\\" + programCode + ".exe").GetReferencedAssemblies().Where(a => a.Name.StartsWith(dll + ".v")).OrderByDescending(a => a.Version).First().Name.ToString();

                // A matched reference always has a nonempty name, because it starts with dll +
                // ".v". So ".dll" is appended in every successful case.
                if (referenceName != "")
                {
                    referenceName += ".dll";
                }

                return referenceName;
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Appends one timestamped line to Log\LOG_yyyyMMdd.txt, so each calendar day gets its own
        /// file. The folder sits under Directory.GetCurrentDirectory, not ExecPath, so it follows
        /// the process working directory.
        /// </summary>
        public static void Log(string msg, bool setEmptyLine = false)
        {
            try
            {
                string path = Path.Combine(Directory.GetCurrentDirectory(), "Log");


                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                string fileName = string.Format("LOG_{0}.txt", DateTime.Now.ToString("yyyyMMdd"));
                string filePath = Path.Combine(path, fileName);
                // Each line has the form "yyyy-MM-dd HH:mm:ss fff - message" followed by the
                // platform newline. Milliseconds are separated from seconds by a space.
                string text = string.Format("{0} - {1}{2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"), msg, Environment.NewLine);
                File.AppendAllText(filePath, text);
            }
            catch (Exception e)
            {
                // Failures are not swallowed: they are rethrown as a plain Exception whose message
                // begins "LOG : ".
                throw new Exception("LOG : " + e.Message);
            }
        }

        /// <summary>
        /// Same logging as Log, but with an optional title in the file name. It returns the full
        /// path written so callers can point to the file.
        /// </summary>
        public static string GetLogPathAndSave(string msg, string title = "")
        {
            try
            {
                string path = Path.Combine(Directory.GetCurrentDirectory(), "Log");

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // The file name is formatted twice. This step embeds the title and leaves a
                // literal "{0}" placeholder, which the next line fills with the date. Example:
                // title "Sat" gives "LOG_Sat_{0}.txt", then "LOG_Sat_" + yyyyMMdd + ".txt".
                // Because attTitle is then used as a format string, a title containing '{' or '}'
                // can make the second string.Format throw, reported as "LOG : ".
                string attTitle = string.IsNullOrEmpty(title) ? 
                    string.Format("LOG_{0}.txt", "{0}") : 
                    string.Format("LOG_{0}_{1}.txt",title, "{0}");
                
                string fileName = string.Format(attTitle, DateTime.Now.ToString("yyyyMMdd"));

                string filePath = Path.Combine(path, fileName);
                string text = string.Format("{0} - {1}{2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"), msg, Environment.NewLine);
                File.AppendAllText(filePath, text);

                return filePath;
            }
            catch (Exception e)
            {
                throw new Exception("LOG : " + e.Message);
            }

           
        }

        /// <summary>
        /// A settable, process-wide path that defaults to the executable folder. The log methods
        /// above do not use it.
        /// </summary>
        public static string ExecPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        #region AYUDAS
        /// <summary>
        /// Looks up the help id whose description is "AYUDA-" + bookName + sufix. The help is saved
        /// only when helpInfo is given and the book exists with a positive Id; the found id is
        /// passed to Save, and Save's result replaces the lookup result. Otherwise the lookup
        /// result is returned as is.
        /// </summary>
        public int GetOrCreateHelpId(string bookName, CLS_TabEstInfo helpInfo = null, string sufix = "")
        {
            try
            {
                int helpId = new CLS_HELP().GetHelpId($"AYUDA-{bookName}{sufix}");

                if (bookName is not null && helpInfo is not null)
                {
                    CLS_BookInfo bookInfo = new CLS_Book().GetBook(bookName);
                    if (bookInfo is not null && bookInfo.Id > 0)
                    {
                        // The help code is "AF4-" + book id + sufix, and its table is the book's
                        // header table. Example: book id 12 with sufix "X" gives code "AF4-12X"
                        // and description "AYUDA-" + bookName + "X".
                        helpId = new CLS_HELP().Save(new CLS_TabEstInfo
                        {
                            Id = helpId,
                            Code = $"AF4-{bookInfo.Id}{sufix}",
                            Description = $"AYUDA-{bookName}{sufix}",
                            Header1 = helpInfo.Header1,
                            Field1 = helpInfo.Field1,
                            Header2 = helpInfo.Header2,
                            Field2 = helpInfo.Field2,
                            TableName = bookInfo.HeaderTableName,
                            FilterId = helpInfo.FilterId
                        });
                    }
                }

                return helpId;
            }
            catch (Exception ex)
            {
                // TargetSite names the method where the exception was thrown, which may be a
                // callee rather than this method.
                throw new Exception(string.Format($"{ex.TargetSite.Name}(): {ex.Message}"));
            }
        }
        /// <summary>
        /// Returns the existing filter id for filterName. A new filter is created only when none
        /// exists (id 0) and both templateName and filterData are supplied. An existing filter is
        /// never changed here, even if filterData differs.
        /// </summary>
        public int GetOrCreateFilterId(string filterName, string templateName = null, List<CLS_TemplateFilters_Detail> filterData = null)
        {
            try
            {
                /*Buscar el filtro, si no existe, crearlo*/
                int filterId = CLS_TemplateFilters.GetFilterId(filterName);

                if (templateName is not null && filterData is not null && filterId == 0)
                {
                    // Filter variables are renumbered from 1 in list order, ignoring any
                    // VariableName in the input: three details become @ftro1, @ftro2 and @ftro3.
                    // GenerateFilterString builds the selection from these same copies, so the
                    // names in FilterSelection and FilterCollection match.
                    int i = 1;
                    List<CLS_TemplateFilters_Detail> inJectsIn = new List<CLS_TemplateFilters_Detail>();
                    foreach (CLS_TemplateFilters_Detail rowFilter in filterData)
                    {
                        inJectsIn.Add(new CLS_TemplateFilters_Detail
                        {
                            VariableName = $"@ftro{i++}",
                            Concatena = rowFilter.Concatena,
                            FieldName = rowFilter.FieldName,
                            FieldDescription = rowFilter.FieldDescription,
                            FieldBookType = rowFilter.FieldBookType,
                            SectionType = rowFilter.SectionType,
                            Operator = rowFilter.Operator,
                            DefValue = rowFilter.DefValue
                        });
                    }

                    // FilterId is still 0 at this point. The id returned by Save becomes the
                    // method's result, and the template is resolved by name through CLS_Template.
                    filterId = new CLS_TemplateFilters()
                    {
                        FilterDescription = filterName,
                        FilterSelection = CLS_TemplateFilters.GenerateFilterString(inJectsIn, true),
                        TemplateId = new CLS_Template(templateName).Id,
                        FilterCollection = inJectsIn,
                        FilterId = filterId
                    }.Save();
                }

                return filterId;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format($"{ex.TargetSite.Name}(): {ex.Message}"));
            }
        }
        /// <summary>
        /// Registers the help "AYUDA-gOrigenFiltradoSinNomina" over the gOrigen book, showing
        /// Nombre and Descripcion. Its filter, FiltroAOrigenSN, compares Nombre with Clientes and
        /// with Proveedores, both rows joined with Concatena "O". The filter is created first
        /// because it is evaluated as an argument, so its id is ready when the help is saved.
        /// </summary>
        public void AyudaOrigenFiltradoSinNomina()
        {
            /*Prefiltrado por Clientes y Proveedores, Filtrar por SN (todas las demas, Edo Cta Bancario, Edo Cta Combustibles, Resolucion Miscelania)*/
            GetOrCreateHelpId("gOrigen", new CLS_TabEstInfo
            {
                Header1 = "ORIGEN",
                Field1 = "Nombre",
                Header2 = "DESCRIPCION",
                Field2 = "Descripcion",
                FilterId = GetOrCreateFilterId("FiltroAOrigenSN", "gOrigen",
                new List<CLS_TemplateFilters_Detail>
                {
                    new()
                    {
                        FieldName = "Nombre",
                        FieldDescription = "Nombre",
                        FieldBookType = "TEXTO",
                        DefValue = "Clientes",
                        SectionType = "E",
                        Concatena = "O",
                        Operator = "="
                    },
                    new()
                    {
                        FieldName = "Nombre",
                        FieldDescription = "Nombre",
                        FieldBookType = "TEXTO",
                        DefValue = "Proveedores",
                        SectionType = "E",
                        Concatena = "O",
                        Operator = "="
                    }
                })
            }, "FiltradoSinNomina");

            return;
        }
        #endregion


        /// <summary>
        /// Ensures the ROWS_PER_PAGE project variable exists. An existing variable is resaved with
        /// its own id and value; a missing one is created with Id 0 and a default of 10000. Returns
        /// whatever Save returns.
        /// </summary>
        public int CreateVarEnvRowsPerPage()
        {
            try
            {
                int idInt = 0;
                int value = 10000;
                CLS_ProjectVariableBAL projectVariableB = new CLS_ProjectVariableBAL();

                //Buscar si existe
                CLS_ProjectVariableInfo projectVariable = projectVariableB.GetProjectVariable("Common", "Common", "ROWS_PER_PAGE");
                if (projectVariable is not null)
                {
                    idInt = projectVariable.Id;
                    // TryParse writes 0 on failure, so a stored value whose text is not an
                    // integer, such as one with a decimal part, is resaved as 0, not 10000.
                    int.TryParse(projectVariable.NumeroValue.ToString(), out value);
                }


                // A negative id is made positive before saving, e.g. -7 becomes 7; 0 and positive
                // ids pass through unchanged.
                if (idInt <= -1)
                {
                    idInt *= -1;
                }
                return projectVariableB.Save(new CLS_ProjectVariableInfo
                {
                    Id = idInt,
                    ProgramName = "Common",
                    SectionName = "Common",
                    ClaveValue = "ROWS_PER_PAGE",
                    VariableName = "ROWS_PER_PAGE",
                    NumeroValue = value
                });
            }
            catch (Exception exception)
            {
                throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + exception.Message + Environment.NewLine);
            }
        }

        /// <summary>
        /// Reads ROWS_PER_PAGE without creating it. It returns 0 when the variable is missing, so 0
        /// here means unset.
        /// </summary>
        public int GetVarEnvRowsPerPage()
        {
            try
            {
                CLS_ProjectVariableBAL projectVariableB = new CLS_ProjectVariableBAL();

                //Buscar si existe
                CLS_ProjectVariableInfo projectVariable = projectVariableB.GetProjectVariable("Common", "Common", "ROWS_PER_PAGE");
                int total = 0;
                if (projectVariable is not null)
                {
                    total = (int)projectVariable.NumeroValue;
                }

                return total;
            }
            catch (Exception exception)
            {
                throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + exception.Message + Environment.NewLine);
            }
        }

        /// <summary>
        /// Overwrites ROWS_PER_PAGE with rowsPerPage, creating the variable when missing. The id
        /// handling matches CreateVarEnvRowsPerPage, but the stored value is replaced.
        /// </summary>
        public int SetVarEnvRowsPerPage(int rowsPerPage)
        {
            try
            {
                int idInt = 0;
                CLS_ProjectVariableBAL projectVariableB = new CLS_ProjectVariableBAL();

                //Buscar si existe
                CLS_ProjectVariableInfo projectVariable = projectVariableB.GetProjectVariable("Common", "Common", "ROWS_PER_PAGE");
                if (projectVariable is not null)
                {
                    idInt = projectVariable.Id;
                }

                if (idInt <= -1)
                {
                    idInt *= -1;
                }

                return projectVariableB.Save(new CLS_ProjectVariableInfo
                {
                    Id = idInt,
                    ProgramName = "Common",
                    SectionName = "Common",
                    ClaveValue = "ROWS_PER_PAGE",
                    VariableName = "ROWS_PER_PAGE",
                    NumeroValue = rowsPerPage
                });
            }
            catch (Exception exception)
            {
                throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + exception.Message + Environment.NewLine);
            }
        }

        /// <summary>
        /// Returns text from start up to, but not including, end; a negative end means the end of
        /// the string. Example: Slice("abcdef", 2) gives "cdef", and Slice("abcdef", 0, 2) gives
        /// "ab". Out-of-range indexes make Substring throw.
        /// </summary>
        public string Slice(string text, int start, int end = -1)
        {
            if (end < 0) // Keep this for negative end support
            {
                end = text.Length; // Calculate the 'end' relative to the 'text'
            }
            return text.Substring(start, end - start);
        }

        /// <summary>
        /// Returns the local date's DayOfWeek as an int, from 0 on Sunday to 6 on Saturday.
        /// GetDimStringSAT uses it as the number of random characters to insert.
        /// </summary>
        public int GetKeySAT()
        {
            return (int)DateTime.Today.DayOfWeek;
        }

        /// <summary>
        /// Picks one character from the fixed alphabet below, creating a new Random on each call.
        /// </summary>
        public char GetCharacterB64SAT()
        {
            const string caracteres = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz012345679";
            var rand = new Random().Next(0, caracteres.Length);
            var caracter = caracteres.ElementAt(rand);

            return caracter;
        }

        /// <summary>
        /// Encodes text as URL-encoded UTF-8 in Base64, then inserts limitChars random characters
        /// at startIndex. Example: Base64 "ABCDEFGH" with startIndex 2 and limitChars 3 becomes
        /// "AB" + three random characters + "CDEFGH". Null or empty text returns "" with nothing
        /// inserted, and a startIndex beyond the Base64 length makes Slice throw.
        /// </summary>
        public string GetDimSAT(string text, int startIndex, int limitChars)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }

            var randomChars = "";
            var text64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(HttpUtility.UrlEncode(text)));
            for (var i = 0; i < limitChars; i++)
                randomChars += GetCharacterB64SAT().ToString();

            return Slice(text64, 0, startIndex) + randomChars + Slice(text64, startIndex, -1);
        }

        /// <summary>
        /// Reverses GetDimSAT by removing limitChars characters after startIndex and decoding the
        /// rest. The decoded text is re-encoded and compared with the Base64 that was decoded. A
        /// mismatch, a bad length, invalid Base64 or any other error yields "", which
        /// GetUnDimStringSAT treats as the signal to try the next count.
        /// </summary>
        public string GetUndimSAT(string textDimmed, int startIndex, int limitChars)
        {
            try
            {
                // Rejects counts larger than the number of characters left after startIndex. The
                // exception is caught below and turns into "".
                if(limitChars > textDimmed.Length - startIndex)
                    throw new Exception("LimiteRandomChar no hace posible la inversa");

                var text64ToBytes = Convert.FromBase64String(Slice(textDimmed, 0, startIndex) + Slice(textDimmed, startIndex + limitChars, -1));

                var textRestored = HttpUtility.UrlDecode(Encoding.UTF8.GetString(text64ToBytes)).ToString();

                if (Convert.ToBase64String(Encoding.UTF8.GetBytes(HttpUtility.UrlEncode(textRestored))) != Convert.ToBase64String(text64ToBytes))
                    throw new Exception("No es el texto inverso");

                return textRestored;
            }
            catch (Exception)
            {
                return "";
            }   
        }

        /// <summary>
        /// The inserted count is not stored, so this tries every day-of-week count from 0 to 6 at
        /// startIndex 2 and keeps the first nonempty result. The result therefore comes from the
        /// smallest count that decodes and round-trips.
        /// </summary>
        public string GetUnDimStringSAT(string textDimmed)
        {
            var textUndimessed = "";
            for (var i = 0; i < 7; i++)
            {
                textUndimessed = GetUndimSAT(textDimmed, 2, i);
                if (!string.IsNullOrEmpty(textUndimessed))
                    break;
            }

            return textUndimessed;
        }

        /// <summary>
        /// Inserts as many random characters as today's day-of-week number at position 2. On Sunday
        /// nothing is inserted, so the output is the plain Base64. Decoding does not depend on the
        /// day it runs, because GetUnDimStringSAT tries every count.
        /// </summary>
        public string GetDimStringSAT(string text)
        {
            return GetDimSAT(text, 2, GetKeySAT());
        }

        /// <summary>
        /// Returns the MD5 of the UTF-8 bytes as 32 lowercase hex digits with no separators.
        /// </summary>
        public string ComputeMD5(string text)
        {
            using (MD5 md5 = MD5.Create()) //instanceing managed md5
            {
                // Result ComputeHash
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLower();
            }
        }

        #region EXPORTAR DE UNA TABLA VARIOS TIPOS DE ARCHIVOS DATATABLE 

        /// <summary>
        /// Static, so one workbook is shared by every instance and every call of ExportExcelXlsx.
        /// </summary>
        static DevExpress.Spreadsheet.Workbook workbookDevExp;
        /// <summary>
        /// Writes dt to fileNameExcel as a single XLSX sheet named subsetCodeName. The header row
        /// and data are wrapped in a table with row and column stripes off and set in Arial 10.
        /// Numeric-looking text is converted to numbers.
        /// </summary>
        public void ExportExcelXlsx(DataTable dt, string fileNameExcel, string subsetCodeName)
        {
            try
            {
                workbookDevExp = new DevExpress.Spreadsheet.Workbook();

                #region Creacion de Excel XLSX de Layouts
               
                //Nombre de la Hoja << === Nombre del Ss.Cg
                workbookDevExp.Worksheets[0].Name = subsetCodeName;

                //Creando de la Hoja mediante un ICon
                Worksheet worksheetNew = workbookDevExp.Worksheets[subsetCodeName];
                
                //Llenando la Hoja (DataTable)
                worksheetNew.Import(dt, true, 0, 0);

                // Get all used cells within worksheet.
                CellRange range = worksheetNew.GetUsedRange();

                // Add a table to the used range of the worksheet.
                worksheetNew.Tables.Add(range, true);

                // Access the table within the worksheet.
                Table wsTable = worksheetNew.Tables[0];

                // Disable style row banding.
                wsTable.ShowTableStyleRowStripes = false;

                // Disable style column banding.
                wsTable.ShowTableStyleColumnStripes = false;

                //Nuevo formato
                Formatting formattingCopy = range.BeginUpdateFormatting();
                // The font change applies to the whole used range, header included, in one
                // BeginUpdateFormatting/EndUpdateFormatting batch.
                formattingCopy.Font.Name = "Arial";
                formattingCopy.Font.Size = 10;
                range.EndUpdateFormatting(formattingCopy);


                //Poner en duro los números
                for (int r = range.TopRowIndex; r <= range.BottomRowIndex; r++)
                {
                    for (int c = range.LeftColumnIndex; c <= range.RightColumnIndex; c++)
                    {
                        // Cells whose text parses as a double under the current culture are
                        // replaced with numeric values, so numbers stored as strings become real
                        // numbers. Header cells are in the range too, so a header such as "2023"
                        // also becomes a number.
                        Cell cell = worksheetNew.Cells[r, c];
                        double dn;
                        if (double.TryParse(cell.Value.TextValue, out dn))
                        {
                            cell.Value = dn;
                        }
                    }
                }

                //Exportar un libro de Excel
                if (workbookDevExp.Worksheets.Count > 0)
                {
                    //Exportar al Disco
                    workbookDevExp.SaveDocument(fileNameExcel, DevExpress.Spreadsheet.DocumentFormat.Xlsx);

                    //Liberacion de Memoria
                    workbookDevExp.Dispose();
                    // Clearing the static field after disposal lets the next call start from a
                    // fresh workbook. If an exception occurs before this point, the workbook stays
                    // referenced until the next call replaces it.
                    workbookDevExp = null;
                }

                // Se realiza garbage collector
                GC.Collect();
                // Collect, wait for finalizers, then collect again, so objects released by
                // finalizers are reclaimed before returning.
                GC.WaitForPendingFinalizers();
                GC.Collect();
                #endregion
            }
            catch (Exception ex)
            {
                // Errors are rethrown as a plain Exception whose message begins with the method
                // name.
                throw new Exception("ExportExcelXlsx: " + ex.Message);
            }
        }


        #endregion
    }
}
