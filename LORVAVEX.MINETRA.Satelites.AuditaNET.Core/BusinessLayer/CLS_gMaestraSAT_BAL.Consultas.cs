using System.Data;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// What the CFDI screens of AuditaNET read of a month: the summary of the BCI screen and the
    /// CFDI of a grouping (with their taxes by rate) for the imported CFDI screen.
    /// </summary>
    public partial class CLS_gMaestraSAT_BAL
    {
        /// <summary>
        /// The monthly summary the BCI screen (xANC110112) shows, by grouping and status.
        /// </summary>
        public DataTable GetResumenMensual_BCI(int Anio, int Mes, string Origen)
        {
            return new CLS_gMaestraSAT_DAL().GetResumenMensual_BCI(Anio, Mes, Origen);
        }

        /// <summary>
        /// The document of the grouping with that name (for example "Proveedores-pago-Sin
        /// clasificar") of the origin and type of CFDI given; the name when there is none, which
        /// usp_RPT_AuditaNet_ComprobantesImportados reads as the CFDI of that origin without one.
        /// </summary>
        public string ObtenerDatosID(string Grupo, string Origen, string TipoComprobante)
        {
            int Id = new CLS_gMaestraSAT_DAL().GetAgrupacionId(Grupo, Origen, TipoComprobante);
            return Id > 0 ? Id.ToString() : Grupo;
        }

        /// <summary>
        /// The CFDI of the month of the grouping and type given, with their amounts in pesos and
        /// their taxes by rate; Estatus 0 the current ones, 1 the cancelled, 2 both.
        /// </summary>
        public DataTable ObtenerDatosMaestraSAT(int Anio, string Mes, string IdGrupo, string TipoComprobante, int Estatus)
        {
            return new CLS_gMaestraSAT_DAL().GetComprobantesImportados(Anio, Mes, IdGrupo, TipoComprobante, Estatus);
        }
    }
}
