using System.Collections.Generic;

namespace SATProcessCore.BusinessLayer.Service
{
    /// <summary>
    /// Outcome of a package download, with the zip files it left.
    /// </summary>
    public class ResultDonwload : ResultProcess
    {
        public List<string> FilesDownload { get; set; } = new List<string>();

        public ResultDonwload(string Code, eTypeResult Result, string Message = "") : base(Code, Result, Message)
        {
        }
    }
}
