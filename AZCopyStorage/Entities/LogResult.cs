using AZCopyStorage.Enums;

namespace AZCopyStorage.Entities
{
    /// <summary>
    /// What the last azcopy job reported: its final status and the text it wrote.
    /// </summary>
    public class LogResult
    {
        public FinalJobStatusEnum FinalJobStatus { get; set; }
        public string Output { get; set; }
    }
}
