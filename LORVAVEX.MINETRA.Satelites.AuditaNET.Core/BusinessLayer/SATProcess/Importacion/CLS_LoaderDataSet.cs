using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using CFDLib.Entities.Complementos.Nomina12;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess.Importacion
{
    /// <summary>
    /// Carga comprobantes CFDI (3.2 y 3.3) en un DataSet con una tabla por book de AuditaNET: gMaestra con un
    /// renglon por comprobante y las tablas de sus complementos (pagos, comercio exterior, addenda de orden de
    /// compra y estado de cuenta de combustibles). Las llaves de cada tabla son consecutivas (CVE_ENC/NUM_DOC).
    /// </summary>
    public partial class CLS_LoaderDataSet
    {
        private readonly DataSet data;

        /// <summary>
        /// Tablas cargadas
        /// </summary>
        public DataSet Data
        {
            get { return data; }
        }

        public CLS_LoaderDataSet()
        {
            data = CLS_SchemaTables.StructureGenericDataset();
            data.Locale = CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Carga un comprobante (texto XML) en gMaestra y sus complementos en sus tablas; regresa el NUM_DOC del
        /// renglon de gMaestra. Solo se cargan versiones 3.2 y 3.3.
        /// </summary>
        public int LoadComprobante(string XmlContent)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(XmlContent);

            DataTable gMaestra = data.Tables["gMaestra"];
            DataRow row = gMaestra.NewRow();
            int IdMaestra = gMaestra.Rows.Count + 1;
            SetControlFields(row, IdMaestra);
            row["ComprobanteId"] = IdMaestra;

            System.Collections.Generic.List<XmlElement> Complementos;
            CFDlibSerializer.Entities.Cfd33.Comprobante Comprobante33 = null;
            CFDlibSerializer.Entities.Cfd32.Comprobante Comprobante32 = null;

            if (doc.DocumentElement.GetAttribute("Version") == "3.3")
            {
                Comprobante33 = CFDlibSerializer.Entities.Cfd33.Comprobante.Deserialize(XmlContent);
                Complementos = Comprobante33.Complemento?.Any;
                row["Version"] = Comprobante33.Version;
                row["TipoComprobante"] = GetTipoComprobante(Comprobante33.TipoDeComprobante);
                row["Serie"] = Comprobante33.Serie;
                row["Folio"] = Comprobante33.Folio;
                row["FechaFacturacion"] = Comprobante33.Fecha;
                row["RFCEmisor"] = Comprobante33.Emisor?.Rfc;
                row["RazonSocialEmisor"] = Comprobante33.Emisor?.Nombre;
                row["RFCReceptor"] = Comprobante33.Receptor?.Rfc;
                row["RazonSocialReceptor"] = Comprobante33.Receptor?.Nombre;
                row["SubTotal"] = Comprobante33.SubTotal;
                row["Total"] = Comprobante33.Total;
                row["Iva"] = Comprobante33.Impuestos?.Traslados?.Where(t => t.Impuesto == "002").Sum(t => t.Importe) ?? 0m;
                row["Moneda"] = Comprobante33.Moneda;
                row["MetodoPago"] = Comprobante33.MetodoPago;
                row["FormaPago"] = Comprobante33.FormaPago;
            }
            else if (doc.DocumentElement.GetAttribute("version") == "3.2")
            {
                Comprobante32 = CFDlibSerializer.Entities.Cfd32.Comprobante.Deserialize(XmlContent);
                Complementos = Comprobante32.Complemento?.Any;
                row["Version"] = Comprobante32.version;
                row["TipoComprobante"] = GetTipoComprobante(Comprobante32.tipoDeComprobante);
                row["Serie"] = Comprobante32.serie;
                row["Folio"] = Comprobante32.folio;
                row["FechaFacturacion"] = Comprobante32.fecha;
                row["RFCEmisor"] = Comprobante32.Emisor?.rfc;
                row["RazonSocialEmisor"] = Comprobante32.Emisor?.nombre;
                row["RFCReceptor"] = Comprobante32.Receptor?.rfc;
                row["RazonSocialReceptor"] = Comprobante32.Receptor?.nombre;
                row["SubTotal"] = Comprobante32.subTotal;
                row["Total"] = Comprobante32.total;
                row["Iva"] = Comprobante32.Impuestos?.Traslados?.Where(t => t.impuesto == "IVA").Sum(t => t.importe) ?? 0m;
                row["Moneda"] = Comprobante32.Moneda;
                row["MetodoPago"] = Comprobante32.metodoDePago;
                row["FormaPago"] = Comprobante32.formaDePago;
            }
            else
            {
                throw new Exception("Versión de comprobante no soportada: " + doc.DocumentElement.GetAttribute("Version") + doc.DocumentElement.GetAttribute("version"));
            }

            // Timbre fiscal digital: folio fiscal y fecha de timbrado
            XmlElement Timbre = Complementos?.FirstOrDefault(x => x.LocalName == "TimbreFiscalDigital");
            if (Timbre == null)
            {
                throw new Exception("El comprobante no tiene timbre fiscal digital (UUID)");
            }
            row["UUID"] = Timbre.GetAttribute("UUID").ToUpper();
            row["FechaTimbrado"] = DateTime.Parse(Timbre.GetAttribute("FechaTimbrado"), CultureInfo.InvariantCulture);
            row["Cancelado"] = false;

            DateTime FechaMes = Convert.ToDateTime(row["FechaFacturacion"]);

            //
            // Recibo de nomina 1.2
            //
            if (Complementos.Any(x => x.Name == "nomina12:Nomina"))
            {
                DataSet DsNomina = new DataSet();
                using (StringReader reader = new StringReader(XmlContent))
                {
                    DsNomina.ReadXml(reader);
                }

                NominaEntity Nomina = Comprobante33 != null ? CreateNomina12Object3_3(DsNomina, Comprobante33) : CreateNomina12Object(DsNomina, Comprobante32);
                if (Nomina != null)
                {
                    row["TipoNomina"] = Nomina.TipoNomina;
                    row["FechaPago"] = Nomina.FechaPago;
                    row["ClaveNomina"] = CrearClaveNomina(row["RFCReceptor"].ToString(), Nomina.Receptor?.NumEmpleado, Nomina.FechaInicialPago,
                                                          Nomina.FechaFinalPago, Nomina.TipoNomina, row["UUID"].ToString());
                    FechaMes = Nomina.FechaPago;
                }
            }

            row["Mes"] = GetMonthName(FechaMes);
            row["Año"] = FechaMes.Year;
            gMaestra.Rows.Add(row);

            //
            // Complementos de pagos y comercio exterior (3.3)
            //
            if (Comprobante33 != null)
            {
                Load_ComplementosPagos_33(Comprobante33, IdMaestra, IdMaestra);
                Load_ComplementosComercioExterior_33(Comprobante33, IdMaestra);
            }

            CargarAddenda(data, XmlContent);
            CargarEstadoDeCuentaCombustible(data, XmlContent);

            return IdMaestra;
        }

        /// <summary>
        /// Da de alta en gMaestra un documento derivado del comprobante UUIDPadre (p. ej. cada pago despues del primero
        /// de un complemento de pagos): toma los datos del padre, con el UUID, importes y fechas dados. IdMaestra e
        /// IdComprobante regresan con el NUM_DOC del nuevo renglon.
        /// </summary>
        private void InsertGenericDOC(ref int IdMaestra, ref int IdComprobante, string UUIDPadre, string UUID, bool Cancelado,
                                      decimal SubTotal, decimal Iva, decimal Total, string Serie, string Folio, bool EsPago,
                                      DateTime FechaPago, decimal MontoPago, string Version, string RFCEmisor, string RFCReceptor)
        {
            DataTable gMaestra = data.Tables["gMaestra"];
            DataRow Padre = gMaestra.Rows.Cast<DataRow>().FirstOrDefault(r => r["UUID"].ToString() == UUIDPadre);
            if (Padre == null)
            {
                throw new Exception(string.Format("No existe el comprobante {0} en gMaestra", UUIDPadre));
            }

            DataRow row = gMaestra.NewRow();
            row.ItemArray = Padre.ItemArray;
            int NumDoc = gMaestra.Rows.Count + 1;
            SetControlFields(row, NumDoc);

            row["UUID"] = UUID;
            row["UUIDRelacionado"] = UUIDPadre;
            row["Cancelado"] = Cancelado;
            row["SubTotal"] = SubTotal;
            row["Iva"] = Iva;
            row["Total"] = Total;
            row["Serie"] = Serie;
            row["Folio"] = Folio;
            row["Version"] = Version;
            if (EsPago)
            {
                row["TipoComprobante"] = GetTipoComprobante("P");
            }
            row["FechaPago"] = FechaPago;
            row["MontoPago"] = MontoPago;
            row["Mes"] = GetMonthName(FechaPago);
            row["Año"] = FechaPago.Year;
            if (!string.IsNullOrEmpty(RFCEmisor)) row["RFCEmisor"] = RFCEmisor;
            if (!string.IsNullOrEmpty(RFCReceptor)) row["RFCReceptor"] = RFCReceptor;
            row["ComprobanteId"] = NumDoc;
            gMaestra.Rows.Add(row);

            IdMaestra = NumDoc;
            IdComprobante = NumDoc;
        }

        private void SetControlFields(DataRow row, int Id)
        {
            row["CVE_ENC"] = Id;
            row["CVE_BLOQ"] = DBNull.Value;
            row["NUM_DOC"] = Id;
            row["FHA_ALTA"] = DateTime.Now;
            row["FHA_CAMBIO"] = DBNull.Value;
            row["USUARIO"] = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
            row["ULTIMOUSR"] = DBNull.Value;
            row["ACTUALIZADO"] = DBNull.Value;
            row["NUMDOCPADRE"] = 0;
            row["BLQPADRE"] = 0;
            row["CONT_ENC"] = 1;
        }
    }
}
