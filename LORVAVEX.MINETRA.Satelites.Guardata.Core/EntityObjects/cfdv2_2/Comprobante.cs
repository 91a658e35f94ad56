using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv2_2
{
    /// <summary>
    /// A CFD 2.2 (SAT schema cfdv22.xsd, namespace http://www.sat.gob.mx/cfd/2) read with
    /// XmlSerializer: the concepts and the taxes the import uses.
    /// </summary>
    [XmlRoot("Comprobante", Namespace = Comprobante.CfdNamespace)]
    public class Comprobante
    {
        public const string CfdNamespace = "http://www.sat.gob.mx/cfd/2";

        /// <summary>
        /// An absent attribute leaves a string property null.
        /// </summary>
        [XmlAttribute]
        public string version { get; set; }
        [XmlAttribute]
        public string serie { get; set; }
        [XmlAttribute]
        public string folio { get; set; }
        /// <summary>
        /// An absent descuento reads as 0, so a zero discount and a missing one look the same.
        /// </summary>
        [XmlAttribute]
        public decimal descuento { get; set; }

        /// <summary>
        /// Reads the children of the Conceptos element, each Concepto becoming one item in this
        /// list.
        /// </summary>
        [XmlArrayItem("Concepto")]
        public List<ComprobanteConcepto> Conceptos { get; set; } = new List<ComprobanteConcepto>();

        public ComprobanteImpuestos Impuestos { get; set; } = new ComprobanteImpuestos();

        /// <summary>
        /// Throws InvalidOperationException when the root is not Comprobante in the CFD 2
        /// namespace, for example a CFDI 3.3 file.
        /// </summary>
        public static Comprobante LoadFromFile(string FileName)
        {
            // StreamReader takes the encoding from the byte order mark and uses UTF-8 otherwise;
            // the file is closed even when deserializing throws.
            using (StreamReader reader = new StreamReader(FileName))
            {
                return (Comprobante)new XmlSerializer(typeof(Comprobante)).Deserialize(reader);
            }
        }
    }
}
