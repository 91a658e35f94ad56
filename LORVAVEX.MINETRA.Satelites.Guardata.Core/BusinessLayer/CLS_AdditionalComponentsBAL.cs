using System.Collections.Generic;
using System.Linq;
using System.Xml;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// Fills the catalogs of clients (eClient), suppliers (eSupplier), employees
    /// (eEmployee) and their products and payroll concepts (eProduct, eProductSupplier,
    /// eProductTrabajador) from the CFDI imported.
    /// </summary>
    public partial class CLS_AdditionalComponentsBAL
    {
        private readonly CLS_AdditionalComponentsDAL AdditionalComponentsDAL = new CLS_AdditionalComponentsDAL();

        public string ConnectionString
        {
            get { return AdditionalComponentsDAL.ConnectionString; }
            set { AdditionalComponentsDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Adds what the CFDI file brings that the catalogs lack. Books, in this order, say which
        /// catalogs to fill: client, supplier, employee, product, supplier's product, employee's
        /// concept. A client and its products come from a CFDI of Clientes, a supplier and its
        /// products from Proveedores, an employee and its concepts from Recibos de Nómina.
        /// </summary>
        public void FillAdditionalBooks(string Origen, string FullFileName, List<bool> Books)
        {
            XmlDocument document = new XmlDocument();
            document.Load(FullFileName);
            XmlElement comprobante = document.DocumentElement;
            XmlElement emisor = Child(comprobante, "Emisor");
            XmlElement receptor = Child(comprobante, "Receptor");
            bool[] fill = Enumerable.Range(0, 6).Select(i => Books != null && i < Books.Count && Books[i]).ToArray();
            switch (Origen)
            {
                case CLS_IoXMLBAL.OrigenClientes:
                    if (fill[0]) AddParty("eClient", receptor);
                    if (fill[3]) AddProducts("eProduct", comprobante, null);
                    break;
                case CLS_IoXMLBAL.OrigenProveedores:
                    if (fill[1]) AddParty("eSupplier", emisor);
                    if (fill[4]) AddProducts("eProductSupplier", comprobante, Attribute(emisor, "Rfc"));
                    break;
                case CLS_IoXMLBAL.OrigenRecibos:
                    if (fill[2]) AddParty("eEmployee", receptor);
                    if (fill[5]) AddConcepts(comprobante, Attribute(receptor, "Rfc"));
                    break;
            }
        }

        private void AddParty(string Book, XmlElement Party)
        {
            if (Party != null)
                AdditionalComponentsDAL.AddIfMissing(Book, new Dictionary<string, string> { { "RFC", Attribute(Party, "Rfc") }, { "Nombre", Attribute(Party, "Nombre") } });
        }

        private void AddProducts(string Book, XmlElement Comprobante, string Rfc)
        {
            XmlElement conceptos = Child(Comprobante, "Conceptos");
            foreach (XmlElement concepto in conceptos == null ? Enumerable.Empty<XmlElement>() : conceptos.ChildNodes.OfType<XmlElement>())
            {
                Dictionary<string, string> values = new Dictionary<string, string>();
                if (Rfc != null)
                    values.Add("RFC", Rfc);
                values.Add("Clave", Attribute(concepto, "NoIdentificacion") != "" ? Attribute(concepto, "NoIdentificacion") : Attribute(concepto, "ClaveProdServ"));
                values.Add("Descripcion", Attribute(concepto, "Descripcion"));
                AdditionalComponentsDAL.AddIfMissing(Book, values);
            }
        }

        /// <summary>
        /// The perceptions, deductions and other payments of the payroll complement.
        /// </summary>
        private void AddConcepts(XmlElement Comprobante, string Rfc)
        {
            foreach (XmlElement concepto in Comprobante.GetElementsByTagName("*").OfType<XmlElement>()
                .Where(x => x.NamespaceURI.StartsWith("http://www.sat.gob.mx/nomina") && (x.LocalName == "Percepcion" || x.LocalName == "Deduccion" || x.LocalName == "OtroPago")))
            {
                AdditionalComponentsDAL.AddIfMissing("eProductTrabajador", new Dictionary<string, string>
                {
                    { "RFC", Rfc }, { "Tipo", concepto.LocalName }, { "Clave", concepto.GetAttribute("Clave") }, { "Concepto", concepto.GetAttribute("Concepto") }
                });
            }
        }

        private static XmlElement Child(XmlElement Parent, string Name)
        {
            return Parent == null ? null : Parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == Name);
        }

        private static string Attribute(XmlElement Element, string Name)
        {
            if (Element == null)
                return "";
            return Element.HasAttribute(Name) ? Element.GetAttribute(Name) : Element.GetAttribute(char.ToLower(Name[0]) + Name.Substring(1));
        }
    }
}
