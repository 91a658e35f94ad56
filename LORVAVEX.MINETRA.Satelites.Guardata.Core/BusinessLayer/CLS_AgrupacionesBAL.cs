using System.Collections.Generic;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The classifications the CFDI are grouped under.
    /// </summary>
    public class CLS_AgrupacionesBAL
    {
        private readonly CLS_AgrupacionesDAL AgrupacionesDAL = new CLS_AgrupacionesDAL();

        public string ConnectionString
        {
            get { return AgrupacionesDAL.ConnectionString; }
            set { AgrupacionesDAL.ConnectionString = value; }
        }

        public virtual List<CLS_AgrupacionesInfo> GetEntityObjects()
        {
            return AgrupacionesDAL.GetEntityObjects();
        }

        /// <summary>
        /// Null when there is none.
        /// </summary>
        public virtual CLS_AgrupacionesInfo GetEntityObjects(int Id)
        {
            return AgrupacionesDAL.GetEntityObject(Id);
        }

        /// <summary>
        /// The classifications' book (gAgrupaciones, name in DESCRIPCION, and the origin and type of
        /// CFDI they group, which the advanced search reads).
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_AgrupacionesDAL.m_BookName, "Clasificaciones de los comprobantes", "DESCRIPCION:TEXTO:255", "Origen", "TipoComprobante");
        }

        /// <summary>
        /// Adds the classification the CFDI take when none is chosen (General) when it is missing.
        /// </summary>
        public void FillDefaulDataBase()
        {
            new CLS_AdditionalComponentsDAL { ConnectionString = ConnectionString }.AddIfMissing(CLS_AgrupacionesDAL.m_BookName, new Dictionary<string, string> { { "DESCRIPCION", "General" } });
        }
    }
}
