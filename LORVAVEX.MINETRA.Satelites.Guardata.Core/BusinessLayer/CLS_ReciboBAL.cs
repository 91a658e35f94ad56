using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using CFDLib.Entities.Complementos.Nomina12;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using Cfd22 = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv2_2;
using Cfd32 = CFDlibSerializer.Entities.Cfd32;
using Cfd33 = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The payroll receipts of Guardata (book gRecibos): a CFDI's payroll complement (nómina 1.1 or
    /// 1.2) becomes a receipt under its payroll key (receiver RFC, employee number, first and last
    /// day paid).
    /// </summary>
    public class CLS_ReciboBAL
    {
        private readonly CLS_ReciboDAL ReciboDAL = new CLS_ReciboDAL();

        public string ConnectionString
        {
            get { return ReciboDAL.ConnectionString; }
            set { ReciboDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Saves the receipt of the CFD 2.2 file; Version gets the payroll complement's version.
        /// Returns the payroll key.
        /// </summary>
        public string Save(string FullFileName, Cfd22.Comprobante Comprobante, ref string Version, string UUID)
        {
            return Save(FullFileName, ref Version, UUID);
        }

        /// <summary>
        /// Same, for a CFDI 3.2 file.
        /// </summary>
        public string Save(string FullFileName, Cfd32.Comprobante Comprobante, ref string Version, string UUID)
        {
            return Save(FullFileName, ref Version, UUID);
        }

        private string Save(string FullFileName, ref string Version, string UUID)
        {
            XmlDocument document = Load(FullFileName);
            XmlElement nomina = GetNomina(document, UUID);
            Version = nomina.GetAttribute("Version");
            XmlElement receptor = Child(nomina, "Receptor");
            string numEmpleado = receptor != null ? receptor.GetAttribute("NumEmpleado") : nomina.GetAttribute("NumEmpleado");
            return Insert(UUID, Child(document.DocumentElement, "Emisor"), Child(document.DocumentElement, "Receptor"), numEmpleado,
                Date(nomina.GetAttribute("FechaPago")), Date(nomina.GetAttribute("FechaInicialPago")), Date(nomina.GetAttribute("FechaFinalPago")),
                Total(nomina, "TotalPercepciones", "Percepciones", "TotalGravado", "TotalExento"),
                Total(nomina, "TotalDeducciones", "Deducciones", "TotalGravado", "TotalExento"),
                Total(nomina, "TotalOtrosPagos", null, null, null));
        }

        /// <summary>
        /// Payment date and periodicity of a nómina 1.1 receipt, read from the file.
        /// </summary>
        public void FillgMaestraObjectWithRecibo(ref CLS_gMaestraInfo gMaestraInfo, string FullFileName)
        {
            XmlElement nomina = GetNomina(Load(FullFileName), gMaestraInfo.uuid);
            gMaestraInfo.FechaPago = Date(nomina.GetAttribute("FechaPago"));
            gMaestraInfo.PeriodicidadPago = nomina.GetAttribute("PeriodicidadPago");
        }

        /// <summary>
        /// Payment date, periodicity and payroll type of a nómina 1.2 receipt, read from the file.
        /// </summary>
        public void FillgMaestraObjectWithRecibo12(ref CLS_gMaestraInfo gMaestraInfo, string FullFileName)
        {
            XmlElement nomina = GetNomina(Load(FullFileName), gMaestraInfo.uuid);
            gMaestraInfo.FechaPago = Date(nomina.GetAttribute("FechaPago"));
            gMaestraInfo.TipoNomina = nomina.GetAttribute("TipoNomina");
            XmlElement receptor = Child(nomina, "Receptor");
            if (receptor != null)
                gMaestraInfo.PeriodicidadPago = receptor.GetAttribute("PeriodicidadPago");
        }

        /// <summary>
        /// Same, from a nómina 1.2 already read.
        /// </summary>
        public void FillgMaestraObjectWithRecibo12_3_3_List(ref CLS_gMaestraInfo gMaestraInfo, NominaEntity Nomina)
        {
            gMaestraInfo.FechaPago = Nomina.FechaPago;
            gMaestraInfo.TipoNomina = Nomina.TipoNomina;
            if (Nomina.Receptor != null)
                gMaestraInfo.PeriodicidadPago = Nomina.Receptor.PeriodicidadPago;
        }

        /// <summary>
        /// The nómina 1.2 complements of a CFDI 3.3 (a receipt may carry several).
        /// </summary>
        public List<NominaEntity> CreateNomina12Object3_3_List(DataSet ActualDataSet, Cfd33.Comprobante Comprobante)
        {
            return Nominas12(Comprobante.Complemento == null ? null : Comprobante.Complemento.Any);
        }

        /// <summary>
        /// The same, for a CFDI read with CFDlibSerializer (3.3 or 3.2).
        /// </summary>
        public List<NominaEntity> CreateNomina12Object3_3_List(DataSet ActualDataSet, CFDlibSerializer.Entities.Cfd33.Comprobante Comprobante)
        {
            return Nominas12(Comprobante.Complemento == null ? null : Comprobante.Complemento.Any);
        }

        public List<NominaEntity> CreateNomina12Object3_3_List(DataSet ActualDataSet, Cfd32.Comprobante Comprobante)
        {
            return Nominas12(Comprobante.Complemento == null ? null : Comprobante.Complemento.Any);
        }

        /// <summary>
        /// The first nómina 1.2 complement among the complements of a CFDI (its receiver is the
        /// employee); null when it has none.
        /// </summary>
        public NominaEntity CreateReceptorNominaObject(IEnumerable<XmlElement> Complementos)
        {
            return Nominas12(Complementos).FirstOrDefault();
        }

        private static List<NominaEntity> Nominas12(IEnumerable<XmlElement> Complementos)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(NominaEntity));
            return (Complementos ?? Enumerable.Empty<XmlElement>())
                .Where(x => x.LocalName == "Nomina" && x.NamespaceURI == NominaEntity.NamespaceNomina12)
                .Select(x => (NominaEntity)serializer.Deserialize(new XmlNodeReader(x)))
                .ToList();
        }

        /// <summary>
        /// Saves a receipt per nómina of the CFDI 3.3 and adds its payroll key to ClavesNomina.
        /// Message gets how many were saved.
        /// </summary>
        public void Save3_3_List(string FullFileName, List<NominaEntity> Nominas, Cfd33.Comprobante Comprobante, ref List<string> ClavesNomina, ref string Message, string UUID)
        {
            XmlDocument document = Load(FullFileName);
            foreach (NominaEntity nomina in Nominas ?? new List<NominaEntity>())
            {
                ClavesNomina.Add(Insert(UUID, Child(document.DocumentElement, "Emisor"), Child(document.DocumentElement, "Receptor"),
                    nomina.Receptor == null ? "" : nomina.Receptor.NumEmpleado, nomina.FechaPago, nomina.FechaInicialPago, nomina.FechaFinalPago,
                    nomina.TotalPercepciones, nomina.TotalDeducciones, nomina.TotalOtrosPagos));
            }
            Message = string.Format("{0} recibos guardados", Nominas == null ? 0 : Nominas.Count);
        }

        /// <summary>
        /// Saves the payments complement of the CFDI file under the CFDI IdgMaestra.
        /// </summary>
        public void Save3_3Pagos(string FullFileName, int IdgMaestra, string ConnectionString, bool WithDocuments)
        {
            new CLS_ComplementosPagosBAL { ConnectionString = ConnectionString }.SavePagos(FullFileName, IdgMaestra, ConnectionString, WithDocuments);
        }

        /// <summary>
        /// Ties the receipts of the payroll key to the invoice of that UUID.
        /// </summary>
        public void ActualizarComprobanteIdXUUID(string ClaveNomina, string UUID)
        {
            ReciboDAL.ActualizarComprobanteIdXUUID(ClaveNomina, UUID);
        }

        /// <summary>
        /// The payroll key: receiver RFC, employee number and first and last day paid (yyyyMMdd).
        /// </summary>
        public static string GetClaveNomina(string RFCReceptor, string NumEmpleado, DateTime FechaInicialPago, DateTime FechaFinalPago)
        {
            return string.Format("{0}{1}{2:yyyyMMdd}{3:yyyyMMdd}", RFCReceptor, NumEmpleado, FechaInicialPago, FechaFinalPago);
        }

        private string Insert(string UUID, XmlElement Emisor, XmlElement Receptor, string NumEmpleado, DateTime FechaPago, DateTime FechaInicialPago, DateTime FechaFinalPago,
            decimal TotalPercepciones, decimal TotalDeducciones, decimal TotalOtrosPagos)
        {
            string rfcReceptor = Attribute(Receptor, "Rfc");
            string clave = GetClaveNomina(rfcReceptor, NumEmpleado, FechaInicialPago, FechaFinalPago);
            ReciboDAL.Insert(new Dictionary<string, object>
            {
                { "UUID", UUID }, { "ClaveNomina", clave }, { "RFCEmisor", Attribute(Emisor, "Rfc") }, { "RFCReceptor", rfcReceptor },
                { "NombreReceptor", Attribute(Receptor, "Nombre") }, { "NumEmpleado", NumEmpleado }, { "FechaPago", FechaPago },
                { "FechaInicialPago", FechaInicialPago }, { "FechaFinalPago", FechaFinalPago }, { "TotalPercepciones", TotalPercepciones },
                { "TotalDeducciones", TotalDeducciones }, { "TotalOtrosPagos", TotalOtrosPagos }
            });
            return clave;
        }

        private static XmlDocument Load(string FullFileName)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(File.ReadAllText(FullFileName));
            return document;
        }

        private static XmlElement GetNomina(XmlDocument Document, string UUID)
        {
            XmlElement nomina = Document.GetElementsByTagName("*").OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "Nomina" && x.NamespaceURI.StartsWith("http://www.sat.gob.mx/nomina"));
            if (nomina == null)
                throw new Exception(string.Format("El comprobante {0} no tiene complemento de nómina.", UUID));
            return nomina;
        }

        /// <summary>
        /// The total the complement states, or (nómina 1.1) the sum of the taxed and exempt amounts of
        /// its list.
        /// </summary>
        private static decimal Total(XmlElement Nomina, string Attribute, string List, string Gravado, string Exento)
        {
            if (Nomina.HasAttribute(Attribute))
                return Number(Nomina.GetAttribute(Attribute));
            XmlElement list = List == null ? null : Child(Nomina, List);
            return list == null ? 0m : Number(list.GetAttribute(Gravado)) + Number(list.GetAttribute(Exento));
        }

        private static XmlElement Child(XmlElement Parent, string Name)
        {
            return Parent == null ? null : Parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == Name);
        }

        private static string Attribute(XmlElement Element, string Name)
        {
            if (Element == null)
                return "";
            return Element.HasAttribute(Name) ? Element.GetAttribute(Name) : Element.GetAttribute(Name.ToLower());
        }

        private static DateTime Date(string Value)
        {
            DateTime date;
            return DateTime.TryParse(Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : DateTime.MinValue;
        }

        private static decimal Number(string Value)
        {
            decimal number;
            return decimal.TryParse(Value, NumberStyles.Any, CultureInfo.InvariantCulture, out number) ? number : 0m;
        }

        /// <summary>
        /// The payroll receipts' book (gRecibos), with the fields this object writes.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            CLS_ReciboInfo.FieldNames F = new CLS_ReciboInfo.FieldNames();
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_ReciboDAL.m_BookName, "Recibos de nómina",
                F.UUID + ":TEXTO:36", F.ClaveNomina, F.RFCEmisor, F.RFCReceptor, F.NombreReceptor + ":TEXTO:500", F.NumEmpleado, F.FechaPago + ":FECHA",
                F.FechaInicialPago + ":FECHA", F.FechaFinalPago + ":FECHA", F.TotalPercepciones + ":NUMERO", F.TotalDeducciones + ":NUMERO", F.TotalOtrosPagos + ":NUMERO",
                F.IdComprobante + ":NUMERO:10");
        }

        public bool CreateIdComprobanteIndex()
        {
            return ReciboDAL.CreateIndex("IX_gRecibos_IdComprobante", new CLS_ReciboInfo.FieldNames().IdComprobante);
        }

        public bool CreateClaveNominaIndex()
        {
            return ReciboDAL.CreateIndex("IX_gRecibos_ClaveNomina", new CLS_ReciboInfo.FieldNames().ClaveNomina);
        }

        /// <summary>
        /// The report of the printed format of the receipts (GetRecibos): the CFDI whose ids come
        /// joined with commas, with their receipts.
        /// </summary>
        public int GetOrCreateDefaultFormatPrint()
        {
            return new CLS_gMaestraBAL { ConnectionString = ConnectionString }.GetOrCreateFormatPrint("GetRecibos", "Formato de impresión de recibos de nómina", CLS_ReciboDAL.m_BookName, "UUID");
        }

        /// <summary>
        /// The SQL function of the payroll key, as GetClaveNomina builds it: receiver RFC, employee
        /// number and first and last day paid (yyyyMMdd).
        /// </summary>
        public void VerifyDefaultFunctions()
        {
            SqlHelper.ExecuteNonQuery("IF OBJECT_ID(N'dbo.Guardata_ClaveNomina', N'FN') IS NOT NULL DROP FUNCTION dbo.Guardata_ClaveNomina;", ConnectionString);
            SqlHelper.ExecuteNonQuery("CREATE FUNCTION dbo.Guardata_ClaveNomina (@RFCReceptor NVARCHAR(20), @NumEmpleado NVARCHAR(50), @FechaInicialPago DATETIME, @FechaFinalPago DATETIME) " +
                "RETURNS NVARCHAR(100) AS BEGIN RETURN ISNULL(@RFCReceptor, '') + ISNULL(@NumEmpleado, '') + CONVERT(NVARCHAR(8), @FechaInicialPago, 112) + CONVERT(NVARCHAR(8), @FechaFinalPago, 112) END",
                ConnectionString);
        }

        /// <summary>
        /// The stored procedure that ties every receipt to its invoice header (IdComprobante) by
        /// UUID, as ActualizarComprobanteIdXUUID does for one.
        /// </summary>
        public void VerifyDefaultStored()
        {
            CLS_MAESTRA Maestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
            string recibos = Maestra.GetHeaderTableName(CLS_ReciboDAL.m_BookName);
            string comprobantes = Maestra.GetHeaderTableName(CLS_gComprobanteDAL.m_BookName);
            if (string.IsNullOrWhiteSpace(recibos) || string.IsNullOrWhiteSpace(comprobantes))
                throw new Exception(string.Format("No existen los libros {0} y {1}.", CLS_ReciboDAL.m_BookName, CLS_gComprobanteDAL.m_BookName));
            SqlHelper.ExecuteNonQuery("IF OBJECT_ID(N'dbo.Guardata_ActualizarComprobanteIdRecibos', N'P') IS NOT NULL DROP PROCEDURE dbo.Guardata_ActualizarComprobanteIdRecibos;", ConnectionString);
            SqlHelper.ExecuteNonQuery(string.Format("CREATE PROCEDURE dbo.Guardata_ActualizarComprobanteIdRecibos AS BEGIN " +
                "UPDATE R SET IdComprobante = C.NUM_DOC FROM [{0}] R INNER JOIN [{1}] C ON C.UUID = R.UUID AND C.NUM_DOC > 0 " +
                "WHERE R.NUM_DOC > 0 AND ISNULL(R.IdComprobante, 0) <> C.NUM_DOC; SELECT @@ROWCOUNT AS Recibos; END", recibos, comprobantes), ConnectionString);
        }
    }
}
