using System.Data;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69
{
    /// <summary>
    /// The company's clients and suppliers in the SAT's list of article 69-B of the tax code
    /// (taxpayers presumed to invoice non-existent operations), book Articulo69B.
    /// </summary>
    public class CLS_Articulo69B_BAL : CLS_ArticuloListaBAL
    {
        public CLS_Articulo69B_BAL() : base(BookArticulo69B, ColumnsArticulo69B)
        {
        }

        protected override string Articulo
        {
            get { return "69B"; }
        }

        public DataTable CreateDefaultResultTableStructureArticulo69B()
        {
            return CreateResultTable("Articulo69B");
        }

        public string GetPlantillaArticulo69B(DataTable Lista)
        {
            return GetPlantilla(Lista);
        }

        protected override string GetPlantilla(DataTable Lista)
        {
            return GetPlantilla("RFC de sus clientes y proveedores en la lista del artículo 69-B del CFF", Lista);
        }
    }
}
