using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// A field of the CFDI (XML, XMLName, PDF, PDFName, Fecha, Procesado) and the column of the
    /// external table that holds it.
    /// </summary>
    public class CLS_ExternalTable_InfoBindingFieldsField
    {
        [XmlAttribute]
        public string FieldName { get; set; }
        [XmlAttribute]
        public string BindingFieldName { get; set; }
    }
}
