/*
 * Builds one payroll complement entity from two sources: a DataSet of tables named after the
 * payroll nodes, and the raw XML elements kept in the voucher's Complemento.
 * CreateNomina12Object3_3 first copies the header totals and dates, the deductions, the
 * disabilities and the other payments from the DataSet. It then walks each nomina12:Nomina element
 * in Comprobante.Complemento.Any to fill Emisor, Receptor and Percepciones, which the DataSet part
 * never sets. Emisor and Receptor are reloaded into small DataSets of their own through ReadXml,
 * while Percepciones and its children are read attribute by attribute. GetRowsForParent narrows
 * the nested OtroPago child tables to the rows that belong to one OtroPago row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Xml;
using CFDlibSerializer;
using CFDLib.Entities.Complementos.Nomina12;

namespace  LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess.Importacion
{
    public partial class CLS_LoaderDataSet
    {
        #region Nomina12
        /// <summary>
        /// Returns null when Ds is null, has no Nomina table or that table has no rows; in that
        /// case Comprobante is never touched. Otherwise it returns the entity with whatever was
        /// found, and absent columns or tables leave properties at their defaults. Past that guard,
        /// Comprobante and its Complemento are dereferenced without checks, so a null there ends in
        /// the catch below. The entity is assembled in a fixed order: DataSet header, Deducciones,
        /// Incapacidades, OtrosPagos, then the XML-only Emisor, Receptor and Percepciones.
        /// </summary>
        public CFDLib.Entities.Complementos.Nomina12.NominaEntity CreateNomina12Object3_3(DataSet Ds, CFDlibSerializer.Entities.Cfd33.Comprobante Comprobante)
        {
            // The try spans the whole build, so every parse or lookup failure leaves through the
            // single catch at the end, including the exception thrown on purpose for a missing
            // Deduccion node.
            try
            {
                // The entity is created before the guard; if the guard fails it is dropped and
                // null is returned instead.
                CFDLib.Entities.Complementos.Nomina12.NominaEntity Nomina = new NominaEntity();

                if (Ds != null && Ds.Tables.Contains("Nomina") && Ds.Tables["Nomina"].Rows.Count > 0)
                {
                    // Nomina12 is the same object as Nomina, not a copy; the code below writes
                    // through both names, so a property set through one is seen through the other.
                    CFDLib.Entities.Complementos.Nomina12.NominaEntity Nomina12 = Nomina;

                    // Every header field comes from Rows[0] of the Nomina table only, and any
                    // further rows are ignored. Each column is tested with Columns.Contains first,
                    // so a DataSet lacking an optional attribute just leaves that property unset.
                    if (Ds.Tables["Nomina"].Columns.Contains("Version"))
                        Nomina12.Version = Ds.Tables["Nomina"].Rows[0]["Version"].ToString();
                    if (Ds.Tables["Nomina"].Columns.Contains("TipoNomina"))
                        Nomina12.TipoNomina = Ds.Tables["Nomina"].Rows[0]["TipoNomina"].ToString();
                    // Decimal cells are skipped when they hold DBNull, otherwise they are parsed
                    // from their text with Convert.ToDecimal under the current culture; with '.'
                    // as the decimal separator, "1500.50" becomes 1500.50m.
                    if (Ds.Tables["Nomina"].Columns.Contains("TotalPercepciones") && Ds.Tables["Nomina"].Rows[0]["TotalPercepciones"] != DBNull.Value)
                        Nomina12.TotalPercepciones = Convert.ToDecimal(Ds.Tables["Nomina"].Rows[0]["TotalPercepciones"].ToString());
                    if (Ds.Tables["Nomina"].Columns.Contains("TotalDeducciones") && Ds.Tables["Nomina"].Rows[0]["TotalDeducciones"] != DBNull.Value)
                        Nomina12.TotalDeducciones = Convert.ToDecimal(Ds.Tables["Nomina"].Rows[0]["TotalDeducciones"].ToString());
                    if (Ds.Tables["Nomina"].Columns.Contains("TotalOtrosPagos") && Ds.Tables["Nomina"].Rows[0]["TotalOtrosPagos"] != DBNull.Value)
                        Nomina12.TotalOtrosPagos = Convert.ToDecimal(Ds.Tables["Nomina"].Rows[0]["TotalOtrosPagos"].ToString());
                    if (Ds.Tables["Nomina"].Columns.Contains("NumDiasPagados") && Ds.Tables["Nomina"].Rows[0]["NumDiasPagados"] != DBNull.Value)
                        Nomina12.NumDiasPagados = Convert.ToDecimal(Ds.Tables["Nomina"].Rows[0]["NumDiasPagados"].ToString());
                    // Dates go through DateTime.Parse on the cell text, also under the current
                    // culture; text holding only a date yields midnight of that day.
                    if (Ds.Tables["Nomina"].Columns.Contains("FechaInicialPago"))
                        Nomina12.FechaInicialPago = DateTime.Parse(Ds.Tables["Nomina"].Rows[0]["FechaInicialPago"].ToString());
                    if (Ds.Tables["Nomina"].Columns.Contains("FechaFinalPago"))
                        Nomina12.FechaFinalPago = DateTime.Parse(Ds.Tables["Nomina"].Rows[0]["FechaFinalPago"].ToString());
                    if (Ds.Tables["Nomina"].Columns.Contains("FechaPago"))
                        Nomina12.FechaPago = DateTime.Parse(Ds.Tables["Nomina"].Rows[0]["FechaPago"].ToString());

                    //Deducciones
                    if (Ds.Tables.Contains("Deducciones") && Ds.Tables["Deducciones"].Rows.Count > 0)
                    {
                        // Deducciones is created as soon as its table has one row, and both totals
                        // are read from that first row.
                        Nomina12.Deducciones = new CFDLib.Entities.Complementos.Nomina12.DeduccionesEntity();

                        if (Ds.Tables["Deducciones"].Columns.Contains("TotalImpuestosRetenidos") && Ds.Tables["Deducciones"].Rows[0]["TotalImpuestosRetenidos"] != DBNull.Value)
                            Nomina12.Deducciones.TotalImpuestosRetenidos = Convert.ToDecimal(Ds.Tables["Deducciones"].Rows[0]["TotalImpuestosRetenidos"].ToString());
                        if (Ds.Tables["Deducciones"].Columns.Contains("TotalOtrasDeducciones") && Ds.Tables["Deducciones"].Rows[0]["TotalOtrasDeducciones"] != DBNull.Value)
                            Nomina12.Deducciones.TotalOtrasDeducciones = Convert.ToDecimal(Ds.Tables["Deducciones"].Rows[0]["TotalOtrasDeducciones"].ToString());

                        // All Deduccion rows are taken without narrowing by parent. If a
                        // Deducciones table exists but Deduccion is missing or empty, the else
                        // branch throws, so the whole method fails and the caller sees that
                        // message wrapped by the catch.
                        if (Ds.Tables.Contains("Deduccion") && Ds.Tables["Deduccion"].Rows.Count > 0)
                        {
                            Nomina12.Deducciones.Deducciones = new List<CFDLib.Entities.Complementos.Nomina12.DeduccionEntity>();
                            foreach (DataRow row in Ds.Tables["Deduccion"].Rows)
                            {
                                CFDLib.Entities.Complementos.Nomina12.DeduccionEntity oDeduccion = new CFDLib.Entities.Complementos.Nomina12.DeduccionEntity();
                                // Each Deduccion row becomes one entity, in table order. A string
                                // column holding DBNull turns into an empty string through
                                // ToString, while Importe stays at its default when DBNull.
                                if (Ds.Tables["Deduccion"].Columns.Contains("Clave"))
                                    oDeduccion.Clave = row["Clave"].ToString();
                                if (Ds.Tables["Deduccion"].Columns.Contains("Concepto"))
                                    oDeduccion.Concepto = row["Concepto"].ToString();
                                if (Ds.Tables["Deduccion"].Columns.Contains("Importe") && row["Importe"] != DBNull.Value)
                                    oDeduccion.Importe = Convert.ToDecimal(row["Importe"].ToString());
                                if (Ds.Tables["Deduccion"].Columns.Contains("TipoDeduccion"))
                                    oDeduccion.TipoDeduccion = row["TipoDeduccion"].ToString();
                                Nomina12.Deducciones.Deducciones.Add(oDeduccion);
                            }
                        }
                        else
                            throw new Exception("Este archivo no tiene nodo deduccion.");
                    }

                    //Incapacidades
                    if (Ds.Tables.Contains("Incapacidades") && Ds.Tables.Contains("Incapacidad") && Ds.Tables["Incapacidad"].Rows.Count > 0)
                    {
                        // Both the Incapacidades and the Incapacidad table must exist, and
                        // Incapacidad must have rows. The Incapacidades table supplies no values
                        // itself, and every Incapacidad row is read without narrowing by parent.
                        Nomina12.Incapacidades = new List<CFDLib.Entities.Complementos.Nomina12.IncapacidadEntity>();
                        foreach (DataRow row in Ds.Tables["Incapacidad"].Rows)
                        {
                            CFDLib.Entities.Complementos.Nomina12.IncapacidadEntity oIncapacidad = new CFDLib.Entities.Complementos.Nomina12.IncapacidadEntity();
                            if (Ds.Tables["Incapacidad"].Columns.Contains("ImporteMonetario") && row["ImporteMonetario"] != DBNull.Value)
                                oIncapacidad.ImporteMonetario = Convert.ToDecimal(row["ImporteMonetario"].ToString());
                            if (Ds.Tables["Incapacidad"].Columns.Contains("DiasIncapacidad") && row["DiasIncapacidad"] != DBNull.Value)
                                oIncapacidad.DiasIncapacidad = Convert.ToInt32(row["DiasIncapacidad"].ToString());
                            if (Ds.Tables["Incapacidad"].Columns.Contains("TipoIncapacidad"))
                                oIncapacidad.TipoIncapacidad = row["TipoIncapacidad"].ToString();
                            Nomina12.Incapacidades.Add(oIncapacidad);
                        }
                    }

                    //Otros Pagos
                    if (Ds.Tables.Contains("OtrosPagos") && Ds.Tables.Contains("OtroPago") && Ds.Tables["OtroPago"].Rows.Count > 0)
                    {
                        // One OtroPagoEntity per OtroPago row, in table order; the plain fields
                        // are copied under the same column checks as Deduccion.
                        Nomina12.OtrosPagos = new List<CFDLib.Entities.Complementos.Nomina12.OtroPagoEntity>();
                        foreach (DataRow row in Ds.Tables["OtroPago"].Rows)
                        {
                            CFDLib.Entities.Complementos.Nomina12.OtroPagoEntity oOtroPago = new CFDLib.Entities.Complementos.Nomina12.OtroPagoEntity();
                            if (Ds.Tables["OtroPago"].Columns.Contains("TipoOtroPago"))
                                oOtroPago.TipoOtroPago = row["TipoOtroPago"].ToString();
                            if (Ds.Tables["OtroPago"].Columns.Contains("Clave"))
                                oOtroPago.Clave = row["Clave"].ToString();
                            if (Ds.Tables["OtroPago"].Columns.Contains("Concepto"))
                                oOtroPago.Concepto = row["Concepto"].ToString();
                            if (Ds.Tables["OtroPago"].Columns.Contains("Importe") && row["Importe"] != DBNull.Value)
                                oOtroPago.Importe = Convert.ToDecimal(row["Importe"].ToString());

                            // When the SubsidioAlEmpleo table is absent, or no row belongs to this
                            // OtroPago, SubsidioAlEmpleo keeps its default value.
                            if (Ds.Tables.Contains("SubsidioAlEmpleo"))
                            {
                                // Only the SubsidioAlEmpleo rows nested under this OtroPago row
                                // are read when the tables are related; otherwise every row is
                                // read and the last one wins.
                                foreach (DataRow rowSubsidioAlEmpleo in GetRowsForParent(Ds.Tables["SubsidioAlEmpleo"], row))
                                {
                                    // A new entity is built per returned row and assigned to the
                                    // same property, so one row gives one subsidy, and
                                    // SubsidioCausado stays at its default when the cell is
                                    // DBNull.
                                    CFDLib.Entities.Complementos.Nomina12.SubsidioAlEmpleoEntity oSubsidioempleo = new CFDLib.Entities.Complementos.Nomina12.SubsidioAlEmpleoEntity();
                                    if (Ds.Tables["SubsidioAlEmpleo"].Columns.Contains("SubsidioCausado") && rowSubsidioAlEmpleo["SubsidioCausado"] != DBNull.Value)
                                        oSubsidioempleo.SubsidioCausado = Convert.ToDecimal(rowSubsidioAlEmpleo["SubsidioCausado"].ToString());
                                    oOtroPago.SubsidioAlEmpleo = oSubsidioempleo;
                                }
                            }

                            // When this table is absent or none of its rows belong to this
                            // OtroPago, CompensacionSaldosAFavor keeps its default value.
                            if (Ds.Tables.Contains("CompensacionSaldosAFavor"))
                            {
                                // As with the subsidy, only the CompensacionSaldosAFavor rows
                                // nested under this OtroPago row are read when the tables are related.
                                foreach (DataRow rowCompensacionSaldosAFavor in GetRowsForParent(Ds.Tables["CompensacionSaldosAFavor"], row))
                                {
                                    CFDLib.Entities.Complementos.Nomina12.CompensacionSaldosAFavorEntity oCompensacionSaldosAFavor = new CFDLib.Entities.Complementos.Nomina12.CompensacionSaldosAFavorEntity();
                                    if (Ds.Tables["CompensacionSaldosAFavor"].Columns.Contains("SaldoAFavor") && rowCompensacionSaldosAFavor["SaldoAFavor"] != DBNull.Value)
                                        oCompensacionSaldosAFavor.SaldoAFavor = Convert.ToDecimal(rowCompensacionSaldosAFavor["SaldoAFavor"].ToString());
                                    // Año is converted with Convert.ToInt32 from the cell text.
                                    // SaldoAFavor and RemanenteSalFav go through Convert.ToDecimal
                                    // and are skipped on DBNull.
                                    if (Ds.Tables["CompensacionSaldosAFavor"].Columns.Contains("Año"))
                                        oCompensacionSaldosAFavor.Año = Convert.ToInt32(rowCompensacionSaldosAFavor["Año"].ToString());
                                    if (Ds.Tables["CompensacionSaldosAFavor"].Columns.Contains("RemanenteSalFav") && rowCompensacionSaldosAFavor["RemanenteSalFav"] != DBNull.Value)
                                        oCompensacionSaldosAFavor.RemanenteSalFav = Convert.ToDecimal(rowCompensacionSaldosAFavor["RemanenteSalFav"].ToString());

                                    oOtroPago.CompensacionSaldosAFavor = oCompensacionSaldosAFavor;
                                }
                            }
                            // The entity is added only after both nested lookups, so it enters the
                            // list already complete.
                            Nomina12.OtrosPagos.Add(oOtroPago);
                        }
                    }

                    //Complementos 3.3
                    if (Comprobante.Complemento.Any != null && Comprobante.Complemento.Any.Count > 0)
                    {
                        // Only elements whose qualified name is exactly nomina12:Nomina are read,
                        // so the match depends on that literal prefix, and other complements are
                        // skipped. If several elements match, each later one replaces Emisor,
                        // Receptor and Percepciones on the same entity, while the fields taken
                        // from the DataSet stay as set above.
                        foreach (XmlElement Xml in Comprobante.Complemento.Any)
                        {
                            if (Xml.Name == "nomina12:Nomina")
                            {
                                #region Emisor
                                // GetElementsByTagName searches every descendant of this Nomina
                                // element, and only the first Emisor found is used.
                                if (Xml.GetElementsByTagName("nomina12:Emisor").Count > 0)
                                {
                                    Nomina.Emisor = new CFDLib.Entities.Complementos.Nomina12.EmisorEntity();
                                    // The Emisor's OuterXml is parsed as an element fragment and
                                    // loaded with DataSet.ReadXml, which infers tables from it.
                                    // The code takes Tables[0] as the Emisor row and looks up
                                    // nested EntidadSNCF content in a table of that name.
                                    XmlTextReader Reader = new XmlTextReader(Xml.GetElementsByTagName("nomina12:Emisor").Item(0).OuterXml, XmlNodeType.Element, null);
                                    DataSet DsEmisor = new DataSet();
                                    DsEmisor.ReadXml(Reader);
                                    // This empty table is only a placeholder. It is replaced by
                                    // Tables[0] when the fragment produced any table; when none
                                    // was produced, the Emisor entity stays empty.
                                    DataTable DtEmisor = new DataTable();

                                    if (DsEmisor.Tables.Count > 0)
                                    {
                                        DtEmisor = DsEmisor.Tables[0];

                                        // Each row writes the same three properties, so when the
                                        // table has several rows only the values of the last row
                                        // remain.
                                        foreach (DataRow nRow in DtEmisor.Rows)
                                        {
                                            if (DtEmisor.Columns.Contains("RfcPatronOrigen"))
                                                Nomina.Emisor.RfcPatronOrigen = nRow["RfcPatronOrigen"].ToString();
                                            if (DtEmisor.Columns.Contains("Curp"))
                                                Nomina.Emisor.Curp = nRow["Curp"].ToString();
                                            if (DtEmisor.Columns.Contains("RegistroPatronal"))
                                                Nomina.Emisor.RegistroPatronal = nRow["RegistroPatronal"].ToString();
                                        }

                                        if (DsEmisor.Tables.Contains("EntidadSNCF"))
                                        {
                                            // EntidadSNCF starts as an empty entity as soon as the
                                            // table exists, and each row then replaces it with a
                                            // filled one. The last row wins, and a table with no
                                            // rows leaves the empty entity in place.
                                            Nomina12.Emisor.EntidadSNCF = new EntidadSNCFEntity();
                                            foreach (DataRow rowEntidadSNCF in DsEmisor.Tables["EntidadSNCF"].Rows)
                                            {
                                                CFDLib.Entities.Complementos.Nomina12.EntidadSNCFEntity oEntidadSNCF = new CFDLib.Entities.Complementos.Nomina12.EntidadSNCFEntity();
                                                if (DsEmisor.Tables["EntidadSNCF"].Columns.Contains("OrigenRecurso"))
                                                    oEntidadSNCF.OrigenRecurso = rowEntidadSNCF["OrigenRecurso"].ToString();
                                                if (DsEmisor.Tables["EntidadSNCF"].Columns.Contains("MontoRecursoPropio") && rowEntidadSNCF["MontoRecursoPropio"] != DBNull.Value)
                                                    oEntidadSNCF.MontoRecursoPropio = Convert.ToDecimal(rowEntidadSNCF["MontoRecursoPropio"].ToString());
                                                Nomina12.Emisor.EntidadSNCF = oEntidadSNCF;
                                            }
                                        }
                                    }
                                }
                                #endregion

                                #region Receptor
                                // Receptor follows the Emisor pattern: the first nomina12:Receptor
                                // anywhere under this Nomina is reloaded through ReadXml, and
                                // Tables[0] is read as its row.
                                if (Xml.GetElementsByTagName("nomina12:Receptor").Count > 0)
                                {
                                    Nomina.Receptor = new CFDLib.Entities.Complementos.Nomina12.ReceptorEntity();
                                    // The fragment is read as an element with no parser context,
                                    // and the resulting DataSet is used only within this block.
                                    XmlTextReader Reader = new XmlTextReader(Xml.GetElementsByTagName("nomina12:Receptor").Item(0).OuterXml, XmlNodeType.Element, null);
                                    DataSet DsReceptor = new DataSet();
                                    DsReceptor.ReadXml(Reader);
                                    DataTable DtReceptor = new DataTable();

                                    if (DsReceptor.Tables.Count > 0)
                                    {
                                        DtReceptor = DsReceptor.Tables[0];

                                        // As with Emisor, the last row's values remain. Most
                                        // fields are copied as text; only the two salary fields
                                        // are parsed as decimals, and FechaInicioRelLaboral is
                                        // parsed as a date.
                                        foreach (DataRow nRow in DtReceptor.Rows)
                                        {
                                            if (DtReceptor.Columns.Contains("ClaveEntFed"))
                                                Nomina.Receptor.ClaveEntFed = nRow["ClaveEntFed"].ToString();
                                            if (DtReceptor.Columns.Contains("SalarioDiarioIntegrado") && nRow["SalarioDiarioIntegrado"] != DBNull.Value)
                                                Nomina.Receptor.SalarioDiarioIntegrado = Convert.ToDecimal(nRow["SalarioDiarioIntegrado"].ToString());
                                            if (DtReceptor.Columns.Contains("SalarioBaseCotApor") && nRow["SalarioBaseCotApor"] != DBNull.Value)
                                                Nomina.Receptor.SalarioBaseCotApor = Convert.ToDecimal(nRow["SalarioBaseCotApor"].ToString());
                                            if (DtReceptor.Columns.Contains("Banco"))
                                                Nomina.Receptor.Banco = nRow["Banco"].ToString();
                                            if (DtReceptor.Columns.Contains("PeriodicidadPago"))
                                                Nomina.Receptor.PeriodicidadPago = nRow["PeriodicidadPago"].ToString();
                                            if (DtReceptor.Columns.Contains("RiesgoPuesto"))
                                                Nomina.Receptor.RiesgoPuesto = nRow["RiesgoPuesto"].ToString();
                                            if (DtReceptor.Columns.Contains("Puesto"))
                                                Nomina.Receptor.Puesto = nRow["Puesto"].ToString();
                                            if (DtReceptor.Columns.Contains("Departamento"))
                                                Nomina.Receptor.Departamento = nRow["Departamento"].ToString();
                                            if (DtReceptor.Columns.Contains("NumEmpleado"))
                                                Nomina.Receptor.NumEmpleado = nRow["NumEmpleado"].ToString();
                                            if (DtReceptor.Columns.Contains("TipoRegimen"))
                                                Nomina.Receptor.TipoRegimen = nRow["TipoRegimen"].ToString();
                                            if (DtReceptor.Columns.Contains("TipoJornada"))
                                                Nomina.Receptor.TipoJornada = nRow["TipoJornada"].ToString();
                                            if (DtReceptor.Columns.Contains("Sindicalizado"))
                                                Nomina.Receptor.Sindicalizado = nRow["Sindicalizado"].ToString();
                                            if (DtReceptor.Columns.Contains("TipoContrato"))
                                                Nomina.Receptor.TipoContrato = nRow["TipoContrato"].ToString();
                                            // Antigüedad is kept as the raw attribute text, with
                                            // no parsing.
                                            if (DtReceptor.Columns.Contains("Antigüedad"))
                                                Nomina.Receptor.Antigüedad = nRow["Antigüedad"].ToString();
                                            if (DtReceptor.Columns.Contains("FechaInicioRelLaboral"))
                                                Nomina.Receptor.FechaInicioRelLaboral = DateTime.Parse(nRow["FechaInicioRelLaboral"].ToString());
                                            if (DtReceptor.Columns.Contains("NumSeguridadSocial"))
                                                Nomina.Receptor.NumSeguridadSocial = nRow["NumSeguridadSocial"].ToString();
                                            if (DtReceptor.Columns.Contains("Curp"))
                                                Nomina.Receptor.Curp = nRow["Curp"].ToString();
                                            if (DtReceptor.Columns.Contains("CuentaBancaria"))
                                                Nomina.Receptor.CuentaBancaria = nRow["CuentaBancaria"].ToString();
                                        }

                                        if (DsReceptor.Tables.Contains("SubContratacion"))
                                        {
                                            // Unlike EntidadSNCF, which keeps one entity,
                                            // SubContrataciones collects every SubContratacion row
                                            // into a new list, in table order.
                                            Nomina12.Receptor.SubContrataciones = new List<SubContratacionEntity>();
                                            foreach (DataRow rowSubContratacion in DsReceptor.Tables["SubContratacion"].Rows)
                                            {
                                                CFDLib.Entities.Complementos.Nomina12.SubContratacionEntity oSubContratacion = new CFDLib.Entities.Complementos.Nomina12.SubContratacionEntity();
                                                if (DsReceptor.Tables["SubContratacion"].Columns.Contains("RfcLabora"))
                                                    oSubContratacion.RfcLabora = rowSubContratacion["RfcLabora"].ToString();
                                                // PorcentajeTiempo is parsed as a decimal, for
                                                // example "50.000" becomes 50m, and is left at its
                                                // default when the cell is DBNull.
                                                if (DsReceptor.Tables["SubContratacion"].Columns.Contains("PorcentajeTiempo") && rowSubContratacion["PorcentajeTiempo"] != DBNull.Value)
                                                    oSubContratacion.PorcentajeTiempo = Convert.ToDecimal(rowSubContratacion["PorcentajeTiempo"].ToString());
                                                Nomina12.Receptor.SubContrataciones.Add(oSubContratacion);
                                            }
                                        }
                                    }
                                }
                                #endregion
                                #region Percepciones
                                // Percepciones is read straight from the XML attributes, with no
                                // DataSet involved. It is only built when at least one
                                // nomina12:Percepciones element exists under this Nomina.
                                if (Xml.GetElementsByTagName("nomina12:Percepciones").Count > 0)
                                {
                                    Nomina12.Percepciones = new CFDLib.Entities.Complementos.Nomina12.PercepcionesEntity();

                                    #region Atributos
                                    // Only the attributes of the first Percepciones element are
                                    // read. The switch ignores every name it does not list, and
                                    // any listed total that is absent keeps its default.
                                    foreach (XmlAttribute att in Xml.GetElementsByTagName("nomina12:Percepciones").Item(0).Attributes)
                                    {

                                        switch (att.Name)
                                        {
                                            case "TotalExento":
                                                // Convert.ToDecimal on the raw attribute text throws
                                                // on empty or malformed text, and that failure ends
                                                // in the catch.
                                                Nomina12.Percepciones.TotalExento = Convert.ToDecimal(att.Value);
                                                break;
                                            case "TotalGravado":
                                                Nomina12.Percepciones.TotalGravado = Convert.ToDecimal(att.Value);
                                                break;
                                            case "TotalSueldos":
                                                Nomina12.Percepciones.TotalSueldos = Convert.ToDecimal(att.Value);
                                                break;
                                        }
                                    }
                                    #endregion

                                    #region Percepcion
                                    // The list is always created here, so a Percepciones element
                                    // with no Percepcion children yields an empty list rather than
                                    // null.
                                    Nomina12.Percepciones.Percepciones = new List<PercepcionEntity>();
                                    // The search runs over all descendants of the Nomina element
                                    // and matches the exact qualified name, so
                                    // nomina12:Percepciones itself is not included. Each
                                    // Percepcion, in document order, becomes one entity.
                                    foreach (XmlNode nCol in Xml.GetElementsByTagName("nomina12:Percepcion"))
                                    {
                                        CFDLib.Entities.Complementos.Nomina12.PercepcionEntity Percepcion = new PercepcionEntity();
                                        // Clave, Concepto and TipoPercepcion keep the raw
                                        // attribute text, while both importes are parsed as
                                        // decimals; attributes not listed are ignored.
                                        foreach (XmlAttribute att in nCol.Attributes)
                                        {
                                            switch (att.Name)
                                            {
                                                case "Clave":
                                                    Percepcion.Clave = att.Value;
                                                    break;
                                                case "Concepto":
                                                    Percepcion.Concepto = att.Value;
                                                    break;
                                                case "ImporteExento":
                                                    Percepcion.ImporteExento = Convert.ToDecimal(att.Value);
                                                    break;
                                                case "ImporteGravado":
                                                    Percepcion.ImporteGravado = Convert.ToDecimal(att.Value);
                                                    break;
                                                case "TipoPercepcion":
                                                    Percepcion.TipoPercepcion = att.Value;
                                                    break;
                                            }
                                        }

                                        #region Childs
                                        // HorasExtra entries are taken only from this Percepcion's
                                        // direct children. The list is assigned even when empty,
                                        // so Percepcion.HorasExtra is never left null by this
                                        // loop.
                                        List<CFDLib.Entities.Complementos.Nomina12.HorasExtraEntity> HorasExtra = new List<HorasExtraEntity>();
                                        foreach (XmlNode nChild in nCol.ChildNodes)
                                        {
                                            if (nChild.Name.ToString() == "nomina12:HorasExtra")
                                            {
                                                CFDLib.Entities.Complementos.Nomina12.HorasExtraEntity mHorasExtra = new HorasExtraEntity();
                                                foreach (XmlAttribute att in nChild.Attributes)
                                                {
                                                    switch (att.Name)
                                                    {
                                                        case "TipoHoras":
                                                            mHorasExtra.TipoHoras = att.Value;
                                                            break;
                                                        case "Dias":
                                                            // Dias and HorasExtra are converted to Int32, so
                                                            // text holding a fraction throws, while
                                                            // ImportePagado is parsed as a decimal.
                                                            mHorasExtra.Dias = Convert.ToInt32(att.Value);
                                                            break;
                                                        case "HorasExtra":
                                                            mHorasExtra.HorasExtra = Convert.ToInt32(att.Value);
                                                            break;
                                                        case "ImportePagado":
                                                            mHorasExtra.ImportePagado = Convert.ToDecimal(att.Value);
                                                            break;
                                                    }
                                                }
                                                HorasExtra.Add(mHorasExtra);
                                            }
                                        }
                                        Percepcion.HorasExtra = HorasExtra;

                                        // A second pass over the same children looks for
                                        // AccionesOTitulos. Each match replaces the property, so
                                        // with several matches only the last remains; with none,
                                        // the property keeps its default.
                                        foreach (XmlNode nChild in nCol.ChildNodes)
                                        {
                                            if (nChild.Name.ToString() == "nomina12:AccionesOTitulos")
                                            {
                                                CFDLib.Entities.Complementos.Nomina12.AccionesOTitulosEntity mAccionesOTitulos = new AccionesOTitulosEntity();
                                                foreach (XmlAttribute att in nChild.Attributes)
                                                {
                                                    switch (att.Name)
                                                    {
                                                        case "ValorMercado":
                                                            mAccionesOTitulos.ValorMercado = Convert.ToDecimal(att.Value);
                                                            break;
                                                        case "PrecioAlOtorgarse":
                                                            mAccionesOTitulos.PrecioAlOtorgarse = Convert.ToDecimal(att.Value);
                                                            break;
                                                    }
                                                }
                                                Percepcion.AccionesOTitulos = mAccionesOTitulos;
                                            }
                                        }
                                        #endregion

                                        // The Percepcion is added only after its attributes and
                                        // child elements have been read.
                                        Nomina12.Percepciones.Percepciones.Add(Percepcion);
                                    }

                                    #endregion

                                    #region Jubilacion
                                    // JubilacionPensionRetiro is searched across the whole Nomina
                                    // element, but only inside the Percepciones branch, so it is
                                    // never read when Percepciones is absent. Each match replaces
                                    // the property, so the last one wins, and none leaves it
                                    // unset.
                                    foreach (XmlNode nCol in Xml.GetElementsByTagName("nomina12:JubilacionPensionRetiro"))
                                    {
                                        CFDLib.Entities.Complementos.Nomina12.JubilacionPensionRetiroEntity Jubilacion = new JubilacionPensionRetiroEntity();
                                        foreach (XmlAttribute att in nCol.Attributes)
                                        {
                                            switch (att.Name)
                                            {
                                                case "TotalUnaExhibicion":
                                                    Jubilacion.TotalUnaExhibicion = Convert.ToDecimal(att.Value);
                                                    break;
                                                case "TotalParcialidad":
                                                    Jubilacion.TotalParcialidad = Convert.ToDecimal(att.Value);
                                                    break;
                                                case "MontoDiario":
                                                    Jubilacion.MontoDiario = Convert.ToDecimal(att.Value);
                                                    break;
                                                case "IngresoAcumulable":
                                                    Jubilacion.IngresoAcumulable = Convert.ToDecimal(att.Value);
                                                    break;
                                                case "IngresoNoAcumulable":
                                                    Jubilacion.IngresoNoAcumulable = Convert.ToDecimal(att.Value);
                                                    break;
                                            }
                                        }
                                        Nomina12.Percepciones.JubilacionPensionRetiro = Jubilacion;
                                    }


                                    // SeparacionIndemnizacion follows the same rule: the last
                                    // match wins and none leaves it unset. NumAñosServicio is
                                    // converted to Int32, while the other four amounts are parsed
                                    // as decimals.
                                    foreach (XmlNode nCol in Xml.GetElementsByTagName("nomina12:SeparacionIndemnizacion"))
                                    {
                                        CFDLib.Entities.Complementos.Nomina12.SeparacionIndemnizacionEntity SeparacionIndemnizacion = new SeparacionIndemnizacionEntity();
                                        foreach (XmlAttribute att in nCol.Attributes)
                                        {
                                            switch (att.Name)
                                            {
                                                case "NumAñosServicio":
                                                    SeparacionIndemnizacion.NumAñosServicio = Convert.ToInt32(att.Value);
                                                    break;
                                                case "TotalPagado":
                                                    SeparacionIndemnizacion.TotalPagado = Convert.ToDecimal(att.Value);
                                                    break;
                                                case "UltimoSueldoMensOrd":
                                                    SeparacionIndemnizacion.UltimoSueldoMensOrd = Convert.ToDecimal(att.Value);
                                                    break;
                                                case "IngresoAcumulable":
                                                    SeparacionIndemnizacion.IngresoAcumulable = Convert.ToDecimal(att.Value);
                                                    break;
                                                case "IngresoNoAcumulable":
                                                    SeparacionIndemnizacion.IngresoNoAcumulable = Convert.ToDecimal(att.Value);
                                                    break;
                                            }
                                        }
                                        Nomina12.Percepciones.SeparacionIndemnizacion = SeparacionIndemnizacion;
                                    }
                                    #endregion
                                }
                                #endregion  
                            }
                        }
                    }

                    
                    // The entity is returned filled from both sources. When Complemento.Any is
                    // null or empty, only the DataSet-derived parts are present.
                    return Nomina;
                }
                // Reached only when the Nomina table guard at the top fails.
                return null;
            }
            catch (Exception ex)
            {
                // The failure is rethrown as a plain Exception whose message joins the original
                // message and stack trace with a newline. The original exception type is not kept
                // as an inner exception, so callers can only catch Exception.
                throw new Exception(ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the rows of childTable that belong to parentRow when a DataRelation links the
        /// two tables, and otherwise every row of childTable. With nested OtroPago elements loaded
        /// by schema inference and related to OtroPago, two OtroPago rows each get only their own
        /// nested rows; without a relation, both get the full table.
        /// </summary>
        private static DataRow[] GetRowsForParent(DataTable childTable, DataRow parentRow)
        {
            // The first parent relation whose ParentTable is the row's own table is used, and
            // GetChildRows then follows it to this row's children only.
            foreach (DataRelation relation in childTable.ParentRelations)
            {
                if (relation.ParentTable == parentRow.Table)
                    return parentRow.GetChildRows(relation);
            }
            // When no relation matches, all rows are copied into a new array. An empty table
            // yields an empty array, so the caller's loop body never runs.
            DataRow[] all = new DataRow[childTable.Rows.Count];
            childTable.Rows.CopyTo(all, 0);
            return all;
        }
        #endregion
    }

}
