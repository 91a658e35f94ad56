using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The book of the data of the SAT viewers (the CFDI that SAT's portal shows for each period),
    /// the rows the viewers' reports total. Nothing in Guardata writes it yet: its fields are the
    /// plainest its name implies. Its table is VisoresSATData_ENC, which AuditaNET's IVA empties.
    /// </summary>
    public class CLS_VisoresSATDataBAL
    {
        public const string BookName = "VisoresSATData";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.BuildWithTable(AssemblyName, BookName, BookName + "_ENC", "Datos de los visores del SAT",
                "RFC", "Anio:NUMERO", "Mes:NUMERO", "Origen", "TipoComprobante", "UUID:TEXTO:36",
                "RFCEmisor", "RFCReceptor", "FechaEmision:FECHA", "Subtotal:NUMERO", "Descuento:NUMERO",
                "Iva:NUMERO", "Total:NUMERO", "Estatus", "FechaActualizacion:FECHA");
        }
    }
}
