using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using Cfd32 = CFDlibSerializer.Entities.Cfd32;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// The payroll receipts of AuditaNET (book gRecibosSAT): a CFDI's payroll complement (nómina
    /// 1.1 or 1.2) becomes one row per perception, deduction, other payment, disability or overtime,
    /// each carrying the receipt's employer, employee and CFDI data and its payroll key.
    /// </summary>
    public class CLS_ReciboSAT_BAL : CLS_ReciboBAL
    {
        /// <summary>
        /// Namespace of the nómina 1.1 complement. GetNomina accepts either version, and
        /// GetNominaRow picks DataSet tables by this namespace.
        /// </summary>
        private const string Nomina11 = "http://www.sat.gob.mx/nomina";
        private const string Nomina12 = "http://www.sat.gob.mx/nomina12";

        /// <summary>
        /// The DAL also supplies the book name and connection string that GetNominaBookDataSet uses
        /// to look up the book.
        /// </summary>
        private readonly CLS_ReciboSAT_DAL ReciboDAL = new CLS_ReciboSAT_DAL();

        /// <summary>
        /// Saves the receipt rows of the CFDI; Version gets the payroll complement's version. Returns
        /// the payroll key.
        /// </summary>
        public string Save(string FullFileName, Cfd32.Comprobante Comprobante, ref string Version, string UUID)
        {
            // Throws when the CFDI has no payroll complement, so nothing is built or saved.
            XmlElement Nomina = GetNomina(Comprobante, UUID);
            Version = Nomina.GetAttribute("Version");
            // Computed before any row is built, so a missing date, receiver or concept fails here
            // before any saving.
            string ClaveNomina = GetClaveNomina(Comprobante, Nomina);
            CLS_BookDataset Recibos = GetNominaBookDataSet(FullFileName, Comprobante, UUID);
            // GetRecibos does not set the payroll key, so every row gets it here, including the
            // single row of a receipt without movements.
            foreach (DataRow Row in Recibos.HeaderTable.Rows)
                CLS_gMaestraSAT_DAL.Set(Row, "ClaveNominaSAT", ClaveNomina);
            ReciboDAL.Save(Recibos);
            return ClaveNomina;
        }

        /// <summary>
        /// Whether the employee of each payroll key is unionised, for the CFDI stamped between the
        /// two dates.
        /// </summary>
        public DataTable GetSindicalizado(DateTime FechaInicial, DateTime FechaFinal)
        {
            return ReciboDAL.GetSindicalizado(FechaInicial, FechaFinal);
        }

        /// <summary>
        /// The receipt rows of a CFDI with nómina 1.2, in a dataset of the book (not saved).
        /// </summary>
        public CLS_BookDataset GetNomina12BookDataSet(string FullFileName, Cfd32.Comprobante Comprobante, string UUID)
        {
            return GetNominaBookDataSet(FullFileName, Comprobante, UUID);
        }

        /// <summary>
        /// The receipt rows of a CFDI with nómina 1.1 (or 1.2), numbered from 1, in a dataset of the
        /// book (not saved), with the book's key, the date and the user.
        /// </summary>
        public CLS_BookDataset GetNominaBookDataSet(string FullFileName, Cfd32.Comprobante Comprobante, string UUID)
        {
            // A book id of 0 means the book does not exist.
            int IdBook = new CLS_Book { ConnectionString = ReciboDAL.ConnectionString }.GetBookId(ReciboDAL.BookName);
            if (IdBook == 0)
                throw new Exception(string.Format("No existe el libro {0}.", ReciboDAL.BookName));
            // The filter 1 > 2 matches no row, so the dataset starts with no existing rows and
            // only the new ones are added.
            CLS_BookDataset Recibos = new CLS_BookDataset(IdBook, "1 > 2", null, false);
            // Numbering restarts at 1 on every call; it does not continue numbers already saved in
            // the book.
            int NumDoc = 1;
            foreach (Dictionary<string, string> Recibo in GetRecibos(Comprobante, GetNomina(Comprobante, UUID)))
            {
                DataRow Row = Recibos.HeaderTable.NewRow();
                CLS_gMaestraSAT_DAL.Set(Row, "NUM_DOC", NumDoc++);
                CLS_gMaestraSAT_DAL.Set(Row, "CVE_BLOQ", IdBook);
                CLS_gMaestraSAT_DAL.Set(Row, "FHA_ALTA", DateTime.Now);
                // Without a logged-in user the column gets an empty string instead of null.
                CLS_gMaestraSAT_DAL.Set(Row, "USUARIO", PROCNASA.GLOBAL.gUsuario == null ? string.Empty : PROCNASA.GLOBAL.gUsuario.Iniciales);
                // Every key from GetRecibos ends in "SAT", so these values never overwrite
                // NUM_DOC, CVE_BLOQ, FHA_ALTA or USUARIO.
                foreach (KeyValuePair<string, string> Valor in Recibo)
                    CLS_gMaestraSAT_DAL.Set(Row, Valor.Key, Valor.Value);
                Recibos.HeaderTable.Rows.Add(Row);
            }
            return Recibos;
        }

        /// <summary>
        /// Payment date and periodicity of a nómina 1.2 receipt, from the CFDI read as a DataSet.
        /// </summary>
        public void FillgMaestraObjectWithRecibo12(ref CLS_gMaestraInfo gMaestraInfo, Cfd32.Comprobante Comprobante, DataSet ActualDataSet)
        {
            // Only the first Nomina row of the 1.2 namespace is read; a second complement in the
            // same CFDI is ignored.
            DataRow Nomina = GetNominaRow(ActualDataSet, "Nomina", Nomina12, gMaestraInfo.uuid);
            // Parsed with the invariant culture, so the result does not depend on the machine's
            // regional settings; an unparseable date throws.
            gMaestraInfo.FechaPago = DateTime.Parse(Nomina["FechaPago"].ToString(), CultureInfo.InvariantCulture);
            DataRow Receptor = GetNominaRow(ActualDataSet, "Receptor", Nomina12, gMaestraInfo.uuid);
            // In 1.2 the periodicity is an attribute of Receptor. When the column is absent, the
            // value already in gMaestraInfo is kept.
            gMaestraInfo.PeriodicidadPago = Receptor.Table.Columns.Contains("PeriodicidadPago") ? Receptor["PeriodicidadPago"].ToString() : gMaestraInfo.PeriodicidadPago;
        }

        /// <summary>
        /// Payment date and periodicity of a nómina 1.1 receipt, from the CFDI read as a DataSet.
        /// </summary>
        public void FillgMaestraObjectWithRecibo(ref CLS_gMaestraInfo gMaestraInfo, Cfd32.Comprobante Comprobante, DataSet ActualDataSet, string UUID)
        {
            DataRow Nomina = GetNominaRow(ActualDataSet, "Nomina", Nomina11, UUID);
            gMaestraInfo.FechaPago = DateTime.Parse(Nomina["FechaPago"].ToString(), CultureInfo.InvariantCulture);
            // In 1.1 the periodicity is an attribute of Nomina itself; without it the previous
            // value stays.
            if (Nomina.Table.Columns.Contains("PeriodicidadPago"))
                gMaestraInfo.PeriodicidadPago = Nomina["PeriodicidadPago"].ToString();
        }

        /// <summary>
        /// Links the receipt rows of the payroll key to the invoice of gComprobanteSATENC with that
        /// UUID.
        /// </summary>
        public void ActualizarComprobanteIdXUUID(string ClaveNomina, string UUID)
        {
            ReciboDAL.ActualizarComprobanteIdXUUID(ClaveNomina, UUID);
        }

        private static DataRow GetNominaRow(DataSet Data, string Table, string Namespace, string UUID)
        {
            // The table is matched by name and namespace because the CFDI's own Receptor table has
            // the same name in another namespace. Only the first row is used.
            if (Data != null && Data.Tables.Contains(Table, Namespace) && Data.Tables[Table, Namespace].Rows.Count > 0)
                return Data.Tables[Table, Namespace].Rows[0];
            throw new Exception(string.Format("El comprobante {0} no tiene complemento de nómina.", UUID));
        }

        private static XmlElement GetNomina(Cfd32.Comprobante Comprobante, string UUID)
        {
            // The element is matched by local name and either payroll namespace, and the first
            // match wins. A null Complemento or Any also ends in the exception below.
            XmlElement Nomina = Comprobante.Complemento?.Any?.FirstOrDefault(x => x.LocalName == "Nomina" && (x.NamespaceURI == Nomina12 || x.NamespaceURI == Nomina11));
            if (Nomina == null)
                throw new Exception(string.Format("El comprobante {0} no tiene complemento de nómina.", UUID));
            return Nomina;
        }

        /// <summary>
        /// Receiver RFC, employee number, first and last day paid (yyyyMMdd) and the first concept.
        /// </summary>
        private static string GetClaveNomina(Cfd32.Comprobante Comprobante, XmlElement Nomina)
        {
            // In 1.2 the employee number is on the Receptor child; in 1.1 it is on Nomina.
            XmlElement Receptor = Child(Nomina, "Receptor");
            string Empleado = Receptor != null ? Receptor.GetAttribute("NumEmpleado") : Nomina.GetAttribute("NumEmpleado");
            // The parts are joined with no separator, so the key's length varies with the RFC and
            // the concept. A null Receptor, an empty Conceptos list, or a missing or unparseable
            // date throws.
            return Comprobante.Receptor.rfc + Empleado
                + DateTime.Parse(Nomina.GetAttribute("FechaInicialPago"), CultureInfo.InvariantCulture).ToString("yyyyMMdd")
                + DateTime.Parse(Nomina.GetAttribute("FechaFinalPago"), CultureInfo.InvariantCulture).ToString("yyyyMMdd")
                + Comprobante.Conceptos[0].descripcion;
        }

        private static XmlElement Child(XmlElement Parent, string Name)
        {
            // Only direct children are searched, matched by local name in any namespace.
            return Parent == null ? null : Parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == Name);
        }

        private static IEnumerable<XmlElement> Children(XmlElement Parent, string Name)
        {
            // A missing section gives an empty sequence, so the loops in GetRecibos produce no
            // rows for it.
            return Parent == null ? Enumerable.Empty<XmlElement>() : Parent.ChildNodes.OfType<XmlElement>().Where(x => x.LocalName == Name);
        }

        private static void Add(Dictionary<string, string> Row, string Column, XmlElement Element, string Attribute)
        {
            // A missing element or attribute leaves any earlier value in place. This makes a later
            // Add for the same column override an earlier one only when the later attribute
            // exists.
            if (Element != null && Element.HasAttribute(Attribute))
                Row[Column] = Element.GetAttribute(Attribute);
        }

        /// <summary>
        /// The receipt rows (column of gRecibosSAT, value) of the payroll complement: the data every
        /// row carries, then one row per movement with its TipoMovimientoSAT; a receipt without
        /// movements gives one row.
        /// </summary>
        internal static List<Dictionary<string, string>> GetRecibos(Cfd32.Comprobante Comprobante, XmlElement Nomina)
        {
            // Values can be null when the CFDI lacks the receiver or optional fields. Amounts use
            // the invariant culture, so the decimal separator is always a point.
            Dictionary<string, string> Comun = new Dictionary<string, string>
            {
                { "RFCSAT", Comprobante.Receptor?.rfc }, { "RazonSocialSAT", Comprobante.Receptor?.nombre }, { "SerieSAT", Comprobante.serie },
                { "FolioSAT", Comprobante.folio }, { "MonedaSAT", Comprobante.Moneda }, { "TipodeCambioSAT", Comprobante.TipoCambio },
                { "FormaPagoSAT", Comprobante.formaDePago }, { "MetodoPagoSAT", Comprobante.metodoDePago }, { "CondicionesDePagoSAT", Comprobante.condicionesDePago },
                { "SubtotalSAT", Comprobante.subTotal.ToString(CultureInfo.InvariantCulture) }, { "TotalSAT", Comprobante.total.ToString(CultureInfo.InvariantCulture) },
                { "ConceptoPagoSAT", Comprobante.Conceptos != null && Comprobante.Conceptos.Count > 0 ? Comprobante.Conceptos[0].descripcion : null }
            };
            Cfd32.t_Ubicacion Domicilio = Comprobante.Receptor?.Domicilio;
            if (Domicilio != null)
            {
                Comun["CalleSAT"] = Domicilio.calle; Comun["NoExteriorSAT"] = Domicilio.noExterior; Comun["NoInteriorSAT"] = Domicilio.noInterior;
                Comun["ColoniaSAT"] = Domicilio.colonia; Comun["LocalidadSAT"] = Domicilio.localidad; Comun["ReferenciaSAT"] = Domicilio.referencia;
                Comun["MunicipioSAT"] = Domicilio.municipio; Comun["EstadoSAT"] = Domicilio.estado; Comun["PaisSAT"] = Domicilio.pais; Comun["CodigoPostalSAT"] = Domicilio.codigoPostal;
            }
            // In nómina 1.1 these attributes sit on Nomina. The Receptor attributes read further
            // down go to the same columns and win when present.
            foreach (string Atributo in new[] { "Version", "TipoNomina", "FechaPago", "FechaInicialPago", "FechaFinalPago", "NumDiasPagados",
                "NumEmpleado", "TipoRegimen", "NumSeguridadSocial", "Departamento", "Banco", "FechaInicioRelLaboral", "Puesto", "TipoContrato", "TipoJornada",
                "PeriodicidadPago", "SalarioBaseCotApor", "RiesgoPuesto", "SalarioDiarioIntegrado", "RegistroPatronal" })
                Add(Comun, Atributo + "SAT", Nomina, Atributo);
            // The attribute names differ between versions: CURP and Antiguedad here, Curp and
            // Antigüedad on the 1.2 Receptor.
            Add(Comun, "CURPSAT", Nomina, "CURP");
            Add(Comun, "CLABESAT", Nomina, "CLABE");
            Add(Comun, "AntiguedadSAT", Nomina, "Antiguedad");

            XmlElement Emisor = Child(Nomina, "Emisor");
            Add(Comun, "EmisorCurpSAT", Emisor, "Curp");
            // Overrides the 1.1 RegistroPatronal read from Nomina above whenever the 1.2 Emisor
            // carries one.
            Add(Comun, "RegistroPatronalSAT", Emisor, "RegistroPatronal");
            Add(Comun, "RfcPatronOrigenSAT", Emisor, "RfcPatronOrigen");
            // Child returns null for a null parent, so a missing Emisor or EntidadSNCF just leaves
            // these columns out.
            Add(Comun, "OrigenRecursoSAT", Child(Emisor, "EntidadSNCF"), "OrigenRecurso");
            Add(Comun, "MontoRecursoPropioSAT", Child(Emisor, "EntidadSNCF"), "MontoRecursoPropio");
            XmlElement Receptor = Child(Nomina, "Receptor");
            foreach (string Atributo in new[] { "NumSeguridadSocial", "FechaInicioRelLaboral", "TipoContrato", "Sindicalizado", "TipoJornada", "TipoRegimen",
                "NumEmpleado", "Departamento", "Puesto", "RiesgoPuesto", "PeriodicidadPago", "Banco", "CuentaBancaria", "SalarioBaseCotApor", "SalarioDiarioIntegrado", "ClaveEntFed" })
                Add(Comun, Atributo + "SAT", Receptor, Atributo);
            Add(Comun, "CURPSAT", Receptor, "Curp");
            Add(Comun, "AntiguedadSAT", Receptor, "Antigüedad");
            Add(Comun, "SubRFCLaboraSAT", Child(Receptor, "SubContratacion"), "RfcLabora");
            Add(Comun, "SubPorcentajeTiempoSAT", Child(Receptor, "SubContratacion"), "PorcentajeTiempo");

            List<Dictionary<string, string>> Recibos = new List<Dictionary<string, string>>();
            // Each movement row is a copy of Comun, so values of one movement never appear on
            // another row. Rows are appended in document order.
            Func<string, Dictionary<string, string>> Movimiento = Tipo =>
            {
                Dictionary<string, string> Row = new Dictionary<string, string>(Comun) { { "TipoMovimientoSAT", Tipo } };
                Recibos.Add(Row);
                return Row;
            };

            XmlElement Percepciones = Child(Nomina, "Percepciones");
            foreach (XmlElement Percepcion in Children(Percepciones, "Percepcion"))
            {
                Dictionary<string, string> Row = Movimiento("Percepcion");
                Add(Row, "TipoPercepcion_DeduccionSAT", Percepcion, "TipoPercepcion");
                Add(Row, "ClaveSAT", Percepcion, "Clave");
                Add(Row, "ConceptoSAT", Percepcion, "Concepto");
                Add(Row, "ImporteGravadoSAT", Percepcion, "ImporteGravado");
                Add(Row, "ImporteExentoSAT", Percepcion, "ImporteExento");
                Add(Row, "AccionValorMercadoSAT", Child(Percepcion, "AccionesOTitulos"), "ValorMercado");
                Add(Row, "AccionPrecioAlOtorgarseSAT", Child(Percepcion, "AccionesOTitulos"), "PrecioAlOtorgarse");
                // Overtime nested in a perception goes onto that perception's row instead of
                // getting a row of its own.
                AddHorasExtra(Row, Child(Percepcion, "HorasExtra"));
            }
            // Only perception rows exist at this point, so retirement and severance data go on the
            // first perception's row alone. Without perceptions they are not recorded.
            if (Recibos.Count > 0)
            {
                Dictionary<string, string> Primera = Recibos[0];
                XmlElement Jubilacion = Child(Percepciones, "JubilacionPensionRetiro");
                Add(Primera, "JubTotalPagadoSAT", Jubilacion, "TotalUnaExhibicion");
                Add(Primera, "JubTotalParcialidadSAT", Jubilacion, "TotalParcialidad");
                Add(Primera, "JubMontoDiarioSAT", Jubilacion, "MontoDiario");
                Add(Primera, "JubIngresoAcumulableSAT", Jubilacion, "IngresoAcumulable");
                Add(Primera, "JubIngresoNoAcumulableSAT", Jubilacion, "IngresoNoAcumulable");
                XmlElement Separacion = Child(Percepciones, "SeparacionIndemnizacion");
                Add(Primera, "SepTotalPagadoSAT", Separacion, "TotalPagado");
                Add(Primera, "SepNumAniosServicioSAT", Separacion, "NumAñosServicio");
                Add(Primera, "SepUltimoSueldoMensOrdSAT", Separacion, "UltimoSueldoMensOrd");
                Add(Primera, "SepIngresoAcumulableSAT", Separacion, "IngresoAcumulable");
                Add(Primera, "SepIngresoNoAcumulableSAT", Separacion, "IngresoNoAcumulable");
            }
            foreach (XmlElement Deduccion in Children(Child(Nomina, "Deducciones"), "Deduccion"))
            {
                Dictionary<string, string> Row = Movimiento("Deduccion");
                Add(Row, "TipoPercepcion_DeduccionSAT", Deduccion, "TipoDeduccion");
                Add(Row, "ClaveSAT", Deduccion, "Clave");
                Add(Row, "ConceptoSAT", Deduccion, "Concepto");
                Add(Row, "DeduccionImporteSAT", Deduccion, "Importe");
                Add(Row, "ImporteGravadoSAT", Deduccion, "ImporteGravado");
                Add(Row, "ImporteExentoSAT", Deduccion, "ImporteExento");
            }
            foreach (XmlElement OtroPago in Children(Child(Nomina, "OtrosPagos"), "OtroPago"))
            {
                Dictionary<string, string> Row = Movimiento("OtroPago");
                Add(Row, "TipoOtroPagoSAT", OtroPago, "TipoOtroPago");
                Add(Row, "OtroPagoClaveSAT", OtroPago, "Clave");
                Add(Row, "OtroPagoConceptoSAT", OtroPago, "Concepto");
                Add(Row, "OtroPagoImporteSAT", OtroPago, "Importe");
                Add(Row, "OtroPagoSubsidioCausadoSAT", Child(OtroPago, "SubsidioAlEmpleo"), "SubsidioCausado");
                Add(Row, "CompensacionSaldoAFavorSAT", Child(OtroPago, "CompensacionSaldosAFavor"), "SaldoAFavor");
                Add(Row, "CompensacionAnioSAT", Child(OtroPago, "CompensacionSaldosAFavor"), "Año");
                Add(Row, "CompensacionRemanenteSalFavSAT", Child(OtroPago, "CompensacionSaldosAFavor"), "RemanenteSalFav");
            }
            foreach (XmlElement Incapacidad in Children(Child(Nomina, "Incapacidades"), "Incapacidad"))
            {
                Dictionary<string, string> Row = Movimiento("Incapacidad");
                Add(Row, "DiasIncapacidadSAT", Incapacidad, "DiasIncapacidad");
                Add(Row, "TipoIncapacidadSAT", Incapacidad, "TipoIncapacidad");
                Add(Row, "ImporteMonetarioSAT", Incapacidad, "ImporteMonetario");
                Add(Row, "DescuentoIncapacidadSAT", Incapacidad, "Descuento");
            }
            // Top-level HorasExtras elements each get their own row, unlike overtime nested in a
            // perception.
            foreach (XmlElement HorasExtra in Children(Child(Nomina, "HorasExtras"), "HorasExtra"))
                AddHorasExtra(Movimiento("HorasExtra"), HorasExtra);

            // A receipt without movements gets one row with the common data and no
            // TipoMovimientoSAT.
            if (Recibos.Count == 0)
                Recibos.Add(Comun);
            return Recibos;
        }

        private static void AddHorasExtra(Dictionary<string, string> Row, XmlElement HorasExtra)
        {
            Add(Row, "DiasHorasExtraSAT", HorasExtra, "Dias");
            Add(Row, "TipoHorasExtraSAT", HorasExtra, "TipoHoras");
            Add(Row, "HorasExtraSAT", HorasExtra, "HorasExtra");
            Add(Row, "ImportePagadoHorasExtraSAT", HorasExtra, "ImportePagado");
        }
    }
}
