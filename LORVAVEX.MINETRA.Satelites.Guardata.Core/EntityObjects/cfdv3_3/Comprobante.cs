using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3
{
    /// <summary>
    /// A CFDI 3.3 (SAT schema cfdv33.xsd, namespace http://www.sat.gob.mx/cfd/3) read with
    /// XmlSerializer. The constructor creates the optional nodes empty, so an absent node reads as
    /// an empty one (for example no CfdiRelacionados gives an empty list).
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.CfdNamespace)]
    [XmlRoot(Namespace = Comprobante.CfdNamespace, IsNullable = false)]
    public class Comprobante
    {
        public const string CfdNamespace = "http://www.sat.gob.mx/cfd/3";

        private static XmlSerializer serializer;

        /// <summary>
        /// XmlSerializer runs this constructor first, so every node missing from the XML keeps the
        /// empty object created here instead of being null.
        /// </summary>
        public Comprobante()
        {
            this.CfdiRelacionados = new ComprobanteCfdiRelacionados();
            this.Emisor = new ComprobanteEmisor();
            this.Receptor = new ComprobanteReceptor();
            this.Conceptos = new List<ComprobanteConcepto>();
            this.Impuestos = new ComprobanteImpuestos();
            this.Complemento = new ComprobanteComplemento();
        }

        public ComprobanteCfdiRelacionados CfdiRelacionados { get; set; }
        public ComprobanteEmisor Emisor { get; set; }
        public ComprobanteReceptor Receptor { get; set; }

        [XmlArrayItem("Concepto", IsNullable = false)]
        public List<ComprobanteConcepto> Conceptos { get; set; }

        public ComprobanteImpuestos Impuestos { get; set; }

        public ComprobanteComplemento Complemento { get; set; }

        [XmlAttribute]
        public string Version { get; set; }
        [XmlAttribute]
        public string Serie { get; set; }
        [XmlAttribute]
        public string Folio { get; set; }
        /// <summary>
        /// An xs:dateTime with no zone, as the CFDI uses, reads with DateTimeKind.Unspecified.
        /// </summary>
        [XmlAttribute]
        public DateTime Fecha { get; set; }
        [XmlAttribute]
        public string Sello { get; set; }
        [XmlAttribute]
        public string FormaPago { get; set; }
        [XmlAttribute]
        public string NoCertificado { get; set; }
        [XmlAttribute]
        public string Certificado { get; set; }
        [XmlAttribute]
        public string CondicionesDePago { get; set; }
        [XmlAttribute]
        public decimal SubTotal { get; set; }
        /// <summary>
        /// Absent attributes read as 0, so a missing Descuento or TipoCambio cannot be told from an
        /// explicit zero.
        /// </summary>
        [XmlAttribute]
        public decimal Descuento { get; set; }
        [XmlAttribute]
        public string Moneda { get; set; }
        [XmlAttribute]
        public decimal TipoCambio { get; set; }
        [XmlAttribute]
        public decimal Total { get; set; }
        /// <summary>
        /// A value outside the enum makes deserialization throw.
        /// </summary>
        [XmlAttribute]
        public c_TipoDeComprobante TipoDeComprobante { get; set; }
        [XmlAttribute]
        public string MetodoPago { get; set; }
        [XmlAttribute]
        public string LugarExpedicion { get; set; }
        [XmlAttribute]
        public string Confirmacion { get; set; }

        /// <summary>
        /// Built on first use and then reused, since creating an XmlSerializer is costly. There is
        /// no lock, so two threads may each build one.
        /// </summary>
        private static XmlSerializer Serializer
        {
            get
            {
                if (serializer == null)
                {
                    serializer = new XmlSerializer(typeof(Comprobante));
                }
                return serializer;
            }
        }

        /// <summary>
        /// Reads a CFDI 3.3 from its XML text.
        /// </summary>
        public static Comprobante Deserialize(string xml)
        {
            // The text is already decoded, so the encoding named in the XML declaration plays no
            // part here.
            using (StringReader stringReader = new StringReader(xml))
            {
                return (Comprobante)Serializer.Deserialize(stringReader);
            }
        }

        /// <summary>
        /// Reads a CFDI 3.3 from a file (encoding taken from its byte order mark, UTF-8 otherwise).
        /// </summary>
        public static Comprobante LoadFromFile(string fileName)
        {
            return Deserialize(File.ReadAllText(fileName));
        }
    }
}
