namespace AZCopyStorage.Enums
{
    /// <summary>
    /// How an azcopy job ended: every file sent, every file already there (skipped), or not all
    /// sent.
    /// </summary>
    public enum FinalJobStatusEnum
    {
        Error = 0,
        Success = 1,
        Exists = 2
    }
}
