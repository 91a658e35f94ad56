/// <summary>
/// Log file name and maximum size, defaulting to logger.txt and 10 × 1024 × 1024 = 10,485,760
/// bytes.
/// </summary>
public class LoggerConfiguration
{
    public string LogFileName { get; set; } = "logger.txt";
    public long MaxFileSizeBytes { get; set; } = 10 * 1024 * 1024;
}
