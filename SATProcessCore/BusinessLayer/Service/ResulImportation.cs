namespace SATProcessCore.BusinessLayer.Service
{
    /// <summary>
    /// Outcome of importing a request's invoices; Message holds the import's detail on failure.
    /// </summary>
    public class ResulImportation : ResultProcess
    {
        public ResulImportation(string Code, eTypeResult Result, string Message = "") : base(Code, Result, Message)
        {
        }
    }
}
