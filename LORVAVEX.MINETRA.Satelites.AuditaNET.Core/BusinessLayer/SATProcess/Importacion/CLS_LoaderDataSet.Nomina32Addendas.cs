/*
 * Turns the pieces of one imported payroll document into objects and table rows.
 * CreateNomina12Object fills a payroll entity from two sources: flat tables in a DataSet (header,
 * deductions, incapacities, other payments) and the raw XML elements kept in
 * Comprobante.Complemento.Any (Emisor, Receptor, Percepciones). GetFilasHijas lets the
 * other-payment loop read only the child rows nested under the current row. CargarAddenda and
 * CargarEstadoDeCuentaCombustible parse XML text and append rows to tables of a DataSet the caller
 * owns. Each appended row takes its UUID from the last row of gMaestra, so the master row for the
 * same document must be added before either is called.
 */
#region NAMESPACES

using System;
using System.Collections.Generic;
using System.Linq;
using Ionic.Zip;
using System.Xml;
using System.Data;
using System.Xml.Xsl;
using CFDlibSerializer.Entities.Cfd32;
using System.Data.SqlClient;

#endregion

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess.Importacion
{
    public partial class CLS_LoaderDataSet
    {
        /// <summary>
        /// Metodo para construir La estrutura correspondiente a la tabla Complemento de Nomina 1.2
        /// </summary>
        private CFDLib.Entities.Complementos.Nomina12.NominaEntity CreateNomina12Object(DataSet Ds,
                                                                                                    Comprobante Comprobante)
        {
            // Any failure below, including FormatException from Convert or DateTime.Parse and the
            // missing-Deduccion exception, reaches the caller as a plain Exception whose message
            // holds the original message followed by its stack trace.
            try
            {

                // The entity is returned only when a Nomina table with at least one row exists;
                // every other path ends in the null return after the if blocks.
                CFDLib.Entities.Complementos.Nomina12.NominaEntity Nomina = new CFDLib.Entities.Complementos.Nomina12.NominaEntity();

                // A null DataSet or one without a Nomina table skips everything and yields null
                // instead of throwing.
                if (Ds != null
                    && Ds.Tables.Contains("Nomina"))
                {

                    // An empty Nomina table also yields null, which lets callers tell "no payroll
                    // data" apart from an empty entity.
                    if (Ds.Tables["Nomina"].Rows.Count > 0)
                    {

                        #region Comprobante

                        if (Ds.Tables["Nomina"].Columns.Contains("Version"))
                        {
                            // Only the first Nomina row is read; any further rows are ignored. For
                            // a DBNull cell, ToString gives an empty string, so text fields never
                            // receive null from here.
                            Nomina.Version = Ds.Tables["Nomina"].Rows[0]["Version"].ToString();
                        }

                        if (Ds.Tables["Nomina"].Columns.Contains("TipoNomina"))
                        {
                            Nomina.TipoNomina = Ds.Tables["Nomina"].Rows[0]["TipoNomina"].ToString();
                        }

                        if (Ds.Tables["Nomina"].Columns.Contains("TotalPercepciones")
                            && Ds.Tables["Nomina"].Rows[0]["TotalPercepciones"] != System.DBNull.Value)
                        {
                            // The DBNull test matters because DBNull.Value.ToString() is empty and
                            // Convert.ToDecimal("") throws; a cell that holds text is parsed with
                            // the current culture.
                            Nomina.TotalPercepciones = Convert.ToDecimal(Ds.Tables["Nomina"].Rows[0]["TotalPercepciones"].ToString());
                        }

                        if (Ds.Tables["Nomina"].Columns.Contains("TotalDeducciones")
                            && Ds.Tables["Nomina"].Rows[0]["TotalDeducciones"] != System.DBNull.Value)
                        {
                            Nomina.TotalDeducciones = Convert.ToDecimal(Ds.Tables["Nomina"].Rows[0]["TotalDeducciones"].ToString());
                        }

                        if (Ds.Tables["Nomina"].Columns.Contains("TotalOtrosPagos")
                            && Ds.Tables["Nomina"].Rows[0]["TotalOtrosPagos"] != System.DBNull.Value)
                        {
                            Nomina.TotalOtrosPagos = Convert.ToDecimal(Ds.Tables["Nomina"].Rows[0]["TotalOtrosPagos"].ToString());
                        }

                        if (Ds.Tables["Nomina"].Columns.Contains("NumDiasPagados")
                            && Ds.Tables["Nomina"].Rows[0]["NumDiasPagados"] != System.DBNull.Value)
                        {
                            // NumDiasPagados is kept as a decimal, so a value such as "15.5"
                            // survives without rounding.
                            Nomina.NumDiasPagados = Convert.ToDecimal(Ds.Tables["Nomina"].Rows[0]["NumDiasPagados"].ToString());
                        }

                        if (Ds.Tables["Nomina"].Columns.Contains("FechaInicialPago"))
                        {
                            // Date columns have no DBNull test: a null cell becomes "",
                            // DateTime.Parse throws, and the whole call fails through the outer
                            // catch.
                            Nomina.FechaInicialPago = DateTime.Parse(Ds.Tables["Nomina"].Rows[0]["FechaInicialPago"].ToString());
                        }

                        if (Ds.Tables["Nomina"].Columns.Contains("FechaFinalPago"))
                        {
                            Nomina.FechaFinalPago = DateTime.Parse(Ds.Tables["Nomina"].Rows[0]["FechaFinalPago"].ToString());
                        }

                        if (Ds.Tables["Nomina"].Columns.Contains("FechaPago"))
                        {
                            Nomina.FechaPago = DateTime.Parse(Ds.Tables["Nomina"].Rows[0]["FechaPago"].ToString());
                        }

                        #endregion Comprobante

                        #region Deducciones

                        // The Deducciones object is created only when its table has rows, so
                        // Nomina.Deducciones stays unset for payrolls without deductions.
                        if (Ds.Tables.Contains("Deducciones")
                            && Ds.Tables["Deducciones"].Rows.Count > 0)
                        {

                            Nomina.Deducciones = new CFDLib.Entities.Complementos.Nomina12.DeduccionesEntity();

                            // The totals come from the first Deducciones row only.
                            if (Ds.Tables["Deducciones"].Columns.Contains("TotalImpuestosRetenidos")
                                && Ds.Tables["Deducciones"].Rows[0]["TotalImpuestosRetenidos"] != DBNull.Value)
                            {
                                Nomina.Deducciones.TotalImpuestosRetenidos = Convert.ToDecimal(Ds.Tables["Deducciones"].Rows[0]["TotalImpuestosRetenidos"].ToString());
                            }

                            if (Ds.Tables["Deducciones"].Columns.Contains("TotalOtrasDeducciones")
                                && Ds.Tables["Deducciones"].Rows[0]["TotalOtrasDeducciones"] != DBNull.Value)
                            {
                                Nomina.Deducciones.TotalOtrasDeducciones = Convert.ToDecimal(Ds.Tables["Deducciones"].Rows[0]["TotalOtrasDeducciones"].ToString());
                            }

                            #region Deduccion

                            // When a Deducciones row exists but no Deduccion rows do, the else
                            // branch throws, and the outer catch rewraps that message with a stack
                            // trace.
                            if (Ds.Tables.Contains("Deduccion")
                                && Ds.Tables["Deduccion"].Rows.Count > 0)
                            {

                                Nomina.Deducciones.Deducciones = new List<CFDLib.Entities.Complementos.Nomina12.DeduccionEntity>();

                                // Every row of the Deduccion table is added, with no
                                // parent-relation filtering as the other-payment children get;
                                // this matches the single Deducciones row read above.
                                foreach (DataRow ComprobanteDeDeducciones in Ds.Tables["Deduccion"].Rows)
                                {
                                    CFDLib.Entities.Complementos.Nomina12.DeduccionEntity Deduccion = new CFDLib.Entities.Complementos.Nomina12.DeduccionEntity();

                                    // Each column is checked once per row; if a column is absent
                                    // the property keeps its default, and a DBNull text cell
                                    // becomes an empty string.
                                    if (Ds.Tables["Deduccion"].Columns.Contains("Clave")) 
                                    { 
                                        Deduccion.Clave = ComprobanteDeDeducciones["Clave"].ToString();
                                    }

                                    if (Ds.Tables["Deduccion"].Columns.Contains("Concepto")) 
                                    { 
                                        Deduccion.Concepto = ComprobanteDeDeducciones["Concepto"].ToString();
                                    }

                                    if (Ds.Tables["Deduccion"].Columns.Contains("Importe")
                                        && ComprobanteDeDeducciones["Importe"] != DBNull.Value)
                                    { 
                                        Deduccion.Importe = Convert.ToDecimal(ComprobanteDeDeducciones["Importe"].ToString());
                                    }

                                    if (Ds.Tables["Deduccion"].Columns.Contains("TipoDeduccion")) 
                                    {
                                        Deduccion.TipoDeduccion = ComprobanteDeDeducciones["TipoDeduccion"].ToString();
                                    }

                                    Nomina.Deducciones.Deducciones.Add(Deduccion);
                                }
                            }
                            else
                                throw new Exception("Este archivo no tiene nodo deduccion.");

                            #endregion Deduccion

                        }

                        #endregion Deducciones

                        #region Incapacidad

                        // Both the Incapacidades container table and the Incapacidad table must
                        // exist, but only Incapacidad rows are read; the list stays unset when
                        // either table is missing or the row table is empty.
                        if (Ds.Tables.Contains("Incapacidades") && Ds.Tables.Contains("Incapacidad")
                            && Ds.Tables["Incapacidad"].Rows.Count > 0)
                        {

                            Nomina.Incapacidades = new List<CFDLib.Entities.Complementos.Nomina12.IncapacidadEntity>();

                            foreach (DataRow ComprobanteIncapacidad in Ds.Tables["Incapacidad"].Rows)
                            {

                                CFDLib.Entities.Complementos.Nomina12.IncapacidadEntity IncapacidadEntity = new CFDLib.Entities.Complementos.Nomina12.IncapacidadEntity();

                                if (Ds.Tables["Incapacidad"].Columns.Contains("ImporteMonetario")
                                    && ComprobanteIncapacidad["ImporteMonetario"] != DBNull.Value)
                                {
                                    IncapacidadEntity.ImporteMonetario = Convert.ToDecimal(ComprobanteIncapacidad["ImporteMonetario"].ToString());
                                }

                                if (Ds.Tables["Incapacidad"].Columns.Contains("DiasIncapacidad")
                                    && ComprobanteIncapacidad["DiasIncapacidad"] != DBNull.Value)
                                {
                                    // The value is parsed as decimal and then cast, because
                                    // Convert.ToInt32 would reject text such as "3.00"; the cast
                                    // truncates, so "3.00" gives 3 and "2.9" gives 2.
                                    IncapacidadEntity.DiasIncapacidad = (int)Convert.ToDecimal(ComprobanteIncapacidad["DiasIncapacidad"].ToString().Trim());
                                }

                                if (Ds.Tables["Incapacidad"].Columns.Contains("TipoIncapacidad"))
                                {
                                    // TipoIncapacidad is copied as text; a DBNull cell becomes "".
                                    IncapacidadEntity.TipoIncapacidad = ComprobanteIncapacidad["TipoIncapacidad"].ToString();
                                }

                                Nomina.Incapacidades.Add(IncapacidadEntity);
                            }
                        }

                        #endregion Incapacidad

                        #region Otros pagos

                        #region OtroPago

                        // nodo <OtroPago>/<OtrosPagos>
                        if (Ds.Tables.Contains("OtrosPagos")
                            && Ds.Tables.Contains("OtroPago")
                            && Ds.Tables["OtroPago"].Rows.Count > 0)
                        {
                            // The list is built only when both the container and the row table
                            // exist and the row table has rows; otherwise Nomina.OtrosPagos stays
                            // unset.
                            Nomina.OtrosPagos = new List<CFDLib.Entities.Complementos.Nomina12.OtroPagoEntity>();

                            foreach (DataRow ComprobanteDeOtroPago in Ds.Tables["OtroPago"].Rows)
                            {

                                // One entity per OtroPago row, in table order; the nested subsidy
                                // and compensation values below are attached to this same entity
                                // before it is added.
                                CFDLib.Entities.Complementos.Nomina12.OtroPagoEntity OtroPago = new CFDLib.Entities.Complementos.Nomina12.OtroPagoEntity();

                                if (Ds.Tables["OtroPago"].Columns.Contains("TipoOtroPago"))
                                {
                                    OtroPago.TipoOtroPago = ComprobanteDeOtroPago["TipoOtroPago"].ToString();
                                }

                                if (Ds.Tables["OtroPago"].Columns.Contains("Clave"))
                                {
                                    OtroPago.Clave = ComprobanteDeOtroPago["Clave"].ToString();
                                }

                                if (Ds.Tables["OtroPago"].Columns.Contains("Concepto"))
                                {
                                    OtroPago.Concepto = ComprobanteDeOtroPago["Concepto"].ToString();
                                }

                                if (Ds.Tables["OtroPago"].Columns.Contains("Importe")
                                    && ComprobanteDeOtroPago["Importe"] != DBNull.Value)
                                {
                                    OtroPago.Importe = Convert.ToDecimal(ComprobanteDeOtroPago["Importe"].ToString());
                                }

                                // The table check is needed because Ds.Tables with an unknown name
                                // returns null, and GetFilasHijas would then fail when it reads
                                // rows from it.
                                if (Ds.Tables.Contains("SubsidioAlEmpleo"))
                                {
                                    // Only the SubsidioAlEmpleo rows nested under this OtroPago
                                    // are visited; with several, the last one is kept.
                                    foreach (DataRow ComprobanteSubsidioAlEmpleo in GetFilasHijas(ComprobanteDeOtroPago, Ds.Tables["SubsidioAlEmpleo"]))
                                    {
                                        // A fresh entity is created per visited row and assigned
                                        // to OtroPago at the end of the loop body, so later rows
                                        // replace earlier ones.
                                        CFDLib.Entities.Complementos.Nomina12.SubsidioAlEmpleoEntity SubsidioAlEmpleo = new CFDLib.Entities.Complementos.Nomina12.SubsidioAlEmpleoEntity();
                                        if (Ds.Tables["SubsidioAlEmpleo"].Columns.Contains("SubsidioCausado")
                                            && ComprobanteSubsidioAlEmpleo["SubsidioCausado"] != DBNull.Value)
                                        {
                                            SubsidioAlEmpleo.SubsidioCausado = Convert.ToDecimal(ComprobanteSubsidioAlEmpleo["SubsidioCausado"].ToString());
                                        }

                                        OtroPago.SubsidioAlEmpleo = SubsidioAlEmpleo;
                                    }
                                }

                                // Skipped when the table is absent, leaving
                                // OtroPago.CompensacionSaldosAFavor unset.
                                if (Ds.Tables.Contains("CompensacionSaldosAFavor"))
                                {
                                    // As with the subsidy table, only the CompensacionSaldosAFavor
                                    // rows nested under this OtroPago are visited.
                                    foreach (DataRow ComprobanteCompensacionSaldosAFavor in GetFilasHijas(ComprobanteDeOtroPago, Ds.Tables["CompensacionSaldosAFavor"]))
                                    {
                                        CFDLib.Entities.Complementos.Nomina12.CompensacionSaldosAFavorEntity CompensacionSaldosAFavor = new CFDLib.Entities.Complementos.Nomina12.CompensacionSaldosAFavorEntity();

                                        if (Ds.Tables["CompensacionSaldosAFavor"].Columns.Contains("SaldoAFavor")
                                            && ComprobanteCompensacionSaldosAFavor["SaldoAFavor"] != DBNull.Value)
                                            CompensacionSaldosAFavor.SaldoAFavor = Convert.ToDecimal(ComprobanteCompensacionSaldosAFavor["SaldoAFavor"].ToString());

                                        // Año is parsed as Int32 from the text, so a value with
                                        // decimals throws and ends the whole call through the
                                        // outer catch.
                                        if (Ds.Tables["CompensacionSaldosAFavor"].Columns.Contains("Año")
                                            && ComprobanteCompensacionSaldosAFavor["Año"] != DBNull.Value)
                                            CompensacionSaldosAFavor.Año = Convert.ToInt32(ComprobanteCompensacionSaldosAFavor["Año"].ToString());

                                        if (Ds.Tables["CompensacionSaldosAFavor"].Columns.Contains("RemanenteSalFav")
                                            && ComprobanteCompensacionSaldosAFavor["RemanenteSalFav"] != DBNull.Value)
                                            CompensacionSaldosAFavor.RemanenteSalFav = Convert.ToDecimal(ComprobanteCompensacionSaldosAFavor["RemanenteSalFav"].ToString());

                                        // As with the subsidy, the entity from the last visited
                                        // row is the one kept.
                                        OtroPago.CompensacionSaldosAFavor = CompensacionSaldosAFavor;
                                    }
                                }

                                Nomina.OtrosPagos.Add(OtroPago);
                            }
                        }

                        #endregion OtroPago

                        #endregion Otros pagos

                        // Comprobante and its Complemento are dereferenced without a null test, so
                        // both must be set whenever the Nomina table has rows; a null Any list
                        // only skips this section.
                        if (Comprobante.Complemento.Any != null
                            && Comprobante.Complemento.Any.Count > 0)
                        {

                            // The foreach casts each item to XmlElement, so every entry of Any
                            // must be an element.
                            foreach (XmlElement xanyElement in Comprobante.Complemento.Any)
                            {

                                // The match is on the qualified name including the prefix, so a
                                // Nomina element written with any other prefix is skipped and the
                                // DataSet values above are all the entity gets.
                                if (xanyElement.Name == "nomina12:Nomina")
                                {

                                    #region Emisor

                                    // GetElementsByTagName searches all descendants by qualified
                                    // name; only the first Emisor match is parsed.
                                    if (xanyElement.GetElementsByTagName("nomina12:Emisor").Count > 0)
                                    {

                                        Nomina.Emisor = new CFDLib.Entities.Complementos.Nomina12.EmisorEntity();
                                        // The reader is opened in element-fragment mode on the
                                        // OuterXml, so ReadXml infers a schema where Emisor's
                                        // attributes become columns of the first table and child
                                        // elements such as EntidadSNCF become their own tables.
                                        XmlTextReader xEmisor = new XmlTextReader(xanyElement.GetElementsByTagName("nomina12:Emisor").Item(0).OuterXml, XmlNodeType.Element, null);
                                        DataSet dsEmisor = new DataSet();
                                        dsEmisor.ReadXml(xEmisor);

                                        // Guards the Tables[0] access below, since an inferred
                                        // DataSet may have no tables.
                                        if (dsEmisor.Tables.Count > 0)
                                        {
                                            DataTable dtEmisor = new DataTable();
                                            // The first inferred table is the one for the Emisor
                                            // element itself.
                                            dtEmisor = dsEmisor.Tables[0];

                                            // If several rows appear, each overwrites the same
                                            // properties, so the last row's values remain.
                                            foreach (DataRow r in dtEmisor.Rows)
                                            {
                                                if (dtEmisor.Columns.Contains("RfcPatronOrigen"))
                                                    Nomina.Emisor.RfcPatronOrigen = r["RfcPatronOrigen"].ToString();

                                                if (dtEmisor.Columns.Contains("Curp"))
                                                    Nomina.Emisor.Curp = r["Curp"].ToString();

                                                if (dtEmisor.Columns.Contains("RegistroPatronal"))
                                                    Nomina.Emisor.RegistroPatronal = r["RegistroPatronal"].ToString();
                                            }
                                        }

                                        // When the EntidadSNCF table exists but has no rows, the
                                        // empty entity created next stays on Emisor.
                                        if (dsEmisor.Tables.Contains("EntidadSNCF"))
                                        {
                                            Nomina.Emisor.EntidadSNCF = new CFDLib.Entities.Complementos.Nomina12.EntidadSNCFEntity();
                                            foreach (DataRow r in dsEmisor.Tables["EntidadSNCF"].Rows)
                                            {
                                                CFDLib.Entities.Complementos.Nomina12.EntidadSNCFEntity EntidadSNCF = new CFDLib.Entities.Complementos.Nomina12.EntidadSNCFEntity();

                                                if (dsEmisor.Tables["EntidadSNCF"].Columns.Contains("OrigenRecurso"))
                                                    EntidadSNCF.OrigenRecurso = r["OrigenRecurso"].ToString();

                                                if (dsEmisor.Tables["EntidadSNCF"].Columns.Contains("MontoRecursoPropio")
                                                    && r["MontoRecursoPropio"] != DBNull.Value)
                                                    EntidadSNCF.MontoRecursoPropio = Convert.ToDecimal(r["MontoRecursoPropio"].ToString());

                                                // Each row replaces the previous entity, so only the
                                                // last EntidadSNCF row is kept.
                                                Nomina.Emisor.EntidadSNCF = EntidadSNCF;
                                            }
                                        }
                                    }

                                    #endregion Emisor

                                    #region Receptor

                                    if (xanyElement.GetElementsByTagName("nomina12:Receptor").Count > 0)
                                    {

                                        Nomina.Receptor = new CFDLib.Entities.Complementos.Nomina12.ReceptorEntity();
                                        // Same fragment parse as Emisor: Receptor attributes
                                        // become columns of Tables[0], and SubContratacion
                                        // children become a separate table.
                                        XmlTextReader xReceptor = new XmlTextReader(xanyElement.GetElementsByTagName("nomina12:Receptor").Item(0).OuterXml, XmlNodeType.Element, null);
                                        DataSet dsReceptor = new DataSet();

                                        dsReceptor.ReadXml(xReceptor);

                                        DataTable dtReceptor = new DataTable();
                                        dtReceptor = dsReceptor.Tables[0];

                                        // With more than one row, the last row's values overwrite
                                        // earlier ones.
                                        foreach (DataRow r in dtReceptor.Rows)
                                        {
                                            if (dtReceptor.Columns.Contains("ClaveEntFed"))
                                                Nomina.Receptor.ClaveEntFed = r["ClaveEntFed"].ToString();

                                            if (dtReceptor.Columns.Contains("SalarioDiarioIntegrado")
                                                && r["SalarioDiarioIntegrado"] != DBNull.Value)
                                                Nomina.Receptor.SalarioDiarioIntegrado = Convert.ToDecimal(r["SalarioDiarioIntegrado"].ToString());

                                            if (dtReceptor.Columns.Contains("SalarioBaseCotApor")
                                                && r["SalarioBaseCotApor"] != DBNull.Value)
                                                Nomina.Receptor.SalarioBaseCotApor = Convert.ToDecimal(r["SalarioBaseCotApor"].ToString());

                                            if (dtReceptor.Columns.Contains("Banco"))
                                                Nomina.Receptor.Banco = r["Banco"].ToString();

                                            if (dtReceptor.Columns.Contains("PeriodicidadPago"))
                                                Nomina.Receptor.PeriodicidadPago = r["PeriodicidadPago"].ToString();

                                            if (dtReceptor.Columns.Contains("RiesgoPuesto"))
                                                Nomina.Receptor.RiesgoPuesto = r["RiesgoPuesto"].ToString();

                                            if (dtReceptor.Columns.Contains("Puesto"))
                                                Nomina.Receptor.Puesto = r["Puesto"].ToString();

                                            if (dtReceptor.Columns.Contains("Departamento"))
                                                Nomina.Receptor.Departamento = r["Departamento"].ToString();

                                            if (dtReceptor.Columns.Contains("NumEmpleado"))
                                                Nomina.Receptor.NumEmpleado = r["NumEmpleado"].ToString();

                                            if (dtReceptor.Columns.Contains("TipoRegimen"))
                                                Nomina.Receptor.TipoRegimen = r["TipoRegimen"].ToString();

                                            if (dtReceptor.Columns.Contains("TipoJornada"))
                                                Nomina.Receptor.TipoJornada = r["TipoJornada"].ToString();

                                            if (dtReceptor.Columns.Contains("Sindicalizado"))
                                                Nomina.Receptor.Sindicalizado = r["Sindicalizado"].ToString();

                                            if (dtReceptor.Columns.Contains("TipoContrato"))
                                                Nomina.Receptor.TipoContrato = r["TipoContrato"].ToString();

                                            // The column name includes the accented letter and
                                            // must match the XML attribute name exactly.
                                            if (dtReceptor.Columns.Contains("Antigüedad"))
                                                Nomina.Receptor.Antigüedad = r["Antigüedad"].ToString();

                                            // A present but empty value throws in DateTime.Parse
                                            // and aborts the whole call.
                                            if (dtReceptor.Columns.Contains("FechaInicioRelLaboral"))
                                                Nomina.Receptor.FechaInicioRelLaboral = DateTime.Parse(r["FechaInicioRelLaboral"].ToString());

                                            if (dtReceptor.Columns.Contains("NumSeguridadSocial"))
                                                Nomina.Receptor.NumSeguridadSocial = r["NumSeguridadSocial"].ToString();

                                            if (dtReceptor.Columns.Contains("Curp"))
                                                Nomina.Receptor.Curp = r["Curp"].ToString();

                                            if (dtReceptor.Columns.Contains("CuentaBancaria"))
                                                Nomina.Receptor.CuentaBancaria = r["CuentaBancaria"].ToString();

                                        }

                                        // Unlike EntidadSNCF, every SubContratacion row is kept,
                                        // in document order.
                                        if (dsReceptor.Tables.Contains("SubContratacion"))
                                        {
                                            Nomina.Receptor.SubContrataciones = new List<CFDLib.Entities.Complementos.Nomina12.SubContratacionEntity>();
                                            foreach (DataRow r in dsReceptor.Tables["SubContratacion"].Rows)
                                            {
                                                CFDLib.Entities.Complementos.Nomina12.SubContratacionEntity TipoSubContratacion = new CFDLib.Entities.Complementos.Nomina12.SubContratacionEntity();

                                                if (dsReceptor.Tables["SubContratacion"].Columns.Contains("RfcLabora"))
                                                    TipoSubContratacion.RfcLabora = r["RfcLabora"].ToString();

                                                if (dsReceptor.Tables["SubContratacion"].Columns.Contains("PorcentajeTiempo")
                                                    && r["PorcentajeTiempo"] != DBNull.Value)
                                                {
                                                    // PorcentajeTiempo is parsed with the current
                                                    // culture, like the other decimal fields.
                                                    TipoSubContratacion.PorcentajeTiempo = Convert.ToDecimal(r["PorcentajeTiempo"].ToString());
                                                }

                                                Nomina.Receptor.SubContrataciones.Add(TipoSubContratacion);
                                            }
                                        }
                                    }

                                    #endregion Receptor

                                    #region Percepciones complemento Nomina 1.2

                                    // From here on, values are read straight from XML attributes
                                    // instead of an inferred DataSet, so each attribute is matched
                                    // by exact name and any unlisted attribute is ignored.
                                    if (xanyElement.GetElementsByTagName("nomina12:Percepciones").Count > 0)
                                    {
                                        Nomina.Percepciones = new CFDLib.Entities.Complementos.Nomina12.PercepcionesEntity();

                                        // Only the first Percepciones element supplies the totals;
                                        // a missing attribute leaves its total at the default.
                                        foreach (XmlAttribute xmlAttributePercepciones in xanyElement.GetElementsByTagName("nomina12:Percepciones").Item(0).Attributes)
                                        {
                                            switch (xmlAttributePercepciones.Name)
                                            {
                                                case "TotalExento":
                                                    Nomina.Percepciones.TotalExento = Convert.ToDecimal(xmlAttributePercepciones.Value);
                                                    break;
                                                case "TotalGravado":
                                                    Nomina.Percepciones.TotalGravado = Convert.ToDecimal(xmlAttributePercepciones.Value);
                                                    break;
                                                case "TotalSueldos":
                                                    Nomina.Percepciones.TotalSueldos = Convert.ToDecimal(xmlAttributePercepciones.Value);
                                                    break;
                                            }
                                        }

                                        // The list is created even when no Percepcion elements
                                        // exist, so Percepciones.Percepciones is never null once
                                        // this block runs.
                                        Nomina.Percepciones.Percepciones = new List<CFDLib.Entities.Complementos.Nomina12.PercepcionEntity>();
                                        // The search covers every Percepcion anywhere under the
                                        // Nomina element, not only direct children of the first
                                        // Percepciones.
                                        foreach (XmlNode xmlNodePercepcion in xanyElement.GetElementsByTagName("nomina12:Percepcion"))
                                        {
                                            CFDLib.Entities.Complementos.Nomina12.PercepcionEntity TipoPercepcion = new CFDLib.Entities.Complementos.Nomina12.PercepcionEntity();
                                            foreach (XmlAttribute xmlAttributePercepcion in xmlNodePercepcion.Attributes)
                                            {
                                                switch (xmlAttributePercepcion.Name)
                                                {
                                                    case "Clave":
                                                        TipoPercepcion.Clave = xmlAttributePercepcion.Value;
                                                        break;
                                                    case "Concepto":
                                                        TipoPercepcion.Concepto = xmlAttributePercepcion.Value;
                                                        break;
                                                    case "ImporteExento":
                                                        // Convert.ToDecimal on attribute text uses the
                                                        // current culture, so a separator that differs from
                                                        // the culture's can misparse or throw.
                                                        TipoPercepcion.ImporteExento = Convert.ToDecimal(xmlAttributePercepcion.Value);
                                                        break;
                                                    case "ImporteGravado":
                                                        TipoPercepcion.ImporteGravado = Convert.ToDecimal(xmlAttributePercepcion.Value);
                                                        break;
                                                    case "TipoPercepcion":
                                                        TipoPercepcion.TipoPercepcion =xmlAttributePercepcion.Value;
                                                        break;
                                                }
                                            }

                                            // HorasExtra
                                            List<CFDLib.Entities.Complementos.Nomina12.HorasExtraEntity> xlstHorasExtra;
                                            // A new list per Percepcion means HorasExtra is empty
                                            // rather than null when an item has no overtime
                                            // children.
                                            xlstHorasExtra = new List<CFDLib.Entities.Complementos.Nomina12.HorasExtraEntity>();

                                            // Only direct children are scanned, so HorasExtra
                                            // elements nested deeper are not collected.
                                            foreach (XmlNode xmlNodeHorasExtra in xmlNodePercepcion.ChildNodes)
                                            {
                                                if (xmlNodeHorasExtra.Name.ToString() == "nomina12:HorasExtra")
                                                {
                                                    CFDLib.Entities.Complementos.Nomina12.HorasExtraEntity HorasExtra = new CFDLib.Entities.Complementos.Nomina12.HorasExtraEntity();
                                                    foreach (XmlAttribute xmlAttributeHorasExtra in xmlNodeHorasExtra.Attributes)
                                                    {
                                                        switch (xmlAttributeHorasExtra.Name) {
                                                            case "TipoHoras":
                                                                HorasExtra.TipoHoras = xmlAttributeHorasExtra.Value;
                                                                break;
                                                            case "Dias":
                                                                // Dias and HorasExtra are parsed as Int32, so text
                                                                // such as "2.0" throws and aborts the call.
                                                                HorasExtra.Dias = Convert.ToInt32(xmlAttributeHorasExtra.Value);
                                                                break;
                                                            case "HorasExtra":
                                                                HorasExtra.HorasExtra = Convert.ToInt32(xmlAttributeHorasExtra.Value);
                                                                break;
                                                            case "ImportePagado":
                                                                HorasExtra.ImportePagado = Convert.ToDecimal(xmlAttributeHorasExtra.Value);
                                                                break;
                                                        }
                                                    }
                                                    xlstHorasExtra.Add(HorasExtra);
                                                }
                                            }
                                            TipoPercepcion.HorasExtra = xlstHorasExtra;

                                            // A second pass over the same children; when several
                                            // AccionesOTitulos exist, the last one is kept.
                                            foreach (XmlNode xmlNodeAccionesOTitulos in xmlNodePercepcion.ChildNodes)
                                            {
                                                if (xmlNodeAccionesOTitulos.Name.ToString() == "nomina12:AccionesOTitulos")
                                                {
                                                    CFDLib.Entities.Complementos.Nomina12.AccionesOTitulosEntity AccionesOTitulos = new CFDLib.Entities.Complementos.Nomina12.AccionesOTitulosEntity();
                                                    foreach (XmlAttribute xmlAttributeAccionesOTitulos in xmlNodeAccionesOTitulos.Attributes)
                                                    {
                                                        switch (xmlAttributeAccionesOTitulos.Name)
                                                        {
                                                            case "ValorMercado":
                                                                AccionesOTitulos.ValorMercado = Convert.ToDecimal(xmlAttributeAccionesOTitulos.Value);
                                                                break;
                                                            case "PrecioAlOtorgarse":
                                                                AccionesOTitulos.PrecioAlOtorgarse = Convert.ToDecimal(xmlAttributeAccionesOTitulos.Value);
                                                                break;
                                                        }
                                                    }
                                                    TipoPercepcion.AccionesOTitulos = AccionesOTitulos;
                                                }
                                            }

                                            Nomina.Percepciones.Percepciones.Add(TipoPercepcion);
                                        }

                                        // Searched across the whole Nomina element; each match
                                        // replaces the previous one, so the last
                                        // JubilacionPensionRetiro wins.
                                        foreach (XmlNode xmlNodeJubilacionPensionRetiro in xanyElement.GetElementsByTagName("nomina12:JubilacionPensionRetiro"))
                                        {
                                            CFDLib.Entities.Complementos.Nomina12.JubilacionPensionRetiroEntity JubilacionPensionRetiro = new CFDLib.Entities.Complementos.Nomina12.JubilacionPensionRetiroEntity();
                                            foreach (XmlAttribute xmlAttributeJubilacionPensionRetiro in xmlNodeJubilacionPensionRetiro.Attributes)
                                            {
                                                switch (xmlAttributeJubilacionPensionRetiro.Name)
                                                {
                                                    case "TotalUnaExhibicion":
                                                        JubilacionPensionRetiro.TotalUnaExhibicion = Convert.ToDecimal(xmlAttributeJubilacionPensionRetiro.Value);
                                                        break;
                                                    case "TotalParcialidad":
                                                        JubilacionPensionRetiro.TotalParcialidad = Convert.ToDecimal(xmlAttributeJubilacionPensionRetiro.Value);
                                                        break;
                                                    case "MontoDiario":
                                                        JubilacionPensionRetiro.MontoDiario = Convert.ToDecimal(xmlAttributeJubilacionPensionRetiro.Value);
                                                        break;
                                                    case "IngresoAcumulable":
                                                        JubilacionPensionRetiro.IngresoAcumulable = Convert.ToDecimal(xmlAttributeJubilacionPensionRetiro.Value);
                                                        break;
                                                    case "IngresoNoAcumulable":
                                                        JubilacionPensionRetiro.IngresoNoAcumulable = Convert.ToDecimal(xmlAttributeJubilacionPensionRetiro.Value);
                                                        break;
                                                }
                                            }
                                            // The assignment is inside the loop, so with zero
                                            // matches the property is left unset.
                                            Nomina.Percepciones.JubilacionPensionRetiro = JubilacionPensionRetiro;
                                        }

                                        // Same pattern as the pension block: one property, and the
                                        // last SeparacionIndemnizacion element wins.
                                        foreach (XmlNode xmlNodeSeparacionIndemnizacion in xanyElement.GetElementsByTagName("nomina12:SeparacionIndemnizacion"))
                                        {
                                            CFDLib.Entities.Complementos.Nomina12.SeparacionIndemnizacionEntity SeparacionIndemnizacion = new CFDLib.Entities.Complementos.Nomina12.SeparacionIndemnizacionEntity();
                                            foreach (XmlAttribute xmlAttributeSeparacionIndemnizacion in xmlNodeSeparacionIndemnizacion.Attributes)
                                            {
                                                switch (xmlAttributeSeparacionIndemnizacion.Name)
                                                {
                                                    case "NumAñosServicio":
                                                        // NumAñosServicio is parsed as Int32 and must be
                                                        // whole-number text.
                                                        SeparacionIndemnizacion.NumAñosServicio = Convert.ToInt32(xmlAttributeSeparacionIndemnizacion.Value);
                                                        break;
                                                    case "TotalPagado":
                                                        SeparacionIndemnizacion.TotalPagado = Convert.ToDecimal(xmlAttributeSeparacionIndemnizacion.Value);
                                                        break;
                                                    case "UltimoSueldoMensOrd":
                                                        SeparacionIndemnizacion.UltimoSueldoMensOrd = Convert.ToDecimal(xmlAttributeSeparacionIndemnizacion.Value);
                                                        break;
                                                    case "IngresoAcumulable":
                                                        SeparacionIndemnizacion.IngresoAcumulable = Convert.ToDecimal(xmlAttributeSeparacionIndemnizacion.Value);
                                                        break;
                                                    case "IngresoNoAcumulable":
                                                        SeparacionIndemnizacion.IngresoNoAcumulable = Convert.ToDecimal(xmlAttributeSeparacionIndemnizacion.Value);
                                                        break;
                                                }
                                            }
                                            Nomina.Percepciones.SeparacionIndemnizacion = SeparacionIndemnizacion;
                                        }
                                    }

                                    #endregion Percepciones complemento Nomina 1.2
                                }
                            }
                        }

                        // The entity is returned even when no Nomina element was found in the
                        // complement, carrying only the values taken from the DataSet.
                        return Nomina;
                    }
                }

                // Reached for a null DataSet, a missing Nomina table, or an empty one.
                return null;

            }
            catch (Exception ex)
            {
                // The original exception type is not kept; callers only see Exception with the
                // combined text.
                throw new Exception(ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the rows of hija that belong to padre: it looks for a relation from padre's
        /// table to hija, as ReadXml creates for nested elements, and returns only those child
        /// rows. With two OtroPago rows each owning one subsidy, the first call returns one row,
        /// not both.
        /// </summary>
        private static DataRow[] GetFilasHijas(DataRow padre, DataTable hija)
        {
            foreach (DataRelation relacion in padre.Table.ChildRelations)
            {
                if (relacion.ChildTable == hija)
                    return padre.GetChildRows(relacion);
            }
            // Without a matching relation, Select() with no filter returns every row of hija, so
            // each parent then sees all of them.
            return hija.Select();
        }

        /// <summary>
        /// Maps a one-letter document type to a lowercase word. Input is upper-cased first, so "i"
        /// gives "ingreso"; "N" returns the same word as "E"; any other value comes back
        /// lower-cased, so "X" gives "x". A null argument throws at ToUpper.
        /// </summary>
        public string GetTipoComprobante(string tipo)
        {
            switch (tipo.ToUpper())
            {
                case "P":
                    return "pago";
                case "I":
                    return "ingreso";
                case "E":
                    return "egreso";
                case "T":
                    return "traslado";
                case "N":
                    return "egreso";
                default:
                    return tipo.ToLower();
            }
        }

        /// <summary>
        /// Returns the Spanish name of the month of FechaPago; DateTime.Month is always 1 to 12, so
        /// the null default is reached by no DateTime value.
        /// </summary>
        private string GetMonthName(DateTime FechaPago)
        {
            switch (FechaPago.Month)
            {
                case 1:		// One
                    return "Enero";

                case 2:		// Two
                    return "Febrero";

                case 3:		// Three
                    return "Marzo";

                case 4:		// Four
                    return "Abril";

                case 5:		// Five
                    return "Mayo";

                case 6:		// Six
                    return "Junio";

                case 7:		// Seven
                    return "Julio";

                case 8:		// Eight
                    return "Agosto";

                case 9:		// Nine
                    return "Septiembre";

                case 10:		// Ten
                    return "Octubre";

                case 11:		// Eleven
                    return "Noviembre";

                case 12:		// Twelve
                    return "Diciembre";

                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds a key by joining six parts with no separators: RFC, NumEmpleado, both dates as
        /// eight-digit yyyyMMdd, the UUID without hyphens, then TipoNomina without spaces. With RFC
        /// "ABC", employee "7", UUID "a-b" and type "O N", the result is "ABC7", sixteen date
        /// digits, "ab" and "ON".
        /// </summary>
        private string CrearClaveNomina(string RFC, string NumEmpleado, DateTime FechaInicial, DateTime FechaFin, string TipoNomina, string UUID)
        {
            try
            {

                // A null or empty TipoNomina becomes "" so the key can still be built; any spaces
                // inside it are removed.
                if (!string.IsNullOrEmpty(TipoNomina))
                {
                    TipoNomina = TipoNomina.Replace(" ", "");
                }
                else
                {
                    TipoNomina = string.Empty;
                }

                // The UUID is dereferenced for Replace, so a null UUID throws and is rewrapped by
                // the catch below with only its message.
                return String.Format("{0}{1}{2}{3}{4}{5}",
                    RFC,
                    NumEmpleado,
                    FechaInicial.ToString("yyyyMMdd"),
                    FechaFin.ToString("yyyyMMdd"),
                    UUID.Replace("-", string.Empty),
                    TipoNomina);
            }
            catch (Exception ex)
            {
                // Only the message survives; the original stack trace and exception type are
                // dropped.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Appends at most one AddendaNumOrden row per call, taken from the first numOrden element
        /// with non-blank text. Needs AddendaNumOrden and gMaestra tables in data, and at least one
        /// gMaestra row.
        /// </summary>
        private void CargarAddenda(DataSet data, string XmlContent)
        {
            string NumOrden = string.Empty;

            XmlDocument doc = new XmlDocument();

            // A parse failure is swallowed; the document then has no root element and the check
            // below adds nothing.
            try { doc.LoadXml(XmlContent); }
            catch (Exception ex) { }

            if (doc != null &&
                doc.DocumentElement != null)
            {
                // Matches elements named exactly numOrden without a prefix; the loop keeps the
                // first non-blank text, and if all are blank NumOrden ends blank and no row is
                // added.
                foreach (XmlNode xNode in doc.GetElementsByTagName("numOrden"))
                {
                    NumOrden = xNode.InnerText;

                    if (!string.IsNullOrWhiteSpace(NumOrden))
                    {
                        break;
                    }
                }

                if (!string.IsNullOrWhiteSpace(NumOrden))
                {
                    // The new keys are the current row count plus one: with 3 rows already
                    // present, CVE_ENC and NUM_DOC both become 4.
                    int i = data.Tables["AddendaNumOrden"].Rows.Count;
                    // The last gMaestra row is taken as the document being loaded; with no rows,
                    // index -1 throws and the exception is not caught here.
                    int intgMaestra = data.Tables["gMaestra"].Rows.Count;
                    DataRow drAddendaNumOrden = data.Tables["AddendaNumOrden"].NewRow();
                    drAddendaNumOrden["CVE_ENC"] = i + 1;
                    drAddendaNumOrden["CVE_BLOQ"] = DBNull.Value;
                    drAddendaNumOrden["NUM_DOC"] = i + 1;
                    drAddendaNumOrden["FHA_ALTA"] = DateTime.Now;
                    drAddendaNumOrden["FHA_CAMBIO"] = DBNull.Value;
                    // The creating user comes from the global current-user login, not from the
                    // XML.
                    drAddendaNumOrden["USUARIO"] = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
                    drAddendaNumOrden["ULTIMOUSR"] = DBNull.Value;
                    drAddendaNumOrden["ACTUALIZADO"] = DBNull.Value;
                    drAddendaNumOrden["NUMDOCPADRE"] = 0;
                    drAddendaNumOrden["BLQPADRE"] = 0;
                    drAddendaNumOrden["CONT_ENC"] = 1;

                    drAddendaNumOrden["numOrden"] = NumOrden;
                    // Linking by UUID ties the addenda row to the most recently added master row,
                    // so the master row must be inserted before this call.
                    drAddendaNumOrden["UUID"] = data.Tables["gMaestra"].Rows[intgMaestra - 1]["UUID"].ToString();

                    // The row's own Table is AddendaNumOrden, so this adds it to the same table it
                    // was created from.
                    drAddendaNumOrden.Table.Rows.Add(drAddendaNumOrden);
                }
            }
        }

        /// <summary>
        /// Adds one EstadoDeCuentaCombustible row per statement element found. Elements with the
        /// ecc12 prefix are used; ecc11 ones are read only when no ecc12 element exists. Every
        /// error inside is swallowed.
        /// </summary>
        private void CargarEstadoDeCuentaCombustible(DataSet data, string XmlContent)
        {            
            XmlDocument doc = new XmlDocument();

            // A failed parse leaves an empty document, so no nodes are found and nothing is added.
            try { doc.LoadXml(XmlContent); }
            catch (Exception ex) { }

            try { 
                System.Xml.XmlNodeList nodeList = null;
                nodeList = doc.GetElementsByTagName("ecc12:EstadoDeCuentaCombustible");

                // The two prefixes are never mixed: a document with both yields only the ecc12
                // rows.
                if(nodeList.Count == 0) {
                    nodeList = doc.GetElementsByTagName("ecc11:EstadoDeCuentaCombustible");
                }

                foreach (XmlNode xmlNode in nodeList)
                {
                    // The count is read again for each node, so two statements in one document get
                    // keys n+1 and n+2.
                    int i = data.Tables["EstadoDeCuentaCombustible"].Rows.Count;                    
                    DataRow _drEstadoDeCuentaCombustible = data.Tables["EstadoDeCuentaCombustible"].NewRow();
                    _drEstadoDeCuentaCombustible["CVE_ENC"] = i + 1;
                    _drEstadoDeCuentaCombustible["CVE_BLOQ"] = DBNull.Value;
                    _drEstadoDeCuentaCombustible["NUM_DOC"] = i + 1;
                    _drEstadoDeCuentaCombustible["FHA_ALTA"] = DateTime.Now;
                    _drEstadoDeCuentaCombustible["FHA_CAMBIO"] = DBNull.Value;
                    _drEstadoDeCuentaCombustible["USUARIO"] = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
                    _drEstadoDeCuentaCombustible["ULTIMOUSR"] = DBNull.Value;
                    _drEstadoDeCuentaCombustible["ACTUALIZADO"] = DBNull.Value;
                    _drEstadoDeCuentaCombustible["NUMDOCPADRE"] = 0;
                    _drEstadoDeCuentaCombustible["BLQPADRE"] = 0;
                    _drEstadoDeCuentaCombustible["CONT_ENC"] = 1;

                    // Attributes not in the switch are ignored, and their columns keep the new
                    // row's defaults.
                    foreach (XmlAttribute xmlAttribute in xmlNode.Attributes) {
                        // Names are compared lower-cased, so "SubTotal" and "subtotal" both match.
                        switch (xmlAttribute.Name.ToLower()) 
                        {
                            case "tipooperacion":
                                _drEstadoDeCuentaCombustible["TipoOperacion"] = xmlAttribute.Value;
                                break;
                            case "numerodecuenta":
                                _drEstadoDeCuentaCombustible["NumeroDeCuenta"] = xmlAttribute.Value;
                                break;
                            case "subtotal":
                                _drEstadoDeCuentaCombustible["SubTotal"] = Convert.ToDouble(xmlAttribute.Value);
                                break;
                            case "total":
                                // The UUID from the last gMaestra row is set only when a total
                                // attribute is present; without one, the row's UUID column keeps
                                // its default.
                                int intgMaestra = data.Tables["gMaestra"].Rows.Count;
                                _drEstadoDeCuentaCombustible["Total"] = Convert.ToDouble(xmlAttribute.Value);
                                _drEstadoDeCuentaCombustible["UUID"] = data.Tables["gMaestra"].Rows[intgMaestra - 1]["UUID"].ToString();
                                break;
                        }
                    }

                    // The row is added only after all attributes succeed, so a failure while
                    // filling it leaves no partial row in the table.
                    _drEstadoDeCuentaCombustible.Table.Rows.Add(_drEstadoDeCuentaCombustible);
                }
            }
            catch (Exception ex) { }
        }
    }
}
