// Stand-in for SAT's mass-download web services: signature check of the authentication request.
using System.Security.Cryptography.Xml;
using System.Xml;

namespace SATDescargaMasiva
{
    /// <summary>
    /// SignedXml that finds the elements a reference names by their wsu:Id attribute.
    /// </summary>
    internal class WsuSignedXml : SignedXml
    {
        public const string Wsu = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";

        public WsuSignedXml(XmlDocument document) : base(document)
        {
        }

        public override XmlElement GetIdElement(XmlDocument document, string idValue)
        {
            foreach (XmlElement element in document.GetElementsByTagName("*"))
            {
                if (element.GetAttribute("Id", Wsu) == idValue) { return element; }
            }
            return base.GetIdElement(document, idValue);
        }
    }
}
