/*
 * Carries the outcome of handling one scheduled document for one project: a success flag, a
 * message and a data string.
 */
using System;

namespace SATProcessCore.EntityObjects.DownloadCenter
{
    public class DownloadDocumentResult
    {
        public int ScheduledDocumentId { get; set; }
        public int ProjectId { get; set; }
        public Boolean Result { get; set; }
        public string Message { get; set; }
        public string Data { get; set; }

        public DownloadDocumentResult() { }

         /// <summary>
         /// Sets all five properties in one call; unlike in DownloadResult, message and data have
         /// no defaults here.
         /// </summary>
         public DownloadDocumentResult(int scheduledDocumentId, int projectId, bool result, string message, string data)
        {
            ScheduledDocumentId = scheduledDocumentId;
            ProjectId = projectId;
            Result = result;
            Message = message;
            Data = data;
        }
    }
}
