using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using AZCopyStorage.Entities;
using AZCopyStorage.Enums;

namespace AZCopyStorage
{
    /// <summary>
    /// Runs Microsoft's azcopy tool (the executable at the path given) to send whole folders to a
    /// blob container, and reads how its last job ended.
    /// </summary>
    public class AzCopyManager
    {
        private readonly string AzCopyPath;
        private LogResult LastResult = new LogResult { FinalJobStatus = FinalJobStatusEnum.Error, Output = string.Empty };

        /// <summary>
        /// Throws when the tool is not at AzCopyPath.
        /// </summary>
        public AzCopyManager(string AzCopyPath)
        {
            if (string.IsNullOrWhiteSpace(AzCopyPath) || !File.Exists(AzCopyPath))
            {
                throw new FileNotFoundException("No se encontró azcopy.", AzCopyPath);
            }
            this.AzCopyPath = AzCopyPath;
        }

        /// <summary>
        /// Copies every file under sourcePath to destinationUri (a container folder), authorised
        /// by SasToken; files already there with the same content are skipped.
        /// </summary>
        public Task UploadDirectoryAsync(string sourcePath, string destinationUri, string SasToken)
        {
            return Task.Run(() =>
            {
                string Source = Path.Combine(sourcePath, "*");
                string Destination = destinationUri.TrimEnd('/') + "/?" + SasToken;
                ProcessStartInfo Info = new ProcessStartInfo(AzCopyPath, string.Format("copy \"{0}\" \"{1}\" --recursive --overwrite=ifSourceNewer", Source, Destination))
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                };
                StringBuilder Output = new StringBuilder();
                using (Process AzCopy = Process.Start(Info))
                {
                    Output.Append(AzCopy.StandardOutput.ReadToEnd());
                    Output.Append(AzCopy.StandardError.ReadToEnd());
                    AzCopy.WaitForExit();
                }
                LastResult = new LogResult { Output = Output.ToString(), FinalJobStatus = ParseFinalJobStatus(Output.ToString()) };
            });
        }

        public LogResult GetLogResult()
        {
            return LastResult;
        }

        /// <summary>
        /// azcopy ends its summary with "Final Job Status: Completed", "CompletedWithSkipped",
        /// "CompletedWithErrors", "Failed" or "Cancelled".
        /// </summary>
        public static FinalJobStatusEnum ParseFinalJobStatus(string Output)
        {
            const string Marker = "Final Job Status:";
            int Index = (Output ?? string.Empty).LastIndexOf(Marker, StringComparison.OrdinalIgnoreCase);
            if (Index < 0) return FinalJobStatusEnum.Error;
            string Status = Output.Substring(Index + Marker.Length).Trim().Split('\r', '\n')[0].Trim();
            if (Status.Equals("Completed", StringComparison.OrdinalIgnoreCase)) return FinalJobStatusEnum.Success;
            if (Status.Equals("CompletedWithSkipped", StringComparison.OrdinalIgnoreCase)) return FinalJobStatusEnum.Exists;
            return FinalJobStatusEnum.Error;
        }
    }
}
