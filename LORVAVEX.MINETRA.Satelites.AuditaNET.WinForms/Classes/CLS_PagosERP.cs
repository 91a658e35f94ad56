using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.XtraSplashScreen;
using SpreadsheetGear.Data;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    /// <summary>
    /// Reads the ERP payment layouts (pipe-separated text or spreadsheet files, or the rows of the
    /// ERP's own table) into dtLayoutPagos, checking each line, files the read files into the
    /// folders of the configuration and writes the text and CSV reports of the payments.
    /// </summary>
    public class CLS_PagosERP
    {
        private const string VersionesLayout = "1.0;1.2;2.0";

        private bool _EsMultiempresa;
        /// <summary>
        /// The files read since the last MoverArchivos, with whether any of their lines had errors
        /// and whether any belonged to a company of this load.
        /// </summary>
        private readonly List<Tuple<string, bool, bool>> ArchivosLeidos = new List<Tuple<string, bool, bool>>();
        private bool HayErroresArchivo;
        private bool PerteneceAEmpresa;

        /// <summary>
        /// Setting it reads the branches of EmpresasAuditaNETConfig.xml (dtEmpresas).
        /// </summary>
        public bool EsMultiempresa
        {
            get { return _EsMultiempresa; }
            set
            {
                _EsMultiempresa = value;
                dtEmpresas = value ? CargarEmpresas() : null;
            }
        }

        public CLS_ConfigERPInfo ConfigInfo { get; set; }
        public CLS_CompaniaInfo CompanyInfo { get; set; }
        public CLS_BackgroundCallBack CallBack { get; set; }
        public SplashScreenManager LoadingSplash { get; set; }

        /// <summary>
        /// The lines read, with the columns of the layout grid.
        /// </summary>
        public DataTable dtLayoutPagos { get; private set; }
        /// <summary>
        /// The branches (Proyecto, RFC) of a multi-company load.
        /// </summary>
        public DataTable dtEmpresas { get; private set; }
        public CLS_ResultadoCargaERPInfo resultInfo { get; private set; } = new CLS_ResultadoCargaERPInfo();

        #region Carga

        /// <summary>
        /// Reads the folder (or the files joined by "|" when IsFile), per branch in a
        /// multi-company load.
        /// </summary>
        public void LoadFiles(string filesPath, bool IsFile = false)
        {
            if (EsMultiempresa && dtEmpresas != null && dtEmpresas.Rows.Count > 0)
                CargarDatosMultiempresa(filesPath, IsFile);
            else
                CargarDatos(filesPath, IsFile);
        }

        public void CargarDatos(string filesPath, bool IsFile = false)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(filesPath))
                    return;

                FireEvent("BEGIN", null, null);
                dtLayoutPagos = CargarEstructuraTabla(true);
                int totalArchivos = LeerArchivos(filesPath, IsFile);

                FireEvent("REFRESHSOURCE", null, null, dtLayoutPagos);
                FireEvent("FINISHED", totalArchivos > 0 ? "Archivo(s) importado(s) correctamente." : "No se encontraron archivos validos", null);
            }
            catch (Exception ex)
            {
                CallBack?.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = string.Format("CargarDatos: {0}", ex.Message) });
            }
        }

        /// <summary>
        /// Reads, for each branch, the folder of its own configuration (or the files given), and
        /// goes back to the project open at the start.
        /// </summary>
        public void CargarDatosMultiempresa(string filesPath, bool IsFile = false)
        {
            string initialProject = CONFIG.ProjectCode;
            try
            {
                FireEvent("BEGIN", null, null);
                dtLayoutPagos = CargarEstructuraTabla(true);
                int totalArchivos = 0;
                foreach (DataRow empresa in dtEmpresas.Rows)
                {
                    VerifySelectProject(empresa["Proyecto"].ToString());
                    CLS_ConfigERPInfo configInfo = new CLS_ConfigERP_BAL().GetEntityObjectTopOne();
                    if (IsFile)
                        totalArchivos += LeerArchivos(filesPath, true);
                    else if (configInfo != null && !string.IsNullOrWhiteSpace(configInfo.TxtPath))
                        totalArchivos += LeerArchivos(configInfo.TxtPath, false);
                }

                FireEvent("REFRESHSOURCE", null, null, dtLayoutPagos);
                FireEvent("FINISHED", totalArchivos > 0 ? "Archivo(s) importado(s) correctamente." : "No se encontraron archivos validos", null);
            }
            catch (Exception ex)
            {
                CallBack?.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = string.Format("CargarDatosMultiempresa: {0}", ex.Message) });
            }
            finally
            {
                VerifySelectProject(initialProject);
            }
        }

        /// <summary>
        /// Reads one file of an unattended run into a new table (the file is imported before the
        /// next one is read).
        /// </summary>
        public void CargarDatosAuto(string FullName, string Name)
        {
            try
            {
                dtLayoutPagos = CargarEstructuraTabla(true);
                TextToRow(FullName, Name);
                FireEvent("REFRESHSOURCE", null, null, dtLayoutPagos);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CargarDatosAuto: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Reads the rows of the ERP's table (GetImportPagosSQL: id, the layout fields with
        /// IdDocumentoPago as the payment document, Procesado), checked as the lines of a file.
        /// </summary>
        public void CreateRowSQL(DataTable Rows)
        {
            dtLayoutPagos = CargarEstructuraTabla(false);
            int No = 1;
            string[] campos = { "Version", "RFCEmisor", "OrigenComprobante", "TipoComprobante", "IdDocumentoPago", "SeriePago", "FolioPago", "UUIDPago",
                "ClaveProveedor", "RFCProveedor", "RazonSocialProveedor", "FechaPago", "FormaPago", "Moneda", "TipoCambio", "MontoPago", "FechaRegistro",
                "SerieFactura", "FolioFactura", "UUIDFactura", "FechaFacturacion", "MonedaDR", "TipoCambioDR", "Parcialidad", "ImporteFactura",
                "ImportePagado", "SaldoFactura", "Departamento", "ReferenciaERP", "MetodoPago" };
            foreach (DataRow row in Rows.Rows)
            {
                // The same positions as a file line: [0] empty, the fields from 1, MetodoPago at
                // 30, Comentarios at 31.
                string[] datos = new string[33];
                datos[0] = datos[31] = datos[32] = string.Empty;
                for (int i = 0; i < campos.Length; i++)
                    datos[i + 1] = Rows.Columns.Contains(campos[i]) ? Convert.ToString(row[campos[i]]) : string.Empty;
                CreateRow(datos, Rows.TableName, ref No);
            }
            FireEvent("REFRESHSOURCE", null, null, dtLayoutPagos);
        }

        private int LeerArchivos(string filesPath, bool IsFile)
        {
            List<FileInfo> archivos = new List<FileInfo>();
            if (IsFile)
            {
                archivos.AddRange(filesPath.Split('|').Select(s => new FileInfo(s)));
            }
            else
            {
                DirectoryInfo dInfo = new DirectoryInfo(filesPath);
                archivos.AddRange(dInfo.GetFiles("*.txt"));
                archivos.AddRange(dInfo.GetFiles("*.xls*"));
            }
            foreach (FileInfo f in archivos)
                TextToRow(f.FullName, f.Name);
            return archivos.Count;
        }

        /// <summary>
        /// Adds the lines of the file: each text line, or each spreadsheet row with its cells joined
        /// by "|", framed by "|" so that field n of the layout is piece n.
        /// </summary>
        private void TextToRow(string path, string archivo)
        {
            try
            {
                HayErroresArchivo = false;
                PerteneceAEmpresa = false;
                int No = 1;
                IEnumerable<string> lineas;
                if (new FileInfo(path).Extension.Equals(".txt", StringComparison.OrdinalIgnoreCase))
                {
                    lineas = File.ReadAllLines(path, Encoding.Default);
                }
                else
                {
                    DataSet dataset = SpreadsheetGear.Factory.GetWorkbook(path).GetDataSet(GetDataFlags.FormattedText);
                    lineas = dataset.Tables.Cast<DataTable>().SelectMany(t => t.Rows.Cast<DataRow>())
                        .Select(r => string.Join("|", r.ItemArray.Select(x => x.ToString())));
                }

                foreach (string linea in lineas)
                {
                    FireEvent("SHOWSPLASH", string.Format("Procesando archivos...{0} ", No), archivo);
                    if (string.IsNullOrWhiteSpace(linea))
                        continue;
                    string texto = linea.Trim();
                    if (!texto.StartsWith("|"))
                        texto = "|" + texto;
                    if (!texto.EndsWith("|"))
                        texto += "|";
                    CreateRow(texto.Split('|'), archivo, ref No);
                }

                ArchivosLeidos.Add(Tuple.Create(path, HayErroresArchivo, PerteneceAEmpresa));
                if (PerteneceAEmpresa && HayErroresArchivo)
                    resultInfo.ErrorLoad = true;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("TextToRow: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Adds the line to dtLayoutPagos with the fields it lacks listed in Observaciones. Lines
        /// whose version is none of the layout's (headers, blank rows) are skipped; lines of fewer
        /// than 29 fields are "Valores incompletos".
        /// </summary>
        public void CreateRow(string[] datos, string archivo, ref int count)
        {
            if (datos.Length < 2 || !VersionesLayout.Split(';').Any(datos[1].Contains))
                return;

            DataRow newRow = dtLayoutPagos.NewRow();
            newRow["No"] = count++;
            newRow["NombreArchivoOrigen"] = archivo;
            bool pertenece = true;
            if (datos.Length > 30)
            {
                string mensajeError = string.Empty;
                string rfcEmisor = datos[2].Trim().ToUpper();
                bool rfcDeLaCarga = EsMultiempresa && dtEmpresas != null && dtEmpresas.Rows.Count > 0
                    ? dtEmpresas.AsEnumerable().Any(r => Convert.ToString(r["RFC"]).Trim().ToUpper() == rfcEmisor)
                    : CompanyInfo != null && (CompanyInfo.Rfc ?? string.Empty).Trim().ToUpper() == rfcEmisor;
                if (!rfcDeLaCarga)
                {
                    mensajeError += "RFC no pertenece a la empresa, ";
                    pertenece = false;
                }

                string Campo(int i) => datos[i].Trim();
                void Texto(int i, string columna, string requerido, bool mayusculas = false)
                {
                    if (Campo(i).Length > 0)
                        newRow[columna] = mayusculas ? Campo(i).ToUpper() : Campo(i);
                    else if (requerido != null)
                        mensajeError += requerido;
                }
                void Numero(int i, string columna, string requerido, string conversion)
                {
                    if (Campo(i).Length == 0)
                    {
                        if (requerido != null)
                            mensajeError += requerido;
                    }
                    else if (double.TryParse(Campo(i), out double valor))
                        newRow[columna] = valor;
                    else
                        mensajeError = string.Format("[Error de conversion de {0}] {1}", conversion, mensajeError);
                }

                bool sinUUIDFactura = Campo(20).Length == 0;
                bool sinSerieFolio = Campo(18).Length == 0 || Campo(19).Length == 0;
                Texto(1, "Version", "Version, ");
                Texto(2, "RFCEmisor", null, true);
                Texto(3, "OrigenComprobante", "Origen Comprobante, ");
                Texto(4, "TipoComprobante", "TipoComprobante, ");
                Texto(5, "NoDocumentoPago", "No. Documento de Pago, ");
                Texto(6, "SeriePago", null);
                Texto(7, "FolioPago", null);
                Texto(8, "UUIDPago", null, true);
                Texto(9, "ClaveProveedor", null);
                Texto(10, "RFCProveedor", "RFC Receptor, ", true);
                Texto(11, "RazonSocialProveedor", null);
                Texto(12, "FechaPago", "Fecha Pago, ");
                // The payment method is required by the 2.0 layout only.
                Texto(13, "FormaPago", datos[1].Contains("2.") ? "Forma de pago, " : null);
                Texto(14, "Moneda", "Moneda, ", true);
                Numero(15, "TipoCambio", "Tipo de Cambio, ", "Tipo de Cambio");
                Numero(16, "MontoPago", "Monto Pago, ", "Monto Pago");
                Texto(17, "FechaRegistro", "Fecha Registro, ");
                // The invoice is named by its UUID or by its series and folio.
                Texto(18, "SerieFactura", sinUUIDFactura ? "Al no tener valor el UUID Factura la Serie Factura es obligatorio, " : null);
                Texto(19, "FolioFactura", sinUUIDFactura ? "Al no tener valor el UUID Factura el Folio Factura es obligatorio, " : null);
                Texto(20, "UUIDFactura", sinSerieFolio ? "Al no tener valor Serie y Folio Factura el UUID Factura es obligatorio, " : null, true);
                Texto(21, "FechaFacturacion", "Fecha, ");
                Texto(22, "MonedaDR", "MonedaDR, ", true);
                Numero(23, "TipoCambioDR", "Tipo de Cambio DR, ", "Tipo de Cambio DR");
                Texto(24, "Parcialidad", null);
                Numero(25, "ImporteFactura", null, "Importe factura");
                Numero(26, "ImportePagado", "Importe Pagado, ", "Importe pagado");
                Numero(27, "SaldoFactura", null, "Saldo factura");
                Texto(28, "Departamento", null);
                Texto(29, "ReferenciaERP", null);
                // The extended layout adds MetodoPago, Comentarios and ObjetoImpDR.
                if (datos.Length > 32)
                {
                    Texto(30, "MetodoPago", null);
                    Texto(31, "Comentarios", null);
                }
                if (datos.Length > 33 && dtLayoutPagos.Columns.Contains("ObjetoImpDR"))
                    Texto(32, "ObjetoImpDR", null);

                bool error = mensajeError.Length > 0;
                newRow["HasError"] = error;
                newRow["Observaciones"] = error ? "Campos requeridos faltantes: " + mensajeError.TrimEnd(' ', ',') : "OK";
            }
            else
            {
                newRow["HasError"] = true;
                newRow["Observaciones"] = "Valores incompletos";
            }
            newRow["NUM_DOC"] = 0;
            dtLayoutPagos.Rows.Add(newRow);
            dtLayoutPagos.AcceptChanges();

            PerteneceAEmpresa |= pertenece;
            HayErroresArchivo |= pertenece && Convert.ToBoolean(newRow["HasError"]);
        }

        /// <summary>
        /// The columns of the layout grid; the files' layout also carries ObjetoImpDR.
        /// </summary>
        private static DataTable CargarEstructuraTabla(bool ConObjetoImpDR)
        {
            DataTable tabla = new DataTable();
            tabla.Columns.Add("No", typeof(int));
            foreach (string columna in new[] { "Version", "RFCEmisor", "OrigenComprobante", "TipoComprobante", "NoDocumentoPago", "SeriePago", "FolioPago",
                "UUIDPago", "ClaveProveedor", "RFCProveedor", "RazonSocialProveedor", "FechaPago", "FormaPago", "Moneda" })
                tabla.Columns.Add(columna, typeof(string));
            tabla.Columns.Add("TipoCambio", typeof(double));
            tabla.Columns.Add("MontoPago", typeof(double));
            foreach (string columna in new[] { "FechaRegistro", "SerieFactura", "FolioFactura", "UUIDFactura", "FechaFacturacion", "MonedaDR" })
                tabla.Columns.Add(columna, typeof(string));
            tabla.Columns.Add("TipoCambioDR", typeof(double));
            tabla.Columns.Add("Parcialidad", typeof(string));
            tabla.Columns.Add("ImporteFactura", typeof(double));
            tabla.Columns.Add("ImportePagado", typeof(double));
            tabla.Columns.Add("SaldoFactura", typeof(double));
            tabla.Columns.Add("Departamento", typeof(string));
            tabla.Columns.Add("ReferenciaERP", typeof(string));
            tabla.Columns.Add("NombreArchivoOrigen", typeof(string));
            tabla.Columns.Add("HasError", typeof(bool));
            tabla.Columns.Add("Observaciones", typeof(string));
            tabla.Columns.Add("NUM_DOC", typeof(int));
            tabla.Columns.Add("MetodoPago", typeof(string));
            tabla.Columns.Add("Comentarios", typeof(string));
            if (ConObjetoImpDR)
                tabla.Columns.Add("ObjetoImpDR", typeof(string));
            return tabla;
        }

        #endregion

        #region Archivos

        /// <summary>
        /// Moves the files read into the folder of the files with errors or of the correct ones
        /// (subfolder TXT_yyyyMMdd); files whose lines belong to no company of the load stay where
        /// they are.
        /// </summary>
        public void MoverArchivos()
        {
            foreach (var archivo in ArchivosLeidos)
            {
                if (!archivo.Item3 || ConfigInfo == null)
                    continue;
                string destino = archivo.Item2 ? ConfigInfo.ErroresPath : ConfigInfo.ExitososPath;
                if (!string.IsNullOrWhiteSpace(destino))
                    MoverArchivo(destino, archivo.Item1);
            }
            ArchivosLeidos.Clear();
        }

        private static void MoverArchivo(string OutputDirectory, string fullFileName)
        {
            if (!File.Exists(fullFileName))
                return;
            string seriePath = Path.Combine(OutputDirectory, string.Format("TXT_{0:yyyyMMdd}", DateTime.Today));
            Directory.CreateDirectory(seriePath);
            string filePath = Path.Combine(seriePath, Path.GetFileName(fullFileName));
            if (File.Exists(filePath))
                File.Delete(filePath);
            try
            {
                File.Move(fullFileName, filePath);
            }
            catch (IOException)
            {
                File.Copy(fullFileName, filePath);
            }
        }

        /// <summary>
        /// The payments never issued, one line per payment with its columns joined by "|", in
        /// RFC.txt of the folder of the correct files.
        /// </summary>
        public void CreateTXTPagosERPNoEmitidos(DataTable dt)
        {
            EscribirTXT(dt, string.Format("{0}.txt", CompanyInfo.Rfc));
        }

        /// <summary>
        /// The invoices with no payment issued, in RFC_Facturas.txt beside the payments' file.
        /// </summary>
        public void CreateTXTFacturasERPNoEmitidos(DataTable dt)
        {
            EscribirTXT(dt, string.Format("{0}_Facturas.txt", CompanyInfo.Rfc));
        }

        private void EscribirTXT(DataTable dt, string NombreArchivo)
        {
            if (dt == null || dt.Rows.Count == 0)
                return;
            string outFilePath = Path.Combine(ConfigInfo.ExitososPath, NombreArchivo);
            using (StreamWriter writer = new StreamWriter(outFilePath, false))
            {
                int i = 1;
                foreach (DataRow row in dt.Rows)
                {
                    FireEvent("SHOWSPLASH", "Por favor espere...", string.Format("Guardando registros {0} de {1}", i++, dt.Rows.Count));
                    writer.WriteLine(string.Join("|", row.ItemArray));
                }
            }
        }

        /// <summary>
        /// The global report of the reconciled ERP payments of the origin (C clientes, P
        /// proveedores) as prefix + RFC + .csv in the folder of the correct files.
        /// </summary>
        public void CreateFileCsv(string Tipo, string prefix)
        {
            try
            {
                LoadingSplash?.ShowWaitForm();
                LoadingSplash?.SetWaitFormCaption("Por favor espere...");
                LoadingSplash?.SetWaitFormDescription("Generando reporte");
                if (ConfigInfo == null)
                    ConfigInfo = new CLS_ConfigERP_BAL().GetEntityObjectTopOne();
                if (CompanyInfo == null)
                    CompanyInfo = new CLS_CompaniaBAL().GetCompaniaInfo();

                DataTable dt = new CLS_PagoConciliado_BAL().GetReportPagosConciliados(string.Empty, string.Empty, Tipo);
                string outFilePath = Path.Combine(ConfigInfo.ExitososPath, string.Format("{0}{1}.csv", prefix, CompanyInfo.Rfc));
                using (StreamWriter writer = new StreamWriter(outFilePath, false, Encoding.UTF8))
                {
                    writer.WriteLine(string.Join(",", dt.Columns.Cast<DataColumn>().Select(c => Csv(c.ColumnName))));
                    foreach (DataRow row in dt.Rows)
                        writer.WriteLine(string.Join(",", row.ItemArray.Select(x => Csv(Convert.ToString(x)))));
                }
            }
            finally
            {
                if (LoadingSplash != null && LoadingSplash.IsSplashFormVisible)
                    LoadingSplash.CloseWaitForm();
            }
        }

        private static string Csv(string Value)
        {
            return Value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + Value.Replace("\"", "\"\"") + "\"" : Value;
        }

        #endregion

        #region Empresas

        /// <summary>
        /// The branches of EmpresasAuditaNETConfig.xml (working folder), with the RFC of each
        /// branch's company; null when there is no such file or no branch.
        /// </summary>
        private DataTable CargarEmpresas()
        {
            string Path = System.IO.Path.Combine(Environment.CurrentDirectory, "EmpresasAuditaNETConfig.xml");
            if (!File.Exists(Path))
                return null;

            DataSet ds = new DataSet();
            ds.ReadXml(Path);
            DataTable sucursales = ds.Tables["Sucursal"];
            if (sucursales == null || sucursales.Rows.Count == 0)
                return null;

            string initialProject = CONFIG.ProjectCode;
            try
            {
                sucursales.Columns.Add("RFC", typeof(string));
                foreach (DataRow drSuc in sucursales.Rows)
                {
                    VerifySelectProject(drSuc["Proyecto"].ToString());
                    CLS_CompaniaInfo companyInfo = new CLS_CompaniaBAL().GetCompaniaInfo();
                    if (companyInfo != null && companyInfo.Id > 0)
                        drSuc["RFC"] = companyInfo.Rfc;
                }
                return sucursales;
            }
            finally
            {
                VerifySelectProject(initialProject);
            }
        }

        /// <summary>
        /// Points the configuration at the project given (Projects.sys, else the licence service).
        /// </summary>
        public void VerifySelectProject(string ProjectId)
        {
            CLS_Functions.ChangeConfig99Connection(Convert.ToInt32(ProjectId));
        }

        #endregion

        private void FireEvent(string Step, string MssgGral, string MssgDet, DataTable Table = null)
        {
            CallBack?.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = Step, MssgGral = MssgGral, MssgDet = MssgDet, TableValue = Table });
        }
    }
}
