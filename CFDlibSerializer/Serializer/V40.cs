using System.IO;
using System.Xml.Serialization;
using CFDlibSerializer.Entities.Cfd40;

namespace CFDlibSerializer.Serializer
{
    /// <summary>
    /// Lectura de comprobantes CFDI version 4.0
    /// </summary>
    public static class V40
    {
        public static Comprobante Deserialize(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                // A new XmlSerializer is built on each call; malformed XML throws
                // InvalidOperationException wrapping the parse error.
                return (Comprobante)new XmlSerializer(typeof(Comprobante)).Deserialize(reader);
            }
        }
    }
}
