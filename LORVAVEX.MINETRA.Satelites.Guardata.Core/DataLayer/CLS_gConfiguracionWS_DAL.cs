using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The web service's configuration: the first live document of the book gConfiguracionWS.
    /// </summary>
    public class CLS_gConfiguracionWS_DAL : CLS_BookDataObject
    {
        public const string m_BookName = "gConfiguracionWS";

        public override string BookName
        {
            get { return m_BookName; }
        }

        /// <summary>
        /// Null when there is none.
        /// </summary>
        public CLS_gConfiguracionWS_Info GetEntityObject()
        {
            DataTable table = Select("1 = 1");
            if (table.Rows.Count == 0)
                return null;
            DataRow row = table.Rows[0];
            return new CLS_gConfiguracionWS_Info
            {
                Id = GetInt(row, "NUM_DOC"),
                URL = GetText(row, "URL"),
                UserName = GetText(row, "UserName"),
                Password = GetText(row, "Password"),
                wsSing = GetText(row, "wsSing"),
                wsOption = GetText(row, "wsOption")
            };
        }

        /// <summary>
        /// Adds the configuration (Id 0) or writes it on its document; returns its Id.
        /// </summary>
        public int Save(CLS_gConfiguracionWS_Info Info)
        {
            List<CLS_FieldValues> fields = new List<CLS_FieldValues>
            {
                Text("URL", Info.URL), Text("UserName", Info.UserName), Text("Password", Info.Password), Text("wsSing", Info.wsSing), Text("wsOption", Info.wsOption)
            };
            if (Info.Id > 0)
            {
                Update(fields, Info.Id);
                return Info.Id;
            }
            Info.Id = Insert(fields);
            return Info.Id;
        }
    }
}
