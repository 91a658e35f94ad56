namespace SATProcessCore.BusinessLayer.Service
{
    /// <summary>
    /// Whether a download, extraction or import step succeeded.
    /// </summary>
    public enum eTypeResult
    {
        Successful = 0,
        Failed = 1
    }
}
