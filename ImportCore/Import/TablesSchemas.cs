using System;
using System.Data;

namespace ImportCore.Import
{
    /// <summary>
    /// The tables an import hands back: the master rows it saved (gMaestra), its log (gBitacora)
    /// and the result of each CFDI (ResumenImport).
    /// </summary>
    public static class TablesSchemas
    {
        /// <summary>
        /// Rows are added by position in CLS_ImportarCFDIv2.AddMaestra, so any change to this order
        /// must be made there too.
        /// </summary>
        public static DataTable gMaestra()
        {
            return Create("gMaestra", "NUM_DOC", "UUID", "FechaFacturacion", "FechaTimbrado", "IsValid", "Origen", "Serie", "Folio", "RFCEmisor", "RFCReceptor",
                "RazonSocialEmisor", "RazonSocialReceptor", "Subtotal", "Iva", "Total", "Xml", "TipoComprobante", "Anio", "Mes", "Moneda", "TipoCambio",
                "Sucursal", "Version", "FormaDePago", "MetodoDePago");
        }

        public static DataTable gBitacora()
        {
            DataTable table = Create("gBitacora", "NUM_DOC", "FileName", "FullFileName", "UUID");
            // Only IdgMaestra is typed int; every other column of these tables is a string, so
            // numbers and dates arrive as text.
            table.Columns.Add("IdgMaestra", typeof(int));
            return table;
        }

        public static DataTable ResumenImport()
        {
            return Create("ResumenImport", "UUID", "FileName", "Resultado");
        }

        private static DataTable Create(string Name, params string[] Columns)
        {
            DataTable table = new DataTable(Name);
            foreach (string column in Columns)
            {
                table.Columns.Add(column, typeof(string));
            }
            return table;
        }
    }
}
