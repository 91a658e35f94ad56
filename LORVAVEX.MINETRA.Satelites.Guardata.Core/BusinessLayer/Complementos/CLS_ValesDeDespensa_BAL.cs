using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos
{
    /// <summary>
    /// The book of the food vouchers complement (valesdedespensa) of the CFDI: its header
    /// (CLS_ValesDeDespensa_Info) with the fields of each voucher (CLS_ValesDeDespensaDET_Info) as
    /// its detail.
    /// </summary>
    public class CLS_ValesDeDespensa_BAL
    {
        public const string BookName = "ValesDeDespensa";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            CLS_BookStructure Book = CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Complemento de vales de despensa",
                "UUID:TEXTO:36", "version:NUMERO", "tipoOperacion", "registroPatronal", "numeroDeCuenta", "total:NUMERO");
            foreach (var Field in CLS_BookStructureBuilder.GetFields("identificador", "fecha:FECHA", "rfc", "curp", "nombre:TEXTO:500", "numSeguridadSocial", "importe:NUMERO"))
            {
                Field.SectionType = 'D';
                Book.Template.Fields.Add(Field);
            }
            return Book;
        }
    }
}
