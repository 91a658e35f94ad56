using System.Data;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69
{
    /// <summary>
    /// The company's clients and suppliers in the SAT's list of article 69 of the tax code
    /// (taxpayers with firm debts, cancelled, not located...), book Articulo69.
    /// </summary>
    public class CLS_Articulo69BAL : CLS_ArticuloListaBAL
    {
        public CLS_Articulo69BAL() : base(BookArticulo69, ColumnsArticulo69)
        {
        }

        protected override string Articulo
        {
            get { return "69"; }
        }

        public DataTable CreateDefaultResultTableStructureArticulo69()
        {
            return CreateResultTable("Articulo69");
        }

        public string GetPlantillaArticulo69(DataTable Lista)
        {
            return GetPlantilla(Lista);
        }

        protected override string GetPlantilla(DataTable Lista)
        {
            return GetPlantilla("RFC de sus clientes y proveedores en la lista del artículo 69 del CFF", Lista);
        }
    }
}
