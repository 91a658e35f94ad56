/*
 * Connects this service to a ServerZero server for monitoring. The constructor builds the client
 * identity and subscribes both event handlers. Connect copies Alias into the client info before
 * connecting. Connection events update IsConnected and log the change. Status requests get an OK
 * response, and Execute requests described as EXECUTE_TASK run ExecuteTask on a new thread.
 */
using LORVAVEX.PROCNASA.BusinessLayer;
using SATProcessCore.Properties;
using System;
using System.Diagnostics;
using System.Threading;
using SATProcessCore.Global;
using ServerZeroCore.BusinessLayer;
using SATProcessCore.EntityObjects.Enums;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    using Funciones = SATProcessCore.Global.Funciones;
    public class CLS_SocketClient
    {
        private CLS_ServerZeroClient client;

        public string HostName { get; set; } = string.Empty;
        public bool IsConnected { get; private set; }
        public int Port { get; set; }
        public string Alias { get; set; }
        public CLS_SocketServer Server { get; set; }

        public CLS_SocketClient()
        {
            
            // Alias is read while the constructor runs, before any caller can set it, so it starts
            // null here; Connect overwrites it with the current value.
            var clientInfo = new CLS_ServerZeroClient.Client_Info
            {
                Id = "73263e90-9c9d-43d3-a2f1-cda33ab3e6e6",
                Module = Resources.AssemblyName,
                Name = "ServerZeroService",
                Description = Resources.AssemblyDescription,
                Alias = Alias
            };

            client = new CLS_ServerZeroClient(clientInfo);

            client.OnServerZeroConnection += Client_OnServerZeroConnection;
            client.OnResquest += Client_OnResquest;
            
        }

        public void Connect()
        {
            client.ClientInfo.Alias = Alias;
            client.Connect(HostName, Port, 1000);
        }

        public void Disconnect()
        {
            client.Disconnect();
            // IsConnected is cleared right away, without waiting for the connection event to
            // report the disconnect.
            IsConnected = false;
        }

        private void Client_OnServerZeroConnection(CLS_ServerZeroClient.ConnectionStatus e)
        {
            IsConnected = e.IsConnected;
            if (e.IsConnected)
            {
                Funciones.Log("Conectado para monitoreo.", EventLogEntryType.Information, 0);
            } else
            {
                Funciones.Log("Desconectado de monitoreo.", EventLogEntryType.Warning, 0);
            }
        }

        /// <summary>
        /// Only exceptions raised while dispatching are logged here. Exceptions thrown inside the
        /// started thread are not caught by this handler.
        /// </summary>
        private void Client_OnResquest(CLS_ServerZeroClient sender, CLS_ServerZeroClient.Request e)
        {
            try
            {
                switch (e.ResquestType)
                {
                    case CLS_ServerZeroClient.eRequestType.Status:
                        SendStatus(e);
                        break;
                    case CLS_ServerZeroClient.eRequestType.Execute:
                        if (e.Description == "EXECUTE_TASK")
                        {
                            // Runs the task on its own thread so the request handler returns
                            // without waiting for it.
                            Thread thread = new Thread(() => {
                                ExecuteTask(e);
                            });
                            thread.Start();
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                Funciones.Log($"Monitoreo_OnRequest: {ex.Message}");
            }
        }

        private void SendStatus(CLS_ServerZeroClient.Request request)
        {
            // The response is created with the request's Id so the server can match the reply to
            // its request.
            var response = new CLS_ServerZeroClient.Response(request.Id);
            response.OK = true;
            response.Description = "El servicio de ServerZero se encuentra en ejecución";
            client.SendResponse(response);
        }

        private void ExecuteTask(CLS_ServerZeroClient.Request request)
        {
        }
    }
}
