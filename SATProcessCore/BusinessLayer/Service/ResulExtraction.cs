namespace SATProcessCore.BusinessLayer.Service
{
    /// <summary>
    /// Outcome of extracting a request's packages.
    /// </summary>
    public class ResulExtraction : ResultProcess
    {
        public ResulExtraction(string Code, eTypeResult Result, string Message = "") : base(Code, Result, Message)
        {
        }
    }
}
