namespace SATProcessCore.ProductsService
{
    /// <summary>
    /// A product of the products service: its name and its latest version.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    public class CLS_ProductoInfo
    {
        public string Nombre { get; set; }

        public string Version { get; set; }
    }
}
