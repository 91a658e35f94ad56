using SATProcessCore.EntityObjects;

namespace SATProcessCore.BusinessLayer.Interfaces
{
    /// <summary>
    /// The dictionary that turns the errors of the download center into the descriptions shown to
    /// the user.
    /// </summary>
    public interface IExceptionsDictionary
    {
        CLS_ExceptionsDictionary_Info GetEntityObjectByCode(string code);
        int Save(CLS_ExceptionsDictionary_Info info);
    }
}
