namespace SATProcessCore.EntityObjects.Enums
{
    /// <summary>
    /// State of the service or of one of its modules while an update is applied.
    /// </summary>
    public enum ProcessStatus
    {
        STOPED,
        UPDATE
    }
}
