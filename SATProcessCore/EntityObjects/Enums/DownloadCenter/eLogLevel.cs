namespace SATProcessCore.EntityObjects.Enums.DownloadCenter
{
    /// <summary>
    /// A quién se muestra un registro de bitácora: al usuario, a soporte o a ambos.
    /// </summary>
    public enum eLogLevel
    {
        User = 0,
        Support = 1,
        UserAndSupport = 2
    }
}
