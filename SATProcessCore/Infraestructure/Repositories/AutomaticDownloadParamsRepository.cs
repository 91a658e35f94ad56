/*
 * Repository for automatic download parameters that takes all of its behavior from
 * DefaultCrudConsoft. The constructor only passes on the book name and the optional connection
 * string.
 */
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.BusinessLayer.Connections.Consoft;
using SATProcessCore.Infraestructure.Database.ConsoftDB;
using static LORVAVEX.PROCNASA.BusinessLayer.Connections.Consoft.Connections;

namespace SATProcessCore.Infraestructure.Repositories
{
    public class AutomaticDownloadParamsRepository : DefaultCrudConsoft
    {
        public AutomaticDownloadParamsRepository(string bookName, string connectionString = "")
            :base(bookName, connectionString)
        {
        }
    }
}
