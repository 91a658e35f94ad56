/*
 * Wraps calls to the remote SATProcess WCF service, building a fresh SATProcessServiceClient for
 * each attempt. Each client takes its binding and address from a new CLS_CustomChannelFactory, has
 * its timeouts and message limit raised, and carries the username and password held in
 * Credentials. The two SaveCuadresGlobales methods make one attempt and rethrow failures as new
 * exceptions. The other service methods retry up to ten times with five-second pauses and return a
 * failure value instead of throwing. ConvertHistoricsConfigurationToWSObject only maps a local
 * historics configuration to the service's data contract and makes no call.
 */
using SATProcessCore.SATProcessWS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Wcf = LORVAVEX.PROCNASA.BusinessLayer;

namespace SATProcessCore.BusinessLayer.Service
{
    public class CLS_SATProcessWS
    {
        /// <summary>
        /// Initialized inline so the constructor can assign both fields at once. This is the nested
        /// holder class below, not the ClientCredentials that each WCF client exposes.
        /// </summary>
        public ClientCredentials Credentials { get; set; } = new ClientCredentials();

        #region Constructors

        public CLS_SATProcessWS(string username, string password)
        {
            Credentials.Username = username;
            Credentials.Password = password;
        }

        #endregion

        /// <summary>
        /// Makes one attempt only. An inner message equal to "CREDENCIALES NO VÁLIDAS." (after
        /// upper-casing and trimming) becomes the fixed text "CREDENCIALES NO VALIDAS" that callers
        /// can test for. Any other error is rethrown with its message behind a method prefix.
        /// </summary>
        public int[] SaveCuadresGlobales(string CuadresGlobalesInfo)
        {
            try
            {
                int[] res;
                Wcf.CLS_CustomChannelFactory<ISATProcessService> factoria = new Wcf.CLS_CustomChannelFactory<ISATProcessService>();
                // The factory only supplies the configured endpoint's binding and address. The
                // binding must be a WSHttpBinding: otherwise the as-cast yields null, the property
                // sets below throw, and the outer catch handles it.
                WSHttpBinding binding = factoria.Endpoint.Binding as WSHttpBinding;
                // Sends may take up to 30 minutes, and opening and closing up to 10 minutes each.
                // 5242880 bytes is 5 × 1024 × 1024, the largest reply accepted.
                binding.SendTimeout = TimeSpan.Parse("00:30:00");
                binding.CloseTimeout = TimeSpan.Parse("00:10:00");
                binding.OpenTimeout = TimeSpan.Parse("00:10:00");
                binding.MaxReceivedMessageSize = 5242880;

                // A new client per call means no channel state is carried over from earlier calls.
                var client = new SATProcessServiceClient(binding, factoria.Endpoint.Address);
                try
                {
                    client.ClientCredentials.UserName.UserName = Credentials.Username;
                    client.ClientCredentials.UserName.Password = Credentials.Password;
                    res = client.SaveCuadresGlobales(CuadresGlobalesInfo);

                }
                finally
                {
                    // The client is closed only once it has reached Opened. A client in any other
                    // state, such as Faulted after a failed call, is left as it is.
                    if (client.State == CommunicationState.Opened)
                    {
                        client.Close();
                    }
                }

                return res;

            }
            catch (Exception ex)
            {
                if (ex.InnerException != null && ex.InnerException.Message.ToUpper().Trim() == "CREDENCIALES NO VÁLIDAS.")
                {
                    throw new Exception("CREDENCIALES NO VALIDAS");
                }

                throw new Exception("SaveCuadresGlobales: " + ex.Message);
            }
        }

        /// <summary>
        /// Same single-attempt flow, credential mapping and error prefix as SaveCuadresGlobales,
        /// calling the service's SaveCuadresGlobalesLigeros operation instead.
        /// </summary>
        public int[] SaveCuadresGlobalesLigeros(string CuadresGlobalesInfo)
        {
            try
            {
                int[] res;
                Wcf.CLS_CustomChannelFactory<ISATProcessService> factoria = new Wcf.CLS_CustomChannelFactory<ISATProcessService>();
                WSHttpBinding binding = factoria.Endpoint.Binding as WSHttpBinding;
                binding.SendTimeout = TimeSpan.Parse("00:30:00");
                binding.CloseTimeout = TimeSpan.Parse("00:10:00");
                binding.OpenTimeout = TimeSpan.Parse("00:10:00");
                binding.MaxReceivedMessageSize = 5242880;

                var client = new SATProcessServiceClient(binding, factoria.Endpoint.Address);
                try
                {
                    client.ClientCredentials.UserName.UserName = Credentials.Username;
                    client.ClientCredentials.UserName.Password = Credentials.Password;
                    res = client.SaveCuadresGlobalesLigeros(CuadresGlobalesInfo);

                }
                finally
                {
                    if (client.State == CommunicationState.Opened)
                    {
                        client.Close();
                    }
                }

                return res;

            }
            catch (Exception ex)
            {
                if (ex.InnerException != null && ex.InnerException.Message.ToUpper().Trim() == "CREDENCIALES NO VÁLIDAS.")
                {
                    throw new Exception("CREDENCIALES NO VALIDAS");
                }

                throw new Exception("SaveCuadresGlobales: " + ex.Message);
            }
        }

        /// <summary>
        /// Retry pattern shared by every method below. There are up to ten attempts, each with a
        /// new client over the same binding, and a five-second pause between attempts but not after
        /// the last. A full run of failures therefore waits 9 × 5 = 45 seconds on top of the calls'
        /// own timeouts.
        /// </summary>
        public int SaveSolicitudUsuario(CLS_SolicitudUsuario_Info SolicitudUsuarioInfo)
        {
            try
            {
                int association = 0;
                Wcf.CLS_CustomChannelFactory<ISATProcessService> factoria = new Wcf.CLS_CustomChannelFactory<ISATProcessService>();
                WSHttpBinding binding = factoria.Endpoint.Binding as WSHttpBinding;
                binding.SendTimeout = TimeSpan.Parse("00:30:00");
                binding.CloseTimeout = TimeSpan.Parse("00:10:00");
                binding.OpenTimeout = TimeSpan.Parse("00:10:00");
                binding.MaxReceivedMessageSize = 5242880;

                int intentos = 10;
                while (intentos > 0)
                {
                    SATProcessServiceClient client = null;
                    try
                    {
                        // A new client per attempt keeps a channel faulted by one attempt out of
                        // the next one.
                        client = new SATProcessServiceClient(binding, factoria.Endpoint.Address);
                        client.ClientCredentials.UserName.UserName = Credentials.Username;
                        client.ClientCredentials.UserName.Password = Credentials.Password;
                        association = client.SaveSolicitudUsuario(SolicitudUsuarioInfo);
                        // A result of zero or less is treated like an exception and retried. After
                        // ten such results, the last value received is returned, which may be
                        // below zero.
                        if (association <= 0)
                        {
                            throw new Exception("Error al intentar guardar registro");
                        }
                        // Leaving the loop here is the only exit apart from running out of
                        // attempts.
                        break;
                    }
                    catch
                    {
                        // Exceptions inside the loop are swallowed without logging. Only errors
                        // outside it, such as the binding setup, reach the outer catch and its
                        // log.
                        intentos--;
                        if (intentos > 0)
                        {
                            Thread.Sleep(5000);
                        }
                    }
                    finally
                    {
                        if (client != null && client.State == CommunicationState.Opened)
                        {
                            client.Close();
                        }
                    }
                }

                return association;
            }
            catch (Exception ex)
            {
                // Any exception caught here ends the method at once with 0 and no further
                // attempts.
                Global.Funciones.Log("SaveSolicitudUsuario: " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Same retry rules as SaveSolicitudUsuario, calling SaveHistoricalConfiguration. An id of
        /// zero or less counts as a failed attempt.
        /// </summary>
        public int SaveHistoricalConfiguration(CLS_HistoricalConfiguration_Info historicalConfiguration)
        {
            try
            {
                int associationId = 0;
                Wcf.CLS_CustomChannelFactory<ISATProcessService> factoria = new Wcf.CLS_CustomChannelFactory<ISATProcessService>();
                WSHttpBinding binding = factoria.Endpoint.Binding as WSHttpBinding;
                binding.SendTimeout = TimeSpan.Parse("00:30:00");
                binding.CloseTimeout = TimeSpan.Parse("00:10:00");
                binding.OpenTimeout = TimeSpan.Parse("00:10:00");
                binding.MaxReceivedMessageSize = 5242880;

                int intentos = 10;
                while (intentos > 0)
                {
                    SATProcessServiceClient client = null;
                    try
                    {
                        client = new SATProcessServiceClient(binding, factoria.Endpoint.Address);
                        client.ClientCredentials.UserName.UserName = Credentials.Username;
                        client.ClientCredentials.UserName.Password = Credentials.Password;
                        associationId = client.SaveHistoricalConfiguration(historicalConfiguration);
                        if (associationId <= 0)
                        {
                            throw new Exception("Error al intentar guardar registro");
                        }
                        break;
                    }
                    catch
                    {
                        intentos--;
                        if (intentos > 0)
                        {
                            Thread.Sleep(5000);
                        }
                    }
                    finally
                    {
                        if (client != null && client.State == CommunicationState.Opened)
                        {
                            client.Close();
                        }
                    }
                }

                return associationId;
            }
            catch (Exception ex)
            {
                Global.Funciones.Log("SaveHistoricalConfiguration: " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Pure mapping: each historic project becomes one detail entry, and the central fields
        /// come from the global project configuration. Any exception is logged and yields null.
        /// </summary>
        public CLS_HistoricalConfiguration_Info ConvertHistoricsConfigurationToWSObject(EntityObjects.Configuration.Historics.CLS_HistoricsConfiguration_Info historicConfiguration)
        {
            try
            {
                List<CLS_HistoricalConfigurationDetail_Info> projects = new List<CLS_HistoricalConfigurationDetail_Info>();
                foreach (EntityObjects.Configuration.Historics.CLS_HistoricProject_Info historicProject in historicConfiguration.HistoricProjects)
                {
                    CLS_HistoricalConfigurationDetail_Info project = new CLS_HistoricalConfigurationDetail_Info
                    {
                        ProjectID = historicProject.ID,
                        ProjectCode = historicProject.Code,
                        ProjectName = historicProject.Name,
                        Process = historicProject.Process,
                        StartYear = historicProject.StartYear,
                        StartMonth = historicProject.StartMonth,
                        UntilActualDate = historicProject.UntilActualDate,
                        EndYear = historicProject.EndYear,
                        EndMonth = historicProject.EndMonth,
                        ImportIncidents = historicProject.ImportIncidents
                    };
                    projects.Add(project);
                }
                CLS_HistoricalConfiguration_Info configuration = new CLS_HistoricalConfiguration_Info
                {
                    License = LORVAVEX.PROCNASA.GLOBAL.CONFIG.LicenseSerial,
                    CentralProjectID = Convert.ToInt32(LORVAVEX.PROCNASA.GLOBAL.CONFIG.ProjectCode),
                    CentralProjectCode = LORVAVEX.PROCNASA.GLOBAL.CONFIG.ProjectCode,
                    CentralProjectName = LORVAVEX.PROCNASA.GLOBAL.CONFIG.ProjectName,
                    Active = historicConfiguration.Active,
                    ExecutionType = (ExecutionType)historicConfiguration.ExecutionType,
                    ExecutionDay = historicConfiguration.DaysOfMonth[0],
                    ExecutionTime = historicConfiguration.ExecutionTime,
                    IsDefaultConfiguration = historicConfiguration.IsDefaultConfiguration,
                    ExecutedCorrectly = historicConfiguration.ExecutedCorrectly,
                    LastExecution = historicConfiguration.LastExecution,
                    Email = historicConfiguration.Email,
                    Projects = projects.ToArray()
                };

                return configuration;
            }
            catch (Exception ex)
            {
                Global.Funciones.Log("ConvertHistoricsConfigurationToWSObject: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Lookups retry only on exceptions: a null reply is accepted on the first attempt and
        /// returned as is. When all ten attempts throw, null is returned without logging.
        /// </summary>
        public CLS_HistoricalConfiguration_Info GetHistoricalConfigurationByLicense(string licence)
        {
            try
            {
                CLS_HistoricalConfiguration_Info res = null;
                Wcf.CLS_CustomChannelFactory<ISATProcessService> factoria = new Wcf.CLS_CustomChannelFactory<ISATProcessService>();
                WSHttpBinding binding = factoria.Endpoint.Binding as WSHttpBinding;
                binding.SendTimeout = TimeSpan.Parse("00:30:00");
                binding.CloseTimeout = TimeSpan.Parse("00:10:00");
                binding.OpenTimeout = TimeSpan.Parse("00:10:00");
                binding.MaxReceivedMessageSize = 5242880;

                int intentos = 10;
                while (intentos > 0)
                {
                    SATProcessServiceClient client = null;
                    try
                    {
                        client = new SATProcessServiceClient(binding, factoria.Endpoint.Address);
                        client.ClientCredentials.UserName.UserName = Credentials.Username;
                        client.ClientCredentials.UserName.Password = Credentials.Password;
                        res = client.GetHistoricalConfigurationByLicense(licence);
                        break;
                    }
                    catch
                    {
                        intentos--;
                        if (intentos > 0)
                        {
                            Thread.Sleep(5000);
                        }
                    }
                    finally
                    {
                        if (client != null && client.State == CommunicationState.Opened)
                        {
                            client.Close();
                        }
                    }
                }

                return res;
            }
            catch (Exception ex)
            {
                Global.Funciones.Log("GetHistoricalConfigurationByLicense: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Same as GetHistoricalConfigurationByLicense, narrowed to one project ID.
        /// </summary>
        public CLS_HistoricalConfiguration_Info GetHistoricalConfigurationByLicenseAndProjectID(string licence, int projectID)
        {
            try
            {
                CLS_HistoricalConfiguration_Info res = null;
                Wcf.CLS_CustomChannelFactory<ISATProcessService> factoria = new Wcf.CLS_CustomChannelFactory<ISATProcessService>();
                WSHttpBinding binding = factoria.Endpoint.Binding as WSHttpBinding;
                binding.SendTimeout = TimeSpan.Parse("00:30:00");
                binding.CloseTimeout = TimeSpan.Parse("00:10:00");
                binding.OpenTimeout = TimeSpan.Parse("00:10:00");
                binding.MaxReceivedMessageSize = 5242880;

                int intentos = 10;
                while (intentos > 0)
                {
                    SATProcessServiceClient client = null;
                    try
                    {
                        client = new SATProcessServiceClient(binding, factoria.Endpoint.Address);
                        client.ClientCredentials.UserName.UserName = Credentials.Username;
                        client.ClientCredentials.UserName.Password = Credentials.Password;
                        res = client.GetHistoricalConfigurationByLicenseAndProjectID(licence, projectID);
                        break;
                    }
                    catch
                    {
                        intentos--;
                        if (intentos > 0)
                        {
                            Thread.Sleep(5000);
                        }
                    }
                    finally
                    {
                        if (client != null && client.State == CommunicationState.Opened)
                        {
                            client.Close();
                        }
                    }
                }

                return res;
            }
            catch (Exception ex)
            {
                Global.Funciones.Log("GetHistoricalConfigurationByLicenseAndProjectID: " + ex.Message);
                return null;
            }
        }

        public CLS_ProjectConfiguration_Info GetProject(int projectId)
        {
            try
            {
                CLS_ProjectConfiguration_Info project = null;
                int intentos = 10;
                while (intentos > 0)
                {
                    // From here on, clients come from GetClient, which is called outside the inner
                    // try. An exception while building a client skips the remaining attempts and
                    // goes straight to the outer catch.
                    SATProcessServiceClient client = GetClient();
                    try
                    {
                        project = client.GetProject(projectId);
                        break;
                    }
                    catch
                    {
                        intentos--;
                        if (intentos > 0)
                        {
                            Thread.Sleep(5000);
                        }
                    }
                    finally
                    {
                        if (client != null && client.State == CommunicationState.Opened)
                        {
                            client.Close();
                        }
                    }
                }

                return project;
            }
            catch (Exception ex)
            {
                Global.Funciones.Log("GetProject: " + ex.Message);
                return null;
            }
        }

        public List<CLS_ProjectConfiguration_Info> GetProjects(int centralProjectId, bool onlyMonitored)
        {
            try
            {
                List<CLS_ProjectConfiguration_Info> registers = null;
                int intentos = 10;
                while (intentos > 0)
                {
                    SATProcessServiceClient client = GetClient();
                    try
                    {
                        // The array reply is copied into a List. A null reply stays null rather
                        // than becoming an empty list.
                        registers = client.GetProjects(centralProjectId, onlyMonitored)?.ToList();
                        break;
                    }
                    catch
                    {
                        intentos--;
                        if (intentos > 0)
                        {
                            Thread.Sleep(5000);
                        }
                    }
                    finally
                    {
                        if (client != null && client.State == CommunicationState.Opened)
                        {
                            client.Close();
                        }
                    }
                }

                return registers;
            }
            catch (Exception ex)
            {
                Global.Funciones.Log("GetProjects: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Same retry and null handling as GetProjects, for the service's GetProjectsInCentralWeb
        /// operation with only the central project ID.
        /// </summary>
        public List<CLS_ProjectConfiguration_Info> GetProjectsInCentralWeb(int centralProjectId)
        {
            try
            {
                List<CLS_ProjectConfiguration_Info> registers = null;
                int intentos = 10;
                while (intentos > 0)
                {
                    SATProcessServiceClient client = GetClient();
                    try
                    {
                        registers = client.GetProjectsInCentralWeb(centralProjectId)?.ToList();
                        break;
                    }
                    catch
                    {
                        intentos--;
                        if (intentos > 0)
                        {
                            Thread.Sleep(5000);
                        }
                    }
                    finally
                    {
                        if (client != null && client.State == CommunicationState.Opened)
                        {
                            client.Close();
                        }
                    }
                }

                return registers;
            }
            catch (Exception ex)
            {
                Global.Funciones.Log("GetProjectsInCentralWeb: " + ex.Message);
                return null;
            }
        }

        public int SaveProject(CLS_ProjectConfiguration_Info projectConfig)
        {
            // Declared outside the try so that whatever value was reached is returned both after
            // the loop and after an outer exception, which is only logged here.
            int id = 0;
            try
            {
                int intentos = 10;
                while (intentos > 0)
                {
                    SATProcessServiceClient client = GetClient();
                    try
                    {
                        id = client.SaveProject(projectConfig);
                        // A result of zero or less is retried. After ten such results, that last
                        // result is returned.
                        if (id <= 0)
                        {
                            throw new Exception("Error al intentar guardar registro");
                        }
                        break;
                    }
                    catch
                    {
                        intentos--;
                        if (intentos > 0)
                        {
                            Thread.Sleep(5000);
                        }
                    }
                    finally
                    {
                        if (client != null && client.State == CommunicationState.Opened)
                        {
                            client.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Global.Funciones.Log("SaveProject: " + ex.Message);
            }

            return id;
        }

        public bool SaveProjectInCentralWeb(CLS_ProjectConfiguration_Info projectConfig)
        {
            bool savedCorrectly = false;
            try
            {
                int intentos = 10;
                while (intentos > 0)
                {
                    SATProcessServiceClient client = GetClient();
                    try
                    {
                        savedCorrectly = client.SaveProjectInCentralWeb(projectConfig);
                        // A false reply counts as a failure and is retried. After ten of them, the
                        // method returns false.
                        if (!savedCorrectly)
                        {
                            throw new Exception("Error al intentar guardar registro");
                        }
                        break;
                    }
                    catch
                    {
                        intentos--;
                        if (intentos > 0)
                        {
                            Thread.Sleep(5000);
                        }
                    }
                    finally
                    {
                        if (client != null && client.State == CommunicationState.Opened)
                        {
                            client.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Global.Funciones.Log("SaveProjectInCentralWeb: " + ex.Message);
            }

            return savedCorrectly;
        }

        /// <summary>
        /// Unlike SaveProjectInCentralWeb, a false reply is accepted at once and returned; only
        /// exceptions are retried.
        /// </summary>
        public bool ChangeProjectMonitoringStatus(int projectId, bool status)
        {
            try
            {
                bool saveCorrectly = false;
                int intentos = 10;
                while (intentos > 0)
                {
                    SATProcessServiceClient client = GetClient();
                    try
                    {
                        saveCorrectly = client.ChangeProjectMonitoringStatus(projectId, status);
                        break;
                    }
                    catch
                    {
                        intentos--;
                        if (intentos > 0)
                        {
                            Thread.Sleep(5000);
                        }
                    }
                    finally
                    {
                        if (client != null && client.State == CommunicationState.Opened)
                        {
                            client.Close();
                        }
                    }
                }

                return saveCorrectly;
            }
            catch (Exception ex)
            {
                Global.Funciones.Log("ChangeProjectMonitoringStatus: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Both arguments are passed to the service unchanged. A result of zero or less is retried
        /// like an exception.
        /// </summary>
        public int SaveScheduledDocument(CLS_SchedulingDocument_Info scheduledDocument, CLS_DownloadCenterTemplateFields_Info downloadFields)
        {
            try
            {
                int association = 0;
                int intentos = 10;
                while (intentos > 0)
                {
                    SATProcessServiceClient client = GetClient();
                    try
                    {
                        association = client.SaveScheduledDocument(scheduledDocument, downloadFields);
                        if (association <= 0)
                        {
                            throw new Exception("Error al intentar guardar registro");
                        }
                        break;
                    }
                    catch
                    {
                        intentos--;
                        if (intentos > 0)
                        {
                            Thread.Sleep(5000);
                        }
                    }
                    finally
                    {
                        if (client != null && client.State == CommunicationState.Opened)
                        {
                            client.Close();
                        }
                    }
                }

                return association;
            }
            catch (Exception ex)
            {
                Global.Funciones.Log("SaveScheduledDocument: " + ex.Message);
                return 0;
            }
        }

        public int DeleteScheduledDocument(string scheduledKey, DateTime originalExecutionDate)
        {
            try
            {
                int res = 0;
                int intentos = 10;
                while (intentos > 0)
                {
                    SATProcessServiceClient client = GetClient();
                    try
                    {
                        res = client.DeleteScheduledDocument(scheduledKey, originalExecutionDate);
                        // Uses the same failure test as the save methods. Example: if the service
                        // returns 0 every time, ten calls are made with nine five-second pauses,
                        // and 0 is returned.
                        if (res <= 0)
                        {
                            throw new Exception("Error al intentar guardar registro");
                        }
                        break;
                    }
                    catch
                    {
                        intentos--;
                        if (intentos > 0)
                        {
                            Thread.Sleep(5000);
                        }
                    }
                    finally
                    {
                        if (client != null && client.State == CommunicationState.Opened)
                        {
                            client.Close();
                        }
                    }
                }

                return res;
            }
            catch (Exception ex)
            {
                Global.Funciones.Log("DeleteScheduledDocument: " + ex.Message);
                return 0;
            }
        }

        #region Methods Privates

        /// <summary>
        /// Applies the same binding settings as the inline setup in the earlier methods. The nested
        /// initializer fills the client's existing ClientCredentials.UserName object rather than
        /// replacing it.
        /// </summary>
        private SATProcessServiceClient GetClient()
        {
            Wcf.CLS_CustomChannelFactory<ISATProcessService> factoria = new Wcf.CLS_CustomChannelFactory<ISATProcessService>();
            WSHttpBinding binding = factoria.Endpoint.Binding as WSHttpBinding;
            binding.SendTimeout = TimeSpan.Parse("00:30:00");
            binding.CloseTimeout = TimeSpan.Parse("00:10:00");
            binding.OpenTimeout = TimeSpan.Parse("00:10:00");
            binding.MaxReceivedMessageSize = 5242880;

            var client = new SATProcessServiceClient(binding, factoria.Endpoint.Address)
            {
                ClientCredentials =
                {
                    UserName =
                    {
                        UserName = Credentials.Username,
                        Password = Credentials.Password
                    }
                }
            };

            return client;
        }

        #endregion

        #region Objects

        /// <summary>
        /// Plain holder for the username and password copied into each client. The values are not
        /// checked, so nulls are passed on as they are.
        /// </summary>
        public class ClientCredentials
        {
            public string Username { get; set; }
            public string Password { get; set; }
        }

        #endregion
    }
}
