using System.Collections.Generic;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The taxes of each line of the invoices.
    /// </summary>
    public class CLS_ImpuestoProducto_BAL
    {
        private readonly CLS_ImpuestoProducto_DAL ImpuestoProductoDAL = new CLS_ImpuestoProducto_DAL();
        private readonly Dictionary<CLS_ImpuestoProducto_Info, int> Comprobantes = new Dictionary<CLS_ImpuestoProducto_Info, int>();

        public string ConnectionString
        {
            get { return ImpuestoProductoDAL.ConnectionString; }
            set { ImpuestoProductoDAL.ConnectionString = value; }
        }

        /// <summary>
        /// The taxes of the lines of the invoice IdComprobante, as SaveList saves them.
        /// </summary>
        public List<CLS_ImpuestoProducto_Info> GetImpuestos(int IdComprobante, CLS_gComprobanteInfo gComprobanteInfo)
        {
            List<CLS_ImpuestoProducto_Info> impuestos = (gComprobanteInfo.Detalle ?? new List<CLS_gComprobanteDetalleInfo>())
                .SelectMany(x => x.Impuesto ?? new List<CLS_ImpuestoProducto_Info>()).ToList();
            impuestos.ForEach(x => Comprobantes[x] = IdComprobante);
            return impuestos;
        }

        /// <summary>
        /// Saves the taxes GetImpuestos gave, each under its invoice.
        /// </summary>
        public void SaveList(List<CLS_ImpuestoProducto_Info> Impuestos)
        {
            foreach (CLS_ImpuestoProducto_Info impuesto in Impuestos)
            {
                int idComprobante;
                ImpuestoProductoDAL.Insert(Comprobantes.TryGetValue(impuesto, out idComprobante) ? idComprobante : 0, impuesto);
            }
        }

        /// <summary>
        /// The taxes of each invoice line (gImpuestoProducto, IdComprobante the line), with the
        /// fields CLS_ImpuestoProducto_DAL writes.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_ImpuestoProducto_DAL.m_BookName, "Impuestos de los conceptos",
                "IdComprobante:NUMERO:10", "Tipo", "Base:NUMERO", "Impuesto", "TipoFactor", "TasaOCuota:NUMERO", "Importe:NUMERO");
        }
    }
}
