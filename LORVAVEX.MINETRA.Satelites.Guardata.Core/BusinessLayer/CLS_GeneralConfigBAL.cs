using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// Guardata's general configuration.
    /// </summary>
    public class CLS_GeneralConfigBAL
    {
        private readonly CLS_GeneralConfigDAL GeneralConfigDAL = new CLS_GeneralConfigDAL();

        public string ConnectionString
        {
            get { return GeneralConfigDAL.ConnectionString; }
            set { GeneralConfigDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Null when the project has none yet.
        /// </summary>
        public CLS_GeneralConfigInfo GetGeneralConfig()
        {
            return GeneralConfigDAL.GetEntityObject();
        }

        /// <summary>
        /// The general configuration's book (gConfiguracionGeneral): one document with the date a
        /// CFDI is booked by, the layout of the text import and the format of exported names.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_GeneralConfigDAL.m_BookName, "Configuracion general",
                CLS_GeneralConfigInfo.FieldNames.TipoFecha, CLS_GeneralConfigInfo.FieldNames.LayoutToUse + ":NUMERO", CLS_GeneralConfigInfo.FieldNames.ExportNameFormat + ":TEXTO:255");
        }

        /// <summary>
        /// Adds the configuration's document when there is none: CFDI booked by their stamping
        /// date, the first layout, no export name format.
        /// </summary>
        public void FillDefaulDataBase()
        {
            if (GeneralConfigDAL.GetEntityObject() == null)
                new CLS_AdditionalComponentsDAL { ConnectionString = ConnectionString }.AddIfMissing(CLS_GeneralConfigDAL.m_BookName, new Dictionary<string, string>
                {
                    { CLS_GeneralConfigInfo.FieldNames.TipoFecha, "Fecha de Timbrado" }, { CLS_GeneralConfigInfo.FieldNames.LayoutToUse, "0" }
                });
        }
    }
}
