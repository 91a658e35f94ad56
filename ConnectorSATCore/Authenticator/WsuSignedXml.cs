using System.Security.Cryptography.Xml;
using System.Xml;

namespace ConnectorSATCore.Authenticator
{
    /// <summary>
    /// SignedXml that also finds the elements a reference names by their wsu:Id attribute, as the
    /// WS-Security timestamp is named.
    /// </summary>
    internal class WsuSignedXml : SignedXml
    {
        private const string Wsu = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";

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
