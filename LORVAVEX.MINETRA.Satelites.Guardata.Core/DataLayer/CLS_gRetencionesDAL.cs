using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The taxes withheld by the CFDI (book gRetenciones).
    /// </summary>
    public class CLS_gRetencionesDAL : CLS_BookDataObject
    {
        public const string m_BookName = "gRetenciones";

        public override string BookName
        {
            get { return m_BookName; }
        }

        public int Insert(CLS_gRetencionesInfo Info)
        {
            // One withheld tax per row, tied to its CFDI by IdgMaestra, with Local stored as a
            // logical field. Info must not be null, since its members are read without a check.
            return Insert(new List<CLS_FieldValues>
            {
                Number("IdgMaestra", Info.IdgMaestra),
                Text("Impuesto", Info.Impuesto),
                Number("TasaOCuota", Info.TasaOCuota),
                Number("Importe", Info.Importe),
                Logic("Local", Info.Local)
            });
        }
    }
}
