using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The taxes transferred by the CFDI (book gTraslados).
    /// </summary>
    public class CLS_gTrasladosDAL : CLS_BookDataObject
    {
        public const string m_BookName = "gTraslados";

        public override string BookName
        {
            get { return m_BookName; }
        }

        public int Insert(CLS_gTrasladosInfo Info)
        {
            // One transferred tax per row, tied to its CFDI by IdgMaestra. Unlike a withholding,
            // it also stores TipoFactor. Info must not be null.
            return Insert(new List<CLS_FieldValues>
            {
                Number("IdgMaestra", Info.IdgMaestra),
                Text("Impuesto", Info.Impuesto),
                Text("TipoFactor", Info.TipoFactor),
                Number("TasaOCuota", Info.TasaOCuota),
                Number("Importe", Info.Importe),
                Logic("Local", Info.Local)
            });
        }
    }
}
