namespace SATProcessCore.BusinessLayer.Service
{
    /// <summary>
    /// Outcome of a step of a SAT request: the request's status code (5000 success, 1xxx the
    /// engine's own failures, 999 an exception), its kind and a message.
    /// </summary>
    public interface IResult
    {
        string Code { get; set; }
        eTypeResult Result { get; set; }
        string Message { get; set; }
    }
}
