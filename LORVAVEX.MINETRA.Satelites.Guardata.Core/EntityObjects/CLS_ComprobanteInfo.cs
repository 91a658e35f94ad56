namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// The text of a CFDI as it is being prepared for reading: the XML is loaded into CFDXML and
    /// the CLS_IoXMLBAL helpers strip or keep nodes on it in place.
    /// </summary>
    public class CLS_ComprobanteInfo
    {
        public string CFDXML { get; set; }
    }
}
