using System;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>
    /// A line (valesdedespensa:Concepto) of the food-voucher complement: the employee and amount.
    /// </summary>
    public class CLS_ValesDeDespensaDET_Info
    {
        public string identificador { get; set; }
        public DateTime fecha { get; set; }
        public string rfc { get; set; }
        public string curp { get; set; }
        public string nombre { get; set; }
        public string numSeguridadSocial { get; set; }
        public double importe { get; set; }
    }
}
