using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using Ionic.Zip;
using System.Text.RegularExpressions;
using System.Threading;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess
{
    public class CLS_AnalisisMetadatos
    {
        #region Variables y propiedades
        #region Variables
        private CLS_ServerZeroClient SZCliente;
        private string MessageToServerZero;
        private ConnectorSATCore.BusinessLayer.CLS_SATWS_Peticiones PeticionesSAT;
        private ConnectorSATCore.EntityObjects.Certificate Certificado;
        #endregion

        #region Propiedades
        public string ExecutionPath
        {
            get;
            set;
        }
        public DateTime InitialDate
        {
            get;
            set;
        }
        public DateTime FinalDate
        {
            get;
            set;
        }
        public CLS_SatCfdiDiarioInfo.Tipo Tipo
        {
            get;
            set;
        }
        private string ConnectionString
        {
            get;
            set;
        }
        private string IdProyecto
        {
            get;
            set;
        }
        public DataTable TablaTemporal = new DataTable();
        #endregion
        #endregion

        #region Constructor
        public CLS_AnalisisMetadatos(string ConnectionString = "", string IdProject = "")
        {
            if (!string.IsNullOrWhiteSpace(ConnectionString))
            {
                this.ConnectionString = ConnectionString;
            }
            else
            {
                this.ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
            if (!string.IsNullOrWhiteSpace(IdProject))
            {
                IdProyecto = IdProject;
            }
            else
            {
                IdProyecto = PROCNASA.GLOBAL.CONFIG.ProjectCode;
            }
            Certificado = GetOrCreatePFX();
            PeticionesSAT = new ConnectorSATCore.BusinessLayer.CLS_SATWS_Peticiones(Certificado.Name, Certificado.Password, "");
        }
        #endregion

        #region Métodos

        #region ServerZero
        private void SZCliente_OnResquest(CLS_ServerZeroClient sender, CLS_ServerZeroClient.Request e)
        {
            try
            {
                CLS_ServerZeroClient.Response response = new CLS_ServerZeroClient.Response(e.Id);
                switch (e.ResquestType)
                {
                    case CLS_ServerZeroClient.eRequestType.GetEstatus:
                        response.OK = true;
                        response.Description = this.MessageToServerZero;
                        break;
                }
                sender.SendResponse(response);
            }
            catch (Exception ex)
            {
                Log("SZCliente_OnResquest: " + ex.Message, false);
            }
        }
        private ConnectorSATCore.EntityObjects.Certificate GetOrCreatePFX()
        {
            try
            {
                var BALeFIELInfo = new BusinessLayer.SATWSProcess.CLS_FIEL_BAL(this.ConnectionString);
                var pfx = BALeFIELInfo.GetPfx();
                if (pfx == null)
                {
                    throw new Exception($"No fue posible generar el PFX. Favor de revisar sus archivos de fiel, y que la contraseña sea correcta.");
                }
                pfx.SaveToDisk(IdProyecto);
                return new ConnectorSATCore.EntityObjects.Certificate() { Name = pfx.PfxFilePath, Password = pfx.Password };
            }
            catch (Exception ex)
            {
                throw new Exception($"GetOrCreatePFX: {ex.Message}");
            }
        }
        public void ServerZeroConnect(string Id)
        {
            try
            {
                CLS_ServerZeroClient.Client_Info info = new CLS_ServerZeroClient.Client_Info()
                {
                    Name = "Aálisis de metadatos",
                    Description = "Proceso para descargar metadatos de facturas.",
                    Module = "AuditaNet",
                    Id = string.IsNullOrWhiteSpace(Id)? "b9f2ea22-3cac-44ec-915d-421b6c28981c" : Id,
                    Monitorable = false
                };
                this.SZCliente = new CLS_ServerZeroClient(info);
                this.SZCliente.OnResquest += new CLS_ServerZeroClient.ServerZeroRequestHandler(SZCliente_OnResquest);
                this.SZCliente.Connect(Properties.Settings.Default.ServerZeroHostName, Properties.Settings.Default.ServerZeroPort, 1000);
            }
            catch (Exception ex)
            {
                Log("ServerZeroConnect: " + ex.Message, false);
            }
        }
        public void ServerZeroDisconnect()
        {
            try
            {
                if (SZCliente != null)
                {
                    this.SZCliente.Disconnect();
                }
            }
            catch
            { }
        }
        #endregion
        /// <summary>
        /// Inicia el proceso de solicitud del sat
        /// </summary>
        public void StartProcess()
        {
            try
            {
                Log("===|INICIA ANÁLISIS DE METADATOS|===========================================================================================================", false);
                Log("Cargando datos de la empresa...");
                var CLS_CompaniaBAL = new CLS_CompaniaBAL();
                var EMF_Compania = CLS_CompaniaBAL.GetCompaniaInfo();
                if (EMF_Compania == null || EMF_Compania.Id <= 0 || String.IsNullOrWhiteSpace(EMF_Compania.Rfc))
                {
                    throw new Exception("No se cargó correctamente los datos de la empresa.");
                }
                var SATWSSolicitudInfo = new CLS_SolicitudInfo()
                {
                    FechaSolicitud = System.DateTime.Now,
                    FechaInicial = InitialDate,
                    FechaFinal = FinalDate.AddDays(1).AddSeconds(-1),
                    RFCSolicitante = EMF_Compania.Rfc,
                    RFCEmisor = (Tipo == CLS_SatCfdiDiarioInfo.Tipo.Emitidos ? EMF_Compania.Rfc : ""),
                    RFCReceptor = (Tipo == CLS_SatCfdiDiarioInfo.Tipo.Recibidos ? EMF_Compania.Rfc : "")
                };
                Log($"Solicitud: {{FechaInicial: {SATWSSolicitudInfo.FechaInicial.ToString("yyyy-MM-dd HH:mm:ss")}, FechaFinal: {SATWSSolicitudInfo.FechaFinal.ToString("yyyy-MM-dd HH:mm:ss")}, RFCSolicitante: {SATWSSolicitudInfo.RFCSolicitante}, TipoComprobante: {Tipo.ToString()}}}");
                this.ExecEnviarSolicitud(ref SATWSSolicitudInfo);
                if (SATWSSolicitudInfo.CodEstatus != "5000")
                {
                    throw new Exception("Solicitud no aceptada.");
                }
                var iVerificacion = this.ExecVerificarSolicitud(ref SATWSSolicitudInfo);
                if (SATWSSolicitudInfo.EstatusAuditaNET == CLS_SolicitudInfo.Estatus.Terminada)
                {
                    this.ExecDescargarSolicitud(ref SATWSSolicitudInfo, iVerificacion);
                }
                else
                {
                    throw new Exception("Se terminó el proceso de validación sin un estatus válido para la descarga o fue rechazada.");
                }
                Log("Proceso finalizado correctamente");
            }
            catch (Exception ex)
            {
                Log("Ocurrió el siguiente conflicto: " + ex.Message);
                throw new Exception(ex.Message);
            }
            finally
            {
                Log($"===|FINALIZA ANÁLISIS DE METADATOS|========================================================================================================={Environment.NewLine}", false);
            }
        }
        /// <summary>
        /// Inicia el proceso de solicitud del sat
        /// </summary>
        public void StartProcess(ConnectorSATCore.EntityObjects.Interfaces.ISolicitud SATWSSolicitudInfo)
        {
            try
            {
                var CLS_CompaniaBAL = new CLS_CompaniaBAL();
                var EMF_Compania = CLS_CompaniaBAL.GetCompaniaInfo();
                if (EMF_Compania == null || EMF_Compania.Id <= 0 || String.IsNullOrWhiteSpace(EMF_Compania.Rfc))
                {
                    throw new Exception("No se cargó correctamente los datos de la empresa.");
                }
                ExecEnviarSolicitud(SATWSSolicitudInfo);
                if (SATWSSolicitudInfo.CodEstatus != "5000")
                {
                    throw new Exception("Solicitud no aceptada.");
                }
                var iVerificacion = this.ExecVerificarSolicitud(SATWSSolicitudInfo);
                if (SATWSSolicitudInfo.Status == (int)ConnectorSATCore.EntityObjects.Enumeradores.Estado_Solicitud.Finished)
                {
                    this.ExecDescargarSolicitud(SATWSSolicitudInfo, iVerificacion);
                }
                else
                {
                    throw new Exception("Se terminó el proceso de validación sin un estatus válido para la descarga o fue rechazada.");
                }

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #region Envía solicitud del WS SAT
        private void ExecEnviarSolicitud(ConnectorSATCore.EntityObjects.Interfaces.ISolicitud SATWSSolicitudInfo)
        {
            try
            {
                ConnectorSATCore.EntityObjects.Interfaces.ISolicitud iSolicitud = SATWSSolicitudInfo;
                string Error = PeticionesSAT.SendRequestWSSAT(iSolicitud, ConnectorSATCore.SolicitaDescargaService.TipoDescargaMasivaTerceros.Metadata, ConnectorSATCore.EntityObjects.Enumeradores.Estado_Comprobante.Vigente
                    , ConnectorSATCore.EntityObjects.Enumeradores.Complemento.Todos);
                if (!String.IsNullOrEmpty(Error))
                {
                    throw new Exception(Error);
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"ExecEnviarSolicitud: {ex.Message}");
            }
        }
        private void ExecEnviarSolicitud(ref CLS_SolicitudInfo SATWSSolicitudInfo)
        {
            try
            {
                Log("Enviando solicitud...");
                string Error = CLS_SATWSProcess.SendRequestWSSAT(ref SATWSSolicitudInfo, global::AuditaNET.Requester.TipoDescargaMasivaTerceros.Metadata);
                if (!String.IsNullOrEmpty(Error))
                {
                    throw new Exception(Error);
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"ExecEnviarSolicitud: {ex.Message}");
            }
        }
        #endregion

        #region Verifica estatus de solicitud del WS SAT
        private ConnectorSATCore.EntityObjects.Interfaces.IVerificacion ExecVerificarSolicitud(ConnectorSATCore.EntityObjects.Interfaces.ISolicitud SATWSSolicitudInfo)
        {
            try
            {
                ConnectorSATCore.EntityObjects.Interfaces.IVerificacion iVerificacion = null;
                int Reintento = 0;
                ConnectorSATCore.EntityObjects.Interfaces.ISolicitud iSolicitud = SATWSSolicitudInfo;
                do
                {
                    iVerificacion = new ConnectorSATCore.EntityObjects.CLS_VerificacionInfo();
                    Certificado = GetOrCreatePFX();
                    PeticionesSAT = new ConnectorSATCore.BusinessLayer.CLS_SATWS_Peticiones(Certificado.FullName, Certificado.Password, "");
                    iVerificacion = PeticionesSAT.VerifyRequestWSSAT(iSolicitud);
                    Reintento++;
                    if (iVerificacion == null || SATWSSolicitudInfo.Status != (int)ConnectorSATCore.EntityObjects.Enumeradores.Estado_Solicitud.Finished)
                    {
                        if (SATWSSolicitudInfo.Status == (int)ConnectorSATCore.EntityObjects.Enumeradores.Estado_Solicitud.Finished)
                        {
                            break;
                        }
                        var WaitTime = 10;
                        switch (Reintento)
                        {
                            case 1:
                                WaitTime = 10;
                                break;
                            case 2:
                                WaitTime = 20;
                                break;
                            case 3:
                                WaitTime = 30;
                                break;
                            default:
                                WaitTime = 60;
                                break;
                        }
                        Thread.Sleep(WaitTime * 1000);
                    }
                } while (Reintento < 13 && (iVerificacion == null || (iVerificacion != null && SATWSSolicitudInfo.Status != (int)ConnectorSATCore.EntityObjects.Enumeradores.Estado_Solicitud.Finished)));
                return iVerificacion;
            }
            catch (Exception ex)
            {
                throw new Exception($"ExecVerificarSolicitud: {ex.Message}");
            }
        }
        private CLS_VerificacionInfo ExecVerificarSolicitud(ref CLS_SolicitudInfo SATWSSolicitudInfo)
        {
            try
            {
                Log("Verificando solicitud...");
                CLS_VerificacionInfo iVerificacion = null;
                int Reintento = 0;
                do
                {
                    iVerificacion = CLS_SATWSProcess.VerifyRequestWSSAT(ref SATWSSolicitudInfo);
                    Reintento++;
                    if (iVerificacion == null || SATWSSolicitudInfo.EstatusAuditaNET != CLS_SolicitudInfo.Estatus.Terminada)
                    {
                        if (SATWSSolicitudInfo.EstatusAuditaNET == CLS_SolicitudInfo.Estatus.Rechazada)
                        {
                            break;
                        }
                        var WaitTime = 10;
                        switch (Reintento)
                        {
                            case 1:
                                WaitTime = 10;
                                break;
                            case 2:
                                WaitTime = 20;
                                break;
                            case 3:
                                WaitTime = 30;
                                break;
                            default:
                                WaitTime = 60;
                                break;
                        }
                        Log($"Reintento [{Reintento}] en {WaitTime} segundos...");
                        Thread.Sleep(WaitTime * 1000);
                    }
                } while (Reintento < 13 && (iVerificacion == null || (iVerificacion != null && SATWSSolicitudInfo.EstatusAuditaNET != CLS_SolicitudInfo.Estatus.Terminada)));
                return iVerificacion;
            }
            catch (Exception ex)
            {
                throw new Exception($"ExecVerificarSolicitud: {ex.Message}");
            }
        }
        #endregion

        #region Ejecuta descarga del WS SAT
        private void ExecDescargarSolicitud(ConnectorSATCore.EntityObjects.Interfaces.ISolicitud SATWSSolicitudInfo, ConnectorSATCore.EntityObjects.Interfaces.IVerificacion iVerificacion)
        {
            try
            {
                if (iVerificacion != null && iVerificacion.Paquetes.Count > 0)
                {
                    ConnectorSATCore.EntityObjects.Interfaces.ISolicitud iSolicitud = SATWSSolicitudInfo;
                    ConnectorSATCore.EntityObjects.Interfaces.IVerificacion iVerificacionDos = iVerificacion;
                    string DownloadPath = ExecutionPath;
                    if (!String.IsNullOrWhiteSpace(iVerificacion.Paquetes[0].IdPaquete))
                    {
                        if (iVerificacion.Paquetes[0].IdPaquete.Length > 0)
                        {
                            Console.WriteLine($"Ruta de descarga: {Path.Combine(DownloadPath, iVerificacion.Paquetes[0].IdPaquete.ToLower().Substring(0, Math.Min(36, iVerificacion.Paquetes[0].IdPaquete.Length)))}");
                        }
                    }
                    string Error = String.Empty;
                    Certificado = GetOrCreatePFX();
                    PeticionesSAT = new ConnectorSATCore.BusinessLayer.CLS_SATWS_Peticiones(Certificado.Name, Certificado.Password, "");
                    ConnectorSATCore.EntityObjects.Interfaces.IDescarga descargaInfo = new ConnectorSATCore.EntityObjects.CLS_DescargaInfo();
                    descargaInfo = PeticionesSAT.DownloadFromSWSATOneByOne(iSolicitud, DownloadPath, ref Error, iVerificacionDos.Paquetes[0]);
                    if (!String.IsNullOrEmpty(Error))
                    {
                        throw new Exception(Error);
                    }
                    if (descargaInfo != null)
                    {
                        RenameZip(descargaInfo, SATWSSolicitudInfo);
                        Analysis(descargaInfo.RutaZip, descargaInfo.NombreZip);
                    }
                    else
                    {
                        Console.WriteLine("La descarga no devolvió ningún valor.");
                    }
                }
                else
                {
                    throw new Exception("Se esperaba la información de los paquetes a descargar");
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"ExecDescargarSolicitud: {ex.Message}");
            }
        }
        private void ExecDescargarSolicitud(ref CLS_SolicitudInfo SATWSSolicitudInfo, CLS_VerificacionInfo iVerificacion)
        {
            try
            {
                if (iVerificacion != null && iVerificacion.Paquetes.Count > 0)
                {
                    string DownloadPath = $"{this.ExecutionPath}\\Importacion xml\\DescargasZip\\Metadatos\\";
                    Log("Descargando metadatos...");
                    if (!String.IsNullOrWhiteSpace(iVerificacion.Paquetes[0].IdPaquete))
                    {
                        if (iVerificacion.Paquetes[0].IdPaquete.Length > 0)
                        {
                            Log($"Ruta de descarga: {Path.Combine(DownloadPath, iVerificacion.Paquetes[0].IdPaquete.ToLower().Substring(0, Math.Min(36, iVerificacion.Paquetes[0].IdPaquete.Length)))}");
                        }
                    }
                    string Error = String.Empty;
                    CLS_DescargaInfo descargaInfo = CLS_SATWSProcess.DownloadFromSWSATOneByOne(ref SATWSSolicitudInfo, DownloadPath, ref Error, iVerificacion.Paquetes[0]);
                    if (!String.IsNullOrEmpty(Error))
                    {
                        throw new Exception(Error);
                    }
                    if (descargaInfo != null)
                    {
                        renameZip(ref descargaInfo, SATWSSolicitudInfo);
                        SaveAnalysis(descargaInfo.RutaZip, descargaInfo.NombreZip);
                    }
                    else
                    {
                        Log("La descarga no devolvió ningún valor.");
                    }
                }
                else
                {
                    throw new Exception("Se esperaba la información de los paquetes a descargar");
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"ExecDescargarSolicitud: {ex.Message}");
            }
        }
        #endregion

        #region Analisis
        private class MetadataInfo
        {
            public enum ColumnName
            {
                UUID,
                RFCEmisor,
                NombreEmisor,
                RfcReceptor,
                NombreReceptor,
                RfcPac,
                FechaEmision,
                FechaCertificacionSat,
                Monto,
                EfectoComprobante,
                Estatus,
                FechaCancelacion
            }
            public string Expresion { get; set; } = string.Empty;
            public MetadataInfo(int defualtIndex, ColumnName campo, string expresion, bool opcional = false)
            {
                this.DefaultIndex = defualtIndex+1;
                this.FoundIndex = defualtIndex;
                Campo = campo;
                this.Expresion = expresion;
                this.Completo = false;
                this.Opcional = opcional;
            }
            public int DefaultIndex { get; set; }
            public int FoundIndex { get; set; }
            public ColumnName Campo { get; set; }
            public bool Completo { get; set; }
            public bool Opcional { get; set; }
            public static List<MetadataInfo> GetDefaultConfig()
            {
                return new List<MetadataInfo>()
                {
                    new MetadataInfo(0, ColumnName.UUID, @"", false),
                    new MetadataInfo(1, ColumnName.RFCEmisor, @"", false),
                    new MetadataInfo(2, ColumnName.NombreEmisor, @"", false),
                    new MetadataInfo(3, ColumnName.RfcReceptor, @"", false),
                    new MetadataInfo(4, ColumnName.NombreReceptor, @"", false),
                    new MetadataInfo(5, ColumnName.RfcPac, @"", false),
                    new MetadataInfo(6, ColumnName.FechaEmision, @"", false),
                    new MetadataInfo(7, ColumnName.FechaCertificacionSat, @"", false),
                    new MetadataInfo(8, ColumnName.Monto, @"", false),
                    new MetadataInfo(9, ColumnName.EfectoComprobante, @"", false),
                    new MetadataInfo(10, ColumnName.Estatus, @"", false),
                    new MetadataInfo(11, ColumnName.FechaCancelacion, @"", true),
                };
            }
        }
        private void Analysis(string pathZip, string filename)
        {
            try
            {
                string UnzipPath = pathZip.Replace(filename, "");
                if (!Directory.Exists(UnzipPath))
                {
                    Directory.CreateDirectory(UnzipPath);
                }
                using (ZipFile zip = ZipFile.Read(pathZip))
                {
                    zip.ExtractAll(UnzipPath, ExtractExistingFileAction.OverwriteSilently);
                    zip.Dispose();
                }
                FileInfo[] txts = new DirectoryInfo(UnzipPath).GetFiles("*.txt");
                foreach (var txt in txts)
                {//Formato UTF-8
                    FileToTable(txt.FullName);
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"SaveAnalysis: {ex.Message}");
            }
        }
        private void SaveAnalysis(string pathZip, string filename)
        {
            try
            {
                string UnzipPath = pathZip.Replace(filename, "");
                if (!Directory.Exists(UnzipPath))
                {
                    Directory.CreateDirectory(UnzipPath);
                }
                Log("Extrayendo archivo...");
                List<string> Extraidos = new List<string>();
                using (ZipFile zip = ZipFile.Read(pathZip))
                {
                    zip.ExtractAll(UnzipPath, ExtractExistingFileAction.OverwriteSilently);
                    foreach (ZipEntry entry in zip)
                    {
                        Extraidos.Add(Path.GetFullPath(Path.Combine(UnzipPath, entry.FileName)));
                    }
                    zip.Dispose();
                }
                Log("Leyendo contenido de los archivos...");
                FileInfo[] txts = new DirectoryInfo(UnzipPath).GetFiles("*.txt");
                TablaTemporal.Clear();
                foreach(var txt in txts)
                {
                    if (Extraidos.Exists(x => string.Equals(x, txt.FullName, StringComparison.OrdinalIgnoreCase)))
                    {
                        FileToTable(txt.FullName);
                    }
                }
                if (TablaTemporal != null && TablaTemporal.Rows.Count > 0)
                {
                    List<CLS_SatCfdiDiarioInfo> Fechas = CLS_SatCfdiDiario_BAL.GetDaysFromRank(InitialDate, FinalDate);
                    var BALSatCfdiDiario = new CLS_SatCfdiDiario_BAL();
                    var CLS_CompaniaBAL = new CLS_CompaniaBAL();
                    var EMF_Compania = CLS_CompaniaBAL.GetCompaniaInfo();
                    Log("Guardando en base de datos...");
                    foreach (var Fecha in Fechas)
                    {
                        if(Tipo == CLS_SatCfdiDiarioInfo.Tipo.Emitidos)
                        {
                            Fecha.TipoComprobante = CLS_SatCfdiDiarioInfo.Tipo.Emitidos;
                            DataRow[] rowsEmitidos = TablaTemporal.Select($"FechaEmision>='{Fecha.Fecha}' AND FechaEmision<='{Fecha.Fecha.AddDays(1).AddSeconds(-1)}' AND RFCEmisor='{EMF_Compania.Rfc}'");
                            Fecha.Cantidad = (rowsEmitidos != null && rowsEmitidos.Length > 0) ? rowsEmitidos.Length : 0;
                            Fecha.MasQuinientos = false;
                            BALSatCfdiDiario.Save(Fecha);
                            Log($"Fecha: {Fecha.Fecha.ToString("yyyy-MM-dd")}, Encontrados: {Fecha.Cantidad}");
                        }
                        if (Tipo == CLS_SatCfdiDiarioInfo.Tipo.Recibidos)
                        {
                            Fecha.TipoComprobante = CLS_SatCfdiDiarioInfo.Tipo.Recibidos;
                            DataRow[] rowsRecibidos = TablaTemporal.Select($"FechaEmision>='{Fecha.Fecha}' AND FechaEmision<='{Fecha.Fecha.AddDays(1).AddSeconds(-1)}' AND RFCReceptor='{EMF_Compania.Rfc}' AND RFCEmisor<>'{EMF_Compania.Rfc}'");
                            Fecha.Cantidad = (rowsRecibidos != null && rowsRecibidos.Length > 0) ? rowsRecibidos.Length : 0;
                            Fecha.MasQuinientos = false;
                            BALSatCfdiDiario.Save(Fecha);
                            Log($"Fecha: {Fecha.Fecha.ToString("yyyy-MM-dd")}, Encontrados: {Fecha.Cantidad}");
                        }
                        System.Threading.Thread.Sleep(500);
                    }
                }
                else
                {
                    Log("No se encontraron registros.");
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"SaveAnalysis: {ex.Message}");
            }
        }
        #endregion

        #region Hereda al constructor de Solicitud de Modelos
        private void RenameZip(ConnectorSATCore.EntityObjects.Interfaces.IDescarga DescargaInfo, ConnectorSATCore.EntityObjects.Interfaces.ISolicitud SolicitudInfo)
        {
            try
            {
                if (DescargaInfo != null)
                {
                    if (!String.IsNullOrEmpty(DescargaInfo.RutaZip) && !String.IsNullOrEmpty(DescargaInfo.NombreZip))
                    {
                        string Nombre = $"{SolicitudInfo.RFCSolicitante}_{SolicitudInfo.FechaInicial.ToString("ddMMyy")}_{(Tipo == CLS_SatCfdiDiarioInfo.Tipo.Emitidos ? "E" : "R")}.zip";
                        var OldPath = DescargaInfo.RutaZip;
                        DescargaInfo.RutaZip = DescargaInfo.RutaZip.Replace(DescargaInfo.NombreZip, Nombre);
                        DescargaInfo.NombreZip = Nombre;
                        File.Move(OldPath, DescargaInfo.RutaZip);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"RenameZip: {ex.Message}");
            }
        }
        private void renameZip(ref CLS_DescargaInfo DescargaInfo, CLS_SolicitudInfo SolicitudInfo)
        {
            try
            {
                if (DescargaInfo != null)
                {
                    if (!String.IsNullOrEmpty(DescargaInfo.RutaZip) && !String.IsNullOrEmpty(DescargaInfo.NombreZip))
                    {
                        string Nombre = $"{SolicitudInfo.RFCSolicitante}_{SolicitudInfo.FechaInicial.ToString("ddMMyy")}_{(Tipo == CLS_SatCfdiDiarioInfo.Tipo.Emitidos ? "E" : "R")}.zip";
                        var OldPath = DescargaInfo.RutaZip;
                        DescargaInfo.RutaZip = DescargaInfo.RutaZip.Replace(DescargaInfo.NombreZip, Nombre);
                        DescargaInfo.NombreZip = Nombre;
                        if (!string.Equals(OldPath, DescargaInfo.RutaZip, StringComparison.OrdinalIgnoreCase) && File.Exists(DescargaInfo.RutaZip))
                        {
                            File.Delete(DescargaInfo.RutaZip);
                        }
                        File.Move(OldPath, DescargaInfo.RutaZip);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"renameZip: {ex.Message}");
            }
        }
        private void CargarEstructuraTabla()
        {
            this.TablaTemporal.Columns.Add("No", typeof(int));
            this.TablaTemporal.Columns.Add("UUID");
            this.TablaTemporal.Columns.Add("RFCEmisor");
            this.TablaTemporal.Columns.Add("NombreEmisor");
            this.TablaTemporal.Columns.Add("RfcReceptor");
            this.TablaTemporal.Columns.Add("NombreReceptor");
            this.TablaTemporal.Columns.Add("RfcPac");
            this.TablaTemporal.Columns.Add("FechaEmision", typeof(DateTime));
            this.TablaTemporal.Columns.Add("FechaCertificacionSat");
            this.TablaTemporal.Columns.Add("Monto");
            this.TablaTemporal.Columns.Add("EfectoComprobante");
            this.TablaTemporal.Columns.Add("Estatus");
            this.TablaTemporal.Columns.Add("FechaCancelacion");
        }
        public DataTable FileToTable(string path)
        {
            try
            {
                if (this.TablaTemporal.Columns.Count < 1)
                {
                    CargarEstructuraTabla();
                }
                //Limpia saltos de línea dobles o triples que causan la lectura incorrecta
                File.WriteAllText(path, Regex.Replace(File.ReadAllText(path), @"(?<!\r)\n", ""));
                var reader = new CLS_CfdiMetadataReader();
                DataTable dt = reader.ReadMetadataToTable(path);
                foreach(DataRow dr in dt.Rows)
                {
                    TablaTemporal.ImportRow(dr);
                }
                return TablaTemporal;
            }
            catch (Exception ex)
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AuditaNetTMP", "MetadataLog.txt"), ex.Message);
                throw new Exception($"FileToTable: {ex.Message}");
            }
        }
        #endregion

        #region Funciones misceláneas
        private void Log(string msg)
        {
            this.Log(msg, true);
        }
        private void Log(string msg, bool IsRetro)
        {
            try
            {
                if (IsRetro)
                {
                    this.MessageToServerZero = msg.Trim();
                }
                string rutaAccesible = Path.Combine(ExecutionPath, "AuditaNetTMP");
                if (!Directory.Exists(rutaAccesible))
                {
                    Directory.CreateDirectory(rutaAccesible);
                }
                var PathTMP = Path.Combine(rutaAccesible, $"LOG_ANCT_{DateTime.Now.ToString("yyyyMMdd")}.txt");
                string Text = $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff")} - {msg}{Environment.NewLine}";
                File.AppendAllText(PathTMP, Text);
            }
            catch (Exception ex)
            {
                Console.WriteLine("LOG: " + ex.Message);
            }
        }
        #endregion
        #endregion
    }
}
