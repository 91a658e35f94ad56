/*
 * Shared identifiers and defaults: GUID strings for the GUI, service and tray parts, default
 * ports, holders for the socket server and client, and notification sender and group names.
 */
using ServerZeroCore.Global;

namespace SATProcessCore.Global
{
    public static class GeneralProperties
    {
        #region AuditaNET
        public const string AuditaNETGUI_ID = "6a55630c-3de8-4c50-a809-068feec20faa";
        public const string AuditaNETService_ID = "73263e90-9c9d-43d3-a2f1-cda33ab3e6e6";
        public const string AuditaNETTray_ID = "ca7835cd-da36-4689-b4f8-a58d486c8563";
        public const int DefaultPort = 3578;

        /// <summary>
        /// Static holders with no initial value, so they are null until some caller assigns an
        /// instance.
        /// </summary>
        public static LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service.CLS_SocketServer SocketServer { get; set; }

        public static LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service.CLS_SocketClient SocketClient { get; set; }
        /// <summary>
        /// Unlike the other ports, this is a mutable static field rather than a const. Its value
        /// can be changed at runtime and is read at each use instead of being compiled into
        /// callers.
        /// </summary>
        public static int DefaultPortAuditaNET = 3600;
        #endregion

        #region ServerZero
        public const string ServerZeroGUI_ID = "f4511e68-5489-47c4-ba17-c520719d3150";
        public const string ServerZeroService_ID = "73263e90-9c9d-43d3-a2f1-cda33ab3e6e6";
        public const string ServerZeroTray_ID = "6c959444-97b6-4ff5-aed1-c99302e9132e";
        public const int DefaultPortServerZero = 3578;
        #endregion

        #region Notifications
        public const string DefaultNotificationSender = "notificaciones@mail.example";
        public const string DefaultNotificationGroup = "Notificaciones";
        public const string DefaultNotificationGroupHistoricals = "Notificaciones_Históricos";
        public const string DefaultNotificationGroupDownloadCenter = "Notificaciones_Centro_Descargas";
        #endregion
    }
}
