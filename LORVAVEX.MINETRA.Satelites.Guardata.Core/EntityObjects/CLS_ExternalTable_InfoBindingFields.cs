using System.Collections.Generic;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// The columns of the table of a server configuration (ConfigId and ConfigKey) that hold the
    /// CFDI's fields.
    /// </summary>
    public class CLS_ExternalTable_InfoBindingFields
    {
        [XmlAttribute]
        public int ConfigId { get; set; }
        [XmlAttribute]
        public string ConfigKey { get; set; }
        [XmlElement("Field")]
        public List<CLS_ExternalTable_InfoBindingFieldsField> Field { get; set; } = new List<CLS_ExternalTable_InfoBindingFieldsField>();
    }
}
