/*
 * Carries the same five values as DownloadDocumentResult, but its constructor makes the message
 * and data optional.
 */
using System;

namespace SATProcessCore.EntityObjects.DownloadCenter
{
    public class DownloadResult
    {
        public int ScheduledDocumentId { get; set; }
        public int ProjectId { get; set; }
        public Boolean Result { get; set; }
        public string Message { get; set; }
        public string Data { get; set; }

        public DownloadResult() { }

        /// <summary>
        /// message and data default to null, so a caller can pass just the ids and the outcome.
        /// </summary>
        public DownloadResult(int scheduledDocumentId, int projectId, bool result, string message = null, string data = null)
        {
            ScheduledDocumentId = scheduledDocumentId;
            ProjectId = projectId;
            Result = result;
            Message = message;
            Data = data;
        }
    }
}
