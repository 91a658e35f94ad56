using System.Data;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// Reads Guardata's general configuration: the first live document of its book.
    /// </summary>
    public class CLS_GeneralConfigDAL : CLS_BookDataObject
    {
        public const string m_BookName = "gConfiguracionGeneral";

        public override string BookName
        {
            get { return m_BookName; }
        }

        /// <summary>
        /// Null when the book holds no document.
        /// </summary>
        public CLS_GeneralConfigInfo GetEntityObject()
        {
            // The filter is always true, so every document comes back. Only the first row is read,
            // and any later ones are ignored.
            DataTable table = Select("1 = 1");
            if (table.Rows.Count == 0)
                return null;
            DataRow row = table.Rows[0];
            // ImportSource is cast straight from the stored integer. A number outside the enum's
            // members still casts without error and reaches the caller as it is.
            return new CLS_GeneralConfigInfo
            {
                Id = GetInt(row, CLS_GeneralConfigInfo.FieldNames.Id),
                TipoFecha = GetText(row, CLS_GeneralConfigInfo.FieldNames.TipoFecha),
                LayoutToUse = GetInt(row, CLS_GeneralConfigInfo.FieldNames.LayoutToUse),
                ExportNameFormat = GetText(row, CLS_GeneralConfigInfo.FieldNames.ExportNameFormat),
                IDProyEspirit = GetText(row, CLS_GeneralConfigInfo.FieldNames.IDProyEspirit),
                ImportarEspirit = GetBool(row, CLS_GeneralConfigInfo.FieldNames.ImportarEspirit),
                MostrarImpuestos = GetBool(row, CLS_GeneralConfigInfo.FieldNames.MostrarImpuestos),
                MostrarImpuestosDet = GetBool(row, CLS_GeneralConfigInfo.FieldNames.MostrarImpuestosDet),
                MostrarImpuestosSum = GetBool(row, CLS_GeneralConfigInfo.FieldNames.MostrarImpuestosSum),
                TipoMigracion = GetInt(row, CLS_GeneralConfigInfo.FieldNames.TipoMigracion),
                ImportSource = (ImportSource)GetInt(row, CLS_GeneralConfigInfo.FieldNames.ImportSource)
            };
        }
    }
}
