namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    /// <summary>
    /// The server end that a CLS_SocketClient belongs to (CLS_SocketClient.Server,
    /// GeneralProperties.SocketServer). The service names it but never starts one, so it holds
    /// nothing.
    /// </summary>
    public class CLS_SocketServer
    {
    }
}
