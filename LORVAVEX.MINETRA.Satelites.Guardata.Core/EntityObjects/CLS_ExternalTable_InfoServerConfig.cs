using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// A server and table the CFDI are imported from, by Id and Key.
    /// </summary>
    public class CLS_ExternalTable_InfoServerConfig
    {
        [XmlAttribute]
        public int Id { get; set; }
        [XmlAttribute]
        public string Key { get; set; }
        public string Server { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string DataBaseName { get; set; }
        public string TableName { get; set; }
    }
}
