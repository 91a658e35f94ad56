using System.Collections.Generic;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The companies of a multi-company import (book gComCon: RFC, Servidor, Usuario, Password,
    /// BaseDatos).
    /// </summary>
    public class CLS_ComConDAL : CLS_BookDataObject
    {
        public const string m_BookName = "gComCon";

        public override string BookName
        {
            get { return m_BookName; }
        }

        public List<CLS_CompConInfo> GetEntityObjects()
        {
            // Every document of the book becomes one company, and each row's server, user,
            // password and database are joined into one connection string. An empty book gives an
            // empty list.
            return Select("1 = 1").Rows.Cast<DataRow>().Select(Row => new CLS_CompConInfo
            {
                Id = GetInt(Row, "NUM_DOC"),
                RFC = GetText(Row, "RFC"),
                Conn = SqlHelper.BuildSQLConnectionString(GetText(Row, "Servidor"), GetText(Row, "Usuario"), GetText(Row, "Password"), GetText(Row, "BaseDatos"))
            }).ToList();
        }
    }
}
