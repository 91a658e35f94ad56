using ConnectorSATCore;
using ConnectorSATCore.BusinessLayer;
using ConnectorSATCore.EntityObjects.Enumeradores;
using ConnectorSATCore.EntityObjects.Interfaces;
using Ionic.Zip;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore;
using SATProcessCore.BusinessLayer;
using SATProcessCore.BusinessLayer.DownloadCenter;
using SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.DataLayer.SATProcess;
using SATProcessCore.EntityObjects;
using SATProcessCore.EntityObjects.AutomaticDownloadParams;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.EntityObjects.SATWSProcess;
using SATProcessCore.Global;
using SATProcessCore.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess
{
    // The service's Funciones, which AuditaNET.Core's namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Funciones would hide here.
    using Funciones = SATProcessCore.Global.Funciones;

    public class CLS_AnalisisMetadatos
    {
        #region ServerZero
        private PROCNASA.BusinessLayer.CLS_ServerZeroClient SZCliente;
        private SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes.LogVerificationCancelledBAL LogBAL;
        private string MessageToServerZero;
        #endregion ServerZero

        #region Properties
        public string ExecutionPath { get; set; }

        public DateTime InitialDate { get; set; }

        public DateTime FinalDate { get; set; }

        public CLS_SatCfdiDiarioInfo.Tipo Tipo { get; set; }

        public CLS_SchedulingDocument_Info SchedulingDocument { get; set; }

        public CLS_SchedulingCompanies_Info Company { get; set; }

        public string ConnectionString { get; set; }

        public string LogSubdir { get; set; }
        #endregion Properties

        private void SZCliente_OnResquest(PROCNASA.BusinessLayer.CLS_ServerZeroClient sender, PROCNASA.BusinessLayer.CLS_ServerZeroClient.Request e)
        {
            try
            {
                var Response = new PROCNASA.BusinessLayer.CLS_ServerZeroClient.Response(e.Id);
                if (e.ResquestType == PROCNASA.BusinessLayer.CLS_ServerZeroClient.eRequestType.Retro)
                {
                    Response.OK = true;
                    Response.Description = MessageToServerZero;
                }
                sender.SendResponse(Response);
            }
            catch (Exception ex)
            {
                Log("SZCliente_OnResquest: " + ex.Message, false);
            }
        }

        DataTable TablaTemporal = new DataTable();

        private readonly string _ConnectionString;

        public CLS_AnalisisMetadatos(string ConnectionString = "")
        {
            if (!string.IsNullOrWhiteSpace(ConnectionString))
            {
                _ConnectionString = ConnectionString;
            }
            else
            {
                _ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
            this.ConnectionString = _ConnectionString;

            LogBAL = new LogVerificationCancelledBAL("");
        }

        public void ServerZeroConnect(string Id)
        {
            try
            {
                var ClientInfo = new PROCNASA.BusinessLayer.CLS_ServerZeroClient.Client_Info()
                {
                    Name = "Aálisis de metadatos",
                    Description = "Proceso para descargar metadatos de facturas.",
                    Module = "AuditaNet",
                    Id = string.IsNullOrWhiteSpace(Id) ? "b9f2ea22-3cac-44ec-915d-421b6c28981c" : Id,
                    Monitorable = false
                };
                SZCliente = new PROCNASA.BusinessLayer.CLS_ServerZeroClient(ClientInfo);
                SZCliente.OnResquest += SZCliente_OnResquest;
                SZCliente.Connect(Settings.Default.ServerZeroHostName, Settings.Default.ServerZeroPort, 1000);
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
                SZCliente?.Disconnect();
            }
            catch
            {
                //NOTHING
            }
        }

        /// <summary>
        /// Inicia descarga de un día completo para el usuario generico de tipo DIARIA
        /// </summary>
        public void StartProcess()
        {
            FinalDate = FinalDate.AddDays(1);
            FinalDate = FinalDate.AddSeconds(-1);
            StartProcess(Estado_Comprobante.Todos, true);
        }


        /// <summary>
        /// Inicia descarga individual a partir de fechas para el usuario generico
        /// </summary>
        /// <param name="estadoComprobante"></param>
        public string StartProcess(Estado_Comprobante estadoComprobante, bool ImportMetadata)
        {
            try
            {
                this.Log("===|INICIA ANÁLISIS DE METADATOS|===========================================================================================================", false);
                LogBAL.PushLog(SchedulingDocument?.Id ?? 0, this.Company?.Rfc, (CLS_SolicitudUsuario_Info.Tipo_Comprobante)this.Tipo, string.Format("Inicia análisis de metadatos en tipo de comprobante {0}", this.Tipo), true, "", SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogType.Information, SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogLevel.UserAndSupport);

                this.Log("Cargando datos de la empresa...");
                LogBAL.PushLog(SchedulingDocument?.Id ?? 0, this.Company?.Rfc, (CLS_SolicitudUsuario_Info.Tipo_Comprobante)this.Tipo, string.Format("Cargando datos de la empresa en tipo de comprobante {0}", this.Tipo), true, "", SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogType.Information, SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogLevel.UserAndSupport);
                CLS_CompaniaInfo Compania = new CLS_CompaniaBAL() { ConnectionString = ConnectionString }.GetCompaniaInfo();
                if (Compania == null || Compania.Id <= 0 || string.IsNullOrWhiteSpace(Compania.Rfc))
                {
                    throw new Exception("No se cargó correctamente los datos de la empresa.");
                }

                CLS_SolicitudInfo solicitudSAT = new CLS_SolicitudInfo()
                {
                    FechaSolicitud = DateTime.Now,
                    FechaInicial = InitialDate,
                    FechaFinal = FinalDate,
                    RFCSolicitante = Compania.Rfc,
                    RFCEmisor = Tipo == CLS_SatCfdiDiarioInfo.Tipo.Emitidos ? Compania.Rfc : "",
                    RFCReceptor = Tipo == CLS_SatCfdiDiarioInfo.Tipo.Recibidos ? Compania.Rfc : "",
                    ProjectId = this.Company?.CompanyId ?? 0,
                };
                
                Log($"Solicitud: {{FechaInicial: {solicitudSAT.FechaInicial.ToString("yyyy-MM-dd HH:mm:ss")}, FechaFinal: {solicitudSAT.FechaFinal.ToString("yyyy-MM-dd HH:mm:ss")}, RFCSolicitante: {solicitudSAT.RFCSolicitante}, TipoComprobante: {Tipo.ToString()}}}");
                LogBAL.PushLog(SchedulingDocument?.Id ?? 0, this.Company?.Rfc, (CLS_SolicitudUsuario_Info.Tipo_Comprobante)this.Tipo, $"Solicitud: {{FechaInicial: {solicitudSAT.FechaInicial.ToString("yyyy-MM-dd HH:mm:ss")}, FechaFinal: {solicitudSAT.FechaFinal.ToString("yyyy-MM-dd HH:mm:ss")}, RFCSolicitante: {solicitudSAT.RFCSolicitante}, TipoComprobante: {Tipo.ToString()}}}", true, "", SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogType.Information, SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogLevel.UserAndSupport);
                
                //Se envía la solicitud al SAT
                ExecEnviarSolicitud(solicitudSAT, estadoComprobante);
                if (solicitudSAT.CodEstatus != "5000")
                    throw new Exception("Solicitud no aceptada.");

                CLS_VerificacionInfo verificacionSolicitud = ExecVerificarSolicitud(solicitudSAT);

                int CountIdx = 0;
                int iNumVerificaciones = 2;
                while (verificacionSolicitud.EstatusAuditaNET != SolicitudSAT.Status.Terminada)
                {
                    System.Threading.Thread.Sleep(1000);
                    if (CountIdx >= iNumVerificaciones)
                        break;

                    verificacionSolicitud = ExecVerificarSolicitud(solicitudSAT);
                    CountIdx++;
                }

                string ZipPath = null;
                if (solicitudSAT.EstatusAuditaNET == SolicitudSAT.Status.Terminada)
                {
                    ZipPath = ExecDescargarSolicitud(solicitudSAT, verificacionSolicitud, ImportMetadata);
                }
                else
                {
                    throw new System.Exception($"El SAT no respondió la solicitud de CFDIs cancelados del período {InitialDate} al {FinalDate}.");
                }

                this.Log("Proceso finalizado correctamente");
                LogBAL.PushLog(SchedulingDocument?.Id ?? 0, this.Company?.Rfc, (CLS_SolicitudUsuario_Info.Tipo_Comprobante)this.Tipo, string.Format("Finalizando análisis de metadatos en tipo de comprobante {0}", this.Tipo), true, "", SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogType.Information, SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogLevel.UserAndSupport);

                return ZipPath;
            }
            catch (Exception ex)
            {
                this.Log("Ocurrió el siguiente conflicto: " + ex.Message);
                throw new Exception(ex.Message);
            }
            finally
            {
                this.Log($"===|FINALIZA ANÁLISIS DE METADATOS|========================================================================================================={System.Environment.NewLine}", false);
            }
        }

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
                DefaultIndex = defualtIndex + 1;
                FoundIndex = defualtIndex;
                Campo = campo;
                Expresion = expresion;
                Completo = false;
                Opcional = opcional;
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
                    new MetadataInfo(0, ColumnName.UUID, "", false),
                    new MetadataInfo(1, ColumnName.RFCEmisor, "", false),
                    new MetadataInfo(2, ColumnName.NombreEmisor, "", false),
                    new MetadataInfo(3, ColumnName.RfcReceptor, "", false),
                    new MetadataInfo(4, ColumnName.NombreReceptor, "", false),
                    new MetadataInfo(5, ColumnName.RfcPac, "", false),
                    new MetadataInfo(6, ColumnName.FechaEmision, "", false),
                    new MetadataInfo(7, ColumnName.FechaCertificacionSat, "", false),
                    new MetadataInfo(8, ColumnName.Monto, "", false),
                    new MetadataInfo(9, ColumnName.EfectoComprobante, "", false),
                    new MetadataInfo(10, ColumnName.Estatus, "", false),
                    new MetadataInfo(11, ColumnName.FechaCancelacion, "", true),
                };
            }
        }

        private void CargarEstructuraTabla()
        {
            TablaTemporal.Columns.Add("NUM_DOC", typeof(int));
            TablaTemporal.Columns.Add("UUID", typeof(string));
            TablaTemporal.Columns.Add("RFCEmisor", typeof(string));
            TablaTemporal.Columns.Add("NombreEmisor", typeof(string));
            TablaTemporal.Columns.Add("RfcReceptor", typeof(string));
            TablaTemporal.Columns.Add("NombreReceptor", typeof(string));
            TablaTemporal.Columns.Add("RfcPac", typeof(string));
            TablaTemporal.Columns.Add("FechaEmision", typeof(DateTime));
            TablaTemporal.Columns.Add("FechaCertificacionSat", typeof(DateTime));
            TablaTemporal.Columns.Add("Monto", typeof(double));
            TablaTemporal.Columns.Add("EfectoComprobante", typeof(string));
            TablaTemporal.Columns.Add("Estatus", typeof(string));
            TablaTemporal.Columns.Add("FechaCancelacion", typeof(DateTime));
        }


        /// <summary>
        /// Carga del archivo leido por la librería compilada de MetadataReader
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public DataTable FileToTable2(string path)
        {
            try
            {
                if (TablaTemporal.Columns.Count < 1)
                {
                    CargarEstructuraTabla();
                }

                var Lector = new metadatos.CfdiMetadataReader();
                var ListData = Lector.ReadMetadata(new System.IO.FileInfo(path));
                foreach (var itemMetadata in ListData)
                {
                    DataRow Row = TablaTemporal.NewRow();

                    Row["UUID"] = string.IsNullOrWhiteSpace(itemMetadata.Uuid.ToString()) ? "" : itemMetadata.Uuid.ToString();
                    Row["RFCEmisor"] = string.IsNullOrWhiteSpace(itemMetadata.RfcEmisor.ToString()) ? "" : itemMetadata.RfcEmisor.ToString();
                    Row["NombreEmisor"] = string.IsNullOrWhiteSpace(itemMetadata.NombreEmisor.ToString()) ? "" : itemMetadata.NombreEmisor.ToString();
                    Row["RfcReceptor"] = string.IsNullOrWhiteSpace(itemMetadata.RfcReceptor.ToString()) ? "" : itemMetadata.RfcReceptor.ToString();
                    Row["NombreReceptor"] = string.IsNullOrWhiteSpace(itemMetadata.NombreReceptor.ToString()) ? "" : itemMetadata.NombreReceptor.ToString();
                    Row["RfcPac"] = string.IsNullOrWhiteSpace(itemMetadata.RfcPac.ToString()) ? "" : itemMetadata.RfcPac.ToString();
                    Row["FechaEmision"] = string.IsNullOrWhiteSpace(itemMetadata.FechaEmision.ToString()) ? "" : itemMetadata.FechaEmision.ToString();
                    Row["FechaCertificacionSat"] = string.IsNullOrWhiteSpace(itemMetadata.FechaCertificacionSat.ToString()) ? "" : itemMetadata.FechaCertificacionSat.ToString();
                    Row["Monto"] = string.IsNullOrWhiteSpace(itemMetadata.Monto.ToString()) ? "" : itemMetadata.Monto.ToString();
                    Row["EfectoComprobante"] = string.IsNullOrWhiteSpace(itemMetadata.EfectoComprobante.ToString()) ? "" : itemMetadata.EfectoComprobante.ToString();
                    Row["Estatus"] = string.IsNullOrWhiteSpace(itemMetadata.Estatus.ToString()) ? "" : itemMetadata.Estatus.ToString();
                    Row["FechaCancelacion"] = string.IsNullOrWhiteSpace(itemMetadata.FechaCancelacion.ToString()) ? "" : itemMetadata.FechaCancelacion.ToString();

                    TablaTemporal.Rows.Add(Row);
                }
                return TablaTemporal;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// (OBSOLETO) Carga de archivo de texto a datatable
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public DataTable FileToTable(string path)
        {
            DataRow Row;

            try
            {
                if (TablaTemporal.Columns.Count < 1)
                {
                    CargarEstructuraTabla();
                }

                File.WriteAllText(path, Regex.Replace(File.ReadAllText(path), @"(?<!\r)\n", "").Replace("\n", " "));

                string[] Lineas = File.ReadAllLines(path);
                string[] Collection;
                var Config = MetadataInfo.GetDefaultConfig();
                for (int i = 1; i < Lineas.Length; i++)
                {
                    Collection = Lineas[i].Split('~');

                    int jumps = 0; //Offset de index para cuando se encuentre un nombre con separadores vacios '~'.
                    int index = 0;
                    bool setConfig = false;

                    Row = TablaTemporal.NewRow();
                    Row[0] = i;

                    for (int j = 0; j < Collection.Length; j++)
                    {
                        if (index >= Config.Count)
                            break;

                        var cntg = Config.First(x => x.FoundIndex == index);
                        switch (cntg.Campo)
                        {
                            case MetadataInfo.ColumnName.UUID:
                                if (Collection[j + jumps] != null && !string.IsNullOrWhiteSpace(Collection[j + jumps]))
                                    Row[cntg.DefaultIndex] = Collection[j + jumps];
                                index++;
                                break;
                            case MetadataInfo.ColumnName.RFCEmisor:
                                if (Collection[j + jumps] != null && !string.IsNullOrWhiteSpace(Collection[j + jumps]))
                                    Row[cntg.DefaultIndex] = Collection[j + jumps];
                                index++;
                                break;
                            case MetadataInfo.ColumnName.NombreEmisor:
                                if (Collection[j + jumps] != null && !string.IsNullOrWhiteSpace(Collection[j + jumps]))
                                    Row[cntg.DefaultIndex] = Collection[j + jumps];
                                index++;
                                break;
                            case MetadataInfo.ColumnName.RfcReceptor:
                                while (!PROCNASA.BusinessLayer.CLS_RegEx.IsRFCValid2(Collection[j + jumps]))
                                {
                                    Row[Config.First(x => x.Campo == MetadataInfo.ColumnName.NombreEmisor).DefaultIndex] += $" {Collection[j + jumps]}";
                                    jumps++;
                                }

                                setConfig = !setConfig & jumps > 0;

                                Config.FindAll(delegate (MetadataInfo x) { return x.Campo > MetadataInfo.ColumnName.RfcReceptor; }).ForEach(delegate (MetadataInfo x) { x.FoundIndex += jumps; }); //Actualizar los index

                                if (Collection[j + jumps] != null && !string.IsNullOrWhiteSpace(Collection[j + jumps]))
                                    Row[cntg.DefaultIndex] = Collection[j + jumps];
                                index++;
                                break;
                            case MetadataInfo.ColumnName.NombreReceptor:
                                if (Collection[j + jumps] != null && !string.IsNullOrWhiteSpace(Collection[j + jumps]))
                                    Row[cntg.DefaultIndex] = Collection[j + jumps];
                                index++;
                                break;
                            case MetadataInfo.ColumnName.RfcPac:
                                while (!PROCNASA.BusinessLayer.CLS_RegEx.IsRFCValid2(Collection[j + jumps]))
                                {
                                    Row[Config.First(x => x.Campo == MetadataInfo.ColumnName.NombreReceptor).DefaultIndex] += $" {Collection[j + jumps]}";
                                    jumps++;
                                }

                                setConfig = !setConfig & jumps > 0;

                                Config.FindAll(delegate (MetadataInfo x) { return x.Campo > MetadataInfo.ColumnName.RfcPac; }).ForEach(delegate (MetadataInfo x) { x.FoundIndex += jumps; }); //Actualizar los index

                                if (Collection[j + jumps] != null && !string.IsNullOrWhiteSpace(Collection[j + jumps]))
                                    Row[cntg.DefaultIndex] = Collection[j + jumps];
                                index++;
                                break;
                            case MetadataInfo.ColumnName.FechaEmision:
                                if (Collection[j + jumps] != null && !string.IsNullOrWhiteSpace(Collection[j + jumps]))
                                    Row[cntg.DefaultIndex] = Convert.ToDateTime(Collection[j + jumps].ToString());
                                index++;
                                break;
                            case MetadataInfo.ColumnName.FechaCertificacionSat:
                                if (Collection[j + jumps] != null && !string.IsNullOrWhiteSpace(Collection[j + jumps]))
                                    Row[cntg.DefaultIndex] = Collection[j + jumps];
                                index++;
                                break;
                            case MetadataInfo.ColumnName.Monto:
                                if (Collection[j + jumps] != null && !string.IsNullOrWhiteSpace(Collection[j + jumps]))
                                    Row[cntg.DefaultIndex] = Collection[j + jumps];
                                index++;
                                break;
                            case MetadataInfo.ColumnName.EfectoComprobante:
                                if (Collection[j + jumps] != null && !string.IsNullOrWhiteSpace(Collection[j + jumps]))
                                    Row[cntg.DefaultIndex] = Collection[j + jumps];
                                index++;
                                break;
                            case MetadataInfo.ColumnName.Estatus:
                                if (Collection[j + jumps] != null && !string.IsNullOrWhiteSpace(Collection[j + jumps]))
                                    Row[cntg.DefaultIndex] = Collection[j + jumps];
                                index++;
                                break;
                            case MetadataInfo.ColumnName.FechaCancelacion:
                                if (Collection[j + jumps] != null && !string.IsNullOrWhiteSpace(Collection[j + jumps]))
                                    Row[cntg.DefaultIndex] = Collection[j + jumps];
                                index++;
                                break;
                        }
                        if (setConfig)
                        {
                            setConfig = false;
                            Config = MetadataInfo.GetDefaultConfig();
                        }
                    }

                    TablaTemporal.Rows.Add(Row);
                    jumps = 0;
                }

                return TablaTemporal;
            }
            catch (Exception ex)
            {
                throw new Exception($"FileToTable: {ex.Message}");
            }
        }


        /// <summary>
        /// Envía solicitud al SAT
        /// </summary>
        /// <param name="solicitudSAT"></param>
        public void ExecEnviarSolicitud(CLS_SolicitudInfo solicitudSAT)
        {
            this.ExecEnviarSolicitud(solicitudSAT, Estado_Comprobante.Todos);
        }


        /// <summary>
        /// Envía solicitud al SAT con el estado
        /// </summary>
        /// <param name="solicitudSAT"></param>
        /// <param name="estadoComprobante"></param>
        public void ExecEnviarSolicitud(CLS_SolicitudInfo solicitudSAT, Estado_Comprobante estadoComprobante)
        {
            CLS_Certificate_BAL CryptoBAL = null;
            ICertificate iCertificate = null;
            try
            {
                Log("Enviando solicitud...");
                if (SchedulingDocument != null && Company != null)
                {
                    LogBAL.PushLog(SchedulingDocument?.Id ?? 0, Company?.Rfc, (CLS_SolicitudUsuario_Info.Tipo_Comprobante)this.Tipo, string.Format("Enviando solicitud tipo de comprobante {0}", this.Tipo), true, "", SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogType.Information, SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogLevel.UserAndSupport);
                }

                CryptoBAL = new CLS_Certificate_BAL();
                iCertificate = CryptoBAL.GetByConnection(ConnectionString, solicitudSAT.ProjectId);

                CLS_SATWS_Peticiones iPeticiones = new CLS_SATWS_Peticiones(iCertificate);
                string errorSolicitud = iPeticiones.SendRequestWSSAT(solicitudSAT, ConnectorSATCore.SolicitaDescargaService.TipoDescargaMasivaTerceros.Metadata, estadoComprobante);

                if (!string.IsNullOrWhiteSpace(errorSolicitud))
                    errorSolicitud = iPeticiones.SendRequestWSSAT(solicitudSAT, ConnectorSATCore.SolicitaDescargaService.TipoDescargaMasivaTerceros.Metadata, estadoComprobante);

                if (!string.IsNullOrWhiteSpace(errorSolicitud))
                    throw new Exception(errorSolicitud);
            }
            catch (Exception ex)
            {
                throw new Exception($"ExecEnviarSolicitud: {ex.Message}");
            }
            finally
            {
                CryptoBAL?.DeleteTemporaryPFX(iCertificate);
            }
        }


        /// <summary>
        /// Verificación de la solicitud
        /// </summary>
        /// <param name="solicitudSAT"></param>
        /// <exception cref="System.Exception"></exception>
        public CLS_VerificacionInfo ExecVerificarSolicitud(CLS_SolicitudInfo solicitudSAT)
        {
            CLS_Certificate_BAL CryptoBAL = null;
            ICertificate iCertificate = null;
            try
            {
                Log("Verificando solicitud...");

                IAutomaticDownloadParamsInfo DownloadParams = SATProcessCore.Global.CLS_ServiceSettings.DownloadParametersByProjectId(solicitudSAT.ProjectId);
                int _wsVerificacionCounter = DownloadParams?.ContadorDeVerificaciones ?? Settings.Default.VerificationsCounter;
                int NumMaxVerificaciones = DownloadParams?.TotalDeVerificaciones ?? Settings.Default.MaxIntentsMetadata;

                // Códigos a considerar como No Terminado
                List<string> CodigosPendientes = new List<string>()
                {
                    "300",
                    "301",
                    "302",
                    "303",
                    "304",
                    "305"
                };

                CLS_SATWS_Peticiones iPeticiones;
                CLS_VerificacionInfo verificacion = null;
                int NumVerificacion = 0;
                do
                {                                       
                    CryptoBAL = new CLS_Certificate_BAL();
                    iCertificate = CryptoBAL.GetByConnection(ConnectionString, solicitudSAT.ProjectId);

                    iPeticiones = new CLS_SATWS_Peticiones(iCertificate);
                    Log($"VerifyRequestWSSAT...");

                    Log($"fehac inicial={solicitudSAT.FechaInicial}  fecha final={solicitudSAT.FechaFinal}  rfc emisor={solicitudSAT.RFCEmisor}");
                    iPeticiones.OnRequestError += Peticiones_OnRequestError;
                    IVerificacion iVerificacion = iPeticiones.VerifyRequestWSSATNew(solicitudSAT, ConnectorSATCore.Requester.TipoDescargaMasivaTerceros.Metadata);

                    if (iVerificacion != null)
                    {
                        verificacion = new CLS_VerificacionInfo(iVerificacion);

                        // UUIDS limitado a 200
                        if (verificacion.CodEstatus.Equals("5003"))
                        {
                            solicitudSAT.CodEstatus = verificacion.CodEstatus;
                            solicitudSAT.EstatusAuditaNET = SolicitudSAT.Status.Rechazada;
                            solicitudSAT.Mensaje = verificacion.Mensaje;
                            solicitudSAT.NumeroCFDIs = verificacion.NumeroCFDIs;
                            return verificacion;
                        }
                        else if (CodigosPendientes.Find(x => x.Equals(verificacion.CodEstatus, System.StringComparison.OrdinalIgnoreCase)) != null)
                        {
                            verificacion.EstatusAuditaNET = SolicitudSAT.Status.Rechazada;
                            solicitudSAT.CodEstatus = verificacion.CodEstatus;
                            solicitudSAT.EstatusAuditaNET = SolicitudSAT.Status.Detenido;
                            solicitudSAT.Mensaje = verificacion.Mensaje;
                            return verificacion;
                        }
                        else if (verificacion.CodEstatus.Equals("404"))
                        {
                            System.Threading.Thread.Sleep(1000 * 60);
                            CryptoBAL?.DeleteTemporaryPFX(iCertificate);
                            continue;
                        }
                    }

                    NumVerificacion++;

                    if (verificacion == null || (solicitudSAT.EstatusAuditaNET != SolicitudSAT.Status.Terminada))
                    {
                        if (solicitudSAT.EstatusAuditaNET == SolicitudSAT.Status.Rechazada)
                            break;

                        int wait = NumVerificacion switch
                        {
                            1 => 10, // 10 segundos
                            2 => 20,
                            3 => 30,
                            _ => 60, // 1 Minuto
                        };
                        Funciones.Log($"Verificación [{solicitudSAT.IdSolicitud}] | [{solicitudSAT.InvoiceType}] | [{solicitudSAT.EstatusAuditaNET}] | Intento [{NumVerificacion}] | Esperando {wait} segundos");
                        System.Threading.Thread.Sleep(1000 * wait);

                    }
                    CryptoBAL?.DeleteTemporaryPFX(iCertificate);
                }
                while (
                    NumVerificacion < _wsVerificacionCounter &&
                    (
                        verificacion == null ||
                        (verificacion != null && (solicitudSAT.EstatusAuditaNET != SolicitudSAT.Status.Terminada))
                    )
                );

                //Si no se encuentra en estado terminada después del máximo de intentos
                if (NumVerificacion >= _wsVerificacionCounter)
                {
                    verificacion.Mensaje = "No se obtuvo respuesta en la verificacion de solicitud.";
                    verificacion.NumeroCFDIs = -1; //Indica que el SAT aun no termina el procesado de la solicitud o ocurrió un error de comunicación con el SAT.
                    solicitudSAT.NumeroCFDIs = -1;
                    solicitudSAT.Mensaje = "Verificando mediante el WS del SAT";
                    if (SchedulingDocument != null && Company != null)
                    {
                        LogBAL.PushLog(SchedulingDocument?.Id ?? 0, Company?.Rfc, (CLS_SolicitudUsuario_Info.Tipo_Comprobante)solicitudSAT.InvoiceType, string.Format("Verificando solicitud tipo de comprobante {0}", this.Tipo), false, verificacion.Mensaje, SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogType.Warning, SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogLevel.User);
                    }
                }
                else
                {
                    solicitudSAT.CodEstatus = verificacion.CodEstatus;
                    solicitudSAT.EstatusAuditaNET = verificacion.EstatusAuditaNET;
                    solicitudSAT.NumeroCFDIs = verificacion.NumeroCFDIs;
                    solicitudSAT.Mensaje = verificacion.Mensaje;
                    if (SchedulingDocument != null && Company != null)
                    {
                        LogBAL.PushLog(SchedulingDocument?.Id ?? 0, Company?.Rfc, (CLS_SolicitudUsuario_Info.Tipo_Comprobante)solicitudSAT.InvoiceType, string.Format("Verificando solicitud tipo de comprobante {0}", this.Tipo), true, verificacion.Mensaje, SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogType.Warning, SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogLevel.User);
                    }
                }

                if (solicitudSAT.NumVerificaciones >= NumMaxVerificaciones)
                {
                    solicitudSAT.EstatusAuditaNET = SolicitudSAT.Status.Detenido;
                    solicitudSAT.NumeroCFDIs = -2; //Indica que la descarga no se verificó por completo
                    if (SchedulingDocument != null && Company != null)
                    {
                        LogBAL.PushLog(SchedulingDocument?.Id ?? 0, Company?.Rfc, (CLS_SolicitudUsuario_Info.Tipo_Comprobante)solicitudSAT.InvoiceType, string.Format("Verificando solicitud tipo de comprobante {0}", this.Tipo), false, "Se agoto el número de intentos de la verificación de solicitud.", SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogType.Warning, SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogLevel.User);
                    }
                }
                return verificacion;
            }
            catch (Exception ex)
            {
                throw new Exception($"ExecVerificarSolicitud: {ex.Message}");
            }
            finally
            {
                CryptoBAL?.DeleteTemporaryPFX(iCertificate);
            }
        }

        private void Peticiones_OnRequestError(object sender, string e)
        {
            this.Log($"Peticiones_OnRequestError={e}");
        }

        /// <summary>
        /// Descarga del archivo facilitado por el SAT
        /// </summary>
        /// <param name="solicitudSAT"></param>
        /// <param name="iVerificacion"></param>
        private string ExecDescargarSolicitud(CLS_SolicitudInfo solicitudSAT, CLS_VerificacionInfo iVerificacion, bool ImportMetadata)
        {
            CLS_Certificate_BAL CryptoBAL = null;
            ICertificate iCertificate = null;
            try
            {
                if (iVerificacion != null && iVerificacion.Paquetes.Count > 0)
                {
                    //Ruta donde se guardarán los archivos zip del SAT
                    string ExecutionPathZip = $@"{ExecutionPath}\Importacion xml\DescargasZip\Metadatos\";

                    Log("Descargando metadatos...");
                    LogBAL.PushLog(SchedulingDocument?.Id ?? 0, this.Company?.Rfc, (CLS_SolicitudUsuario_Info.Tipo_Comprobante)this.Tipo, string.Format("Descargando metadatos tipo de comprobante {0}", this.Tipo), true, "", SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogType.Information, SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogLevel.UserAndSupport);

                    if (!string.IsNullOrWhiteSpace(iVerificacion.Paquetes[0].IdPaquete) && iVerificacion.Paquetes[0].IdPaquete.Length > 0)
                    {
                        Log($"Ruta de descarga: {System.IO.Path.Combine(ExecutionPathZip, iVerificacion.Paquetes[0].IdPaquete.ToLower().Substring(0, Math.Min(36, iVerificacion.Paquetes[0].IdPaquete.Length)))}");
                        LogBAL.PushLog(SchedulingDocument?.Id ?? 0, this.Company?.Rfc, (CLS_SolicitudUsuario_Info.Tipo_Comprobante)this.Tipo, $"Ruta de descarga: {System.IO.Path.Combine(ExecutionPathZip, iVerificacion.Paquetes[0].IdPaquete.ToLower().Substring(0, Math.Min(36, iVerificacion.Paquetes[0].IdPaquete.Length)))}, tipo de comprobante {this.Tipo}", true, "", SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogType.Information, SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogLevel.UserAndSupport);
                    }

                    string MessageError = string.Empty;
                    CryptoBAL = new CLS_Certificate_BAL();
                    iCertificate = CryptoBAL.GetByConnection(ConnectionString, solicitudSAT.ProjectId);

                    CLS_DescargaInfo DescargaInfo = new CLS_DescargaInfo(new CLS_SATWS_Peticiones(iCertificate).DownloadFromSWSATOneByOne(solicitudSAT, ExecutionPathZip, ref MessageError, iVerificacion.Paquetes[0]));
                    if (!string.IsNullOrWhiteSpace(MessageError))
                    {
                        throw new Exception(MessageError);
                    }

                    if (DescargaInfo == null)
                    {
                        Log($"La descarga no devolvió ningún valor.");
                        LogBAL.PushLog(SchedulingDocument?.Id ?? 0, this.Company?.Rfc, (CLS_SolicitudUsuario_Info.Tipo_Comprobante)this.Tipo, string.Format("Descargando metadatos tipo de comprobante {0}", this.Tipo), false, "La descarga no devolvió ningún valor.", SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogType.Warning, SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogLevel.User);
                        return null;
                    }

                    string ZipPath = renameZip(DescargaInfo, solicitudSAT);

                    if (ImportMetadata)                    
                        SaveAnalysis(DescargaInfo.RutaZip, DescargaInfo.NombreZip);

                    return ZipPath;
                }

                throw new Exception("Se esperaba la información de los paquetes a descargar");
            }
            catch (Exception ex)
            {
                throw new Exception($"ExecDescargarSolicitud: {ex.Message}");
            }
            finally
            {
                CryptoBAL?.DeleteTemporaryPFX(iCertificate);
            }
        }

        void SaveAnalysis(string pathZip, string filename) 
        {
            try
            {
                string outPath = pathZip.Replace(filename, "");
                if (!System.IO.Directory.Exists(outPath))
                {
                    System.IO.Directory.CreateDirectory(outPath);
                }
                
                Log("Extrayendo archivo...");
                using (ZipFile zip1 = ZipFile.Read(pathZip))
                {
                    zip1.ExtractAll(outPath, ExtractExistingFileAction.OverwriteSilently);
                    zip1.Dispose();
                }

                Log("Leyendo contenido de los archivos...");

                string[] files = System.IO.Directory.GetFiles(outPath, "*.txt");
                foreach (var item in files)
                {
                    FileToTable2(item);
                }

                if (TablaTemporal != null && TablaTemporal.Rows.Count > 0)
                {
                    List<CLS_SatCfdiDiarioInfo> lstDias = CLS_SatCfdiDiario_BAL.GetDaysFromRank(InitialDate, FinalDate);
                    CLS_SatCfdiDiario_BAL SatCfdiBAL = new CLS_SatCfdiDiario_BAL("");
                    CLS_CompaniaBAL billBAL = new CLS_CompaniaBAL();
                    CLS_CompaniaInfo iCompania = billBAL.GetCompaniaInfo();

                    if (!string.IsNullOrWhiteSpace(ConnectionString))
                    {
                        SatCfdiBAL = new CLS_SatCfdiDiario_BAL("") { ConnectionString = ConnectionString };
                        iCompania = new CLS_CompaniaBAL() { ConnectionString = ConnectionString }.GetCompaniaInfo();
                    }

                    Log("Guardando en base de datos...");
                    foreach (CLS_SatCfdiDiarioInfo itemTabla in lstDias)
                    {
                        if (Tipo == CLS_SatCfdiDiarioInfo.Tipo.Emitidos)
                        {
                            itemTabla.TipoComprobante = CLS_SatCfdiDiarioInfo.Tipo.Emitidos;

                            var rowsEnc = TablaTemporal.Select(string.Format("FechaEmision>='{0}' AND FechaEmision<='{1}' AND RFCEmisor='{2}'", itemTabla.Fecha, itemTabla.Fecha.AddDays(1).AddSeconds(-1), iCompania.Rfc));
                            itemTabla.Cantidad = (rowsEnc != null && rowsEnc.Length > 0 ? rowsEnc.Length : 0);
                            itemTabla.MasQuinientos = false;
                            SatCfdiBAL.Save(itemTabla);

                            Log($"Fecha: {itemTabla.Fecha.ToString("yyyy-MM-dd")}, Encontrados: {itemTabla.Cantidad}");
                        }
                        if (Tipo == CLS_SatCfdiDiarioInfo.Tipo.Recibidos)
                        {
                            itemTabla.TipoComprobante = CLS_SatCfdiDiarioInfo.Tipo.Recibidos;

                            var rowsRec = TablaTemporal.Select(string.Format("FechaEmision>='{0}' AND FechaEmision<='{1}' AND RFCReceptor='{2}' AND RFCEmisor<>'{2}'", itemTabla.Fecha, itemTabla.Fecha.AddDays(1).AddSeconds(-1), iCompania.Rfc));
                            itemTabla.Cantidad = (rowsRec != null && rowsRec.Length > 0 ? rowsRec.Length : 0);
                            itemTabla.MasQuinientos = false;
                            SatCfdiBAL.Save(itemTabla);

                            Log($"Fecha: {itemTabla.Fecha.ToString("yyyy-MM-dd")}, Encontrados: {itemTabla.Cantidad}");
                        }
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

        public void VerificacionCancelados(SATProcessCore.EntityObjects.Permissions.Project project, SATProcessCore.EntityObjects.Enums.SolicitudSAT.InvoiceType invoiceType, string pathZip)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(pathZip))
                {
                    return;
                }

                System.IO.FileInfo FileInfoZip = new System.IO.FileInfo(pathZip);
                if (!FileInfoZip.Exists)
                {
                    return;
                }

                if (!System.IO.Directory.Exists(FileInfoZip.DirectoryName))
                {
                    System.IO.Directory.CreateDirectory(FileInfoZip.DirectoryName);
                }

                Log("Extrayendo archivo...");
                LogBAL.PushLog(SchedulingDocument?.Id ?? 0, this.Company?.Rfc, (CLS_SolicitudUsuario_Info.Tipo_Comprobante)this.Tipo, string.Format("Extrayendo archivo tipo de comprobante {0}", this.Tipo), true, "", SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogType.Information, SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogLevel.User);
                using (ZipFile zip1 = ZipFile.Read(pathZip))
                {
                    zip1.ExtractAll(FileInfoZip.DirectoryName, ExtractExistingFileAction.OverwriteSilently);
                    zip1.Dispose();
                }

                Log("Leyendo contenido de los archivos...");
                LogBAL.PushLog(SchedulingDocument?.Id ?? 0, this.Company?.Rfc, (CLS_SolicitudUsuario_Info.Tipo_Comprobante)this.Tipo, string.Format("Leyendo contenido de los archivos tipo de comprobante {0}", this.Tipo), true, "", SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogType.Information, SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogLevel.User);

                List<metadatos.CfdiMetadataReader.MetadataInfo> ListaMetadata = new List<metadatos.CfdiMetadataReader.MetadataInfo>();
                string[] files = System.IO.Directory.GetFiles(FileInfoZip.DirectoryName, "*.txt");
                foreach (var item in files)
                {
                    var Lector = new metadatos.CfdiMetadataReader();

                    var Lista = Lector.ReadMetadata(new System.IO.FileInfo(item));

                    ListaMetadata.AddRange(Lista);
                }

                Log("Actualizando cancelados...");
                LogBAL.PushLog(SchedulingDocument?.Id ?? 0, this.Company?.Rfc, (CLS_SolicitudUsuario_Info.Tipo_Comprobante)this.Tipo, string.Format("Actualizando cancelados tipo de comprobante {0}", this.Tipo), true, "", SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogType.Information, SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogLevel.User);

                //Obtener el rfc de la empresa
                CLS_CompaniaBAL billBAL = new CLS_CompaniaBAL();
                billBAL.ConnectionString = project.EbookConnectionString;
                string rfcCompany = billBAL.GetCompaniaInfo()?.Rfc ?? string.Empty;

                //Insertar datos
                CLS_BitacoraCanceladosSAT_DAL BitacoraDAL = new CLS_BitacoraCanceladosSAT_DAL("");
                BitacoraDAL.InsertFromMetadata(ListaMetadata, invoiceType, rfcCompany, project.EbookConnectionString, SchedulingDocument?.Id ?? 0);
            }
            catch (Exception ex)
            {
                throw new Exception("VerificacionCancelados: " + ex.Message, ex);
            }
        }

        private string renameZip(CLS_DescargaInfo DescargaInfo, CLS_SolicitudInfo SolicitudInfo)
        {
            try
            {
                if (DescargaInfo != null && !string.IsNullOrEmpty(DescargaInfo.RutaZip) && !string.IsNullOrEmpty(DescargaInfo.NombreZip))
                {
                    string newName = $"{SolicitudInfo.RFCSolicitante}_{SolicitudInfo.FechaInicial.ToString("ddMMyy")}_{(Tipo == CLS_SatCfdiDiarioInfo.Tipo.Emitidos ? "E" : "R")}.zip";

                    string oldPath = DescargaInfo.RutaZip;

                    DescargaInfo.RutaZip = DescargaInfo.RutaZip.Replace(DescargaInfo.NombreZip, newName);
                    DescargaInfo.NombreZip = newName;

                    System.IO.File.Move(oldPath, DescargaInfo.RutaZip);

                    return DescargaInfo.RutaZip;
                }

                return null;
            }
            catch (Exception ex)
            {
                throw new Exception($"renameZip: {ex.Message}");
            }
        }

        #region LOG
        private void Log(string msg)
        {
            Log(msg, true);
        }

        private void Log(string msg, bool IsRetro)
        {
            try
            {
                if (IsRetro)
                    MessageToServerZero = msg.Trim();

                DateTime dtNow = Funciones.GetDateTimeNow();
                Funciones.Log($"{dtNow:yyyy-MM-dd HH:mm:ss fff} - {msg}{Environment.NewLine}", $"LOG_SPAM_{dtNow:yyyyMMdd}");
            }
            catch (Exception ex)
            {
                Console.WriteLine("LOG: " + ex.Message);
            }

        }
        #endregion LOG
    }
}
