using System.Collections.Generic;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The companies of a multi-company import and their databases.
    /// </summary>
    public class CLS_ComConBAL
    {
        private readonly CLS_ComConDAL ComConDAL = new CLS_ComConDAL();

        public string ConnectionString
        {
            get { return ComConDAL.ConnectionString; }
            set { ComConDAL.ConnectionString = value; }
        }

        public List<CLS_CompConInfo> GetEntityObjects()
        {
            return ComConDAL.GetEntityObjects();
        }

        /// <summary>
        /// The companies' connections book (gComCon): the database of each RFC.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_ComConDAL.m_BookName, "Conexiones de las empresas", "RFC", "Servidor", "BaseDatos", "Usuario", "Password");
        }
    }
}
