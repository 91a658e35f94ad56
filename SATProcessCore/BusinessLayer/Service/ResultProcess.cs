namespace SATProcessCore.BusinessLayer.Service
{
    /// <summary>
    /// Outcome of a step; also built from any other outcome to read its code and message.
    /// </summary>
    public class ResultProcess : IResult
    {
        public string Code { get; set; }
        public eTypeResult Result { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// An outcome not known yet: failed, with no code.
        /// </summary>
        public ResultProcess() : this(string.Empty, eTypeResult.Failed)
        {
        }

        public ResultProcess(string Code, eTypeResult Result, string Message = "")
        {
            this.Code = Code;
            this.Result = Result;
            this.Message = Message;
        }

        /// <summary>
        /// A copy of Result; a null result reads as an exception (999).
        /// </summary>
        public ResultProcess(IResult Result)
            : this(Result?.Code ?? "999", Result?.Result ?? eTypeResult.Failed, Result?.Message ?? string.Empty)
        {
        }
    }
}
