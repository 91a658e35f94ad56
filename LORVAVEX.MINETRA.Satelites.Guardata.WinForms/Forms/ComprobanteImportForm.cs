/*
 * Imports one row of the file-validation grid into storage. Import first rejects a UUID that is
 * already stored. It then only proceeds when the row's IsValid column equals 1, and branches on
 * its Version (2.2, 3.2 or 3.3). Each of the 2.2 and 3.2 branches saves a master record first,
 * because its returned id links the detail, retention, transfer and, for 3.2, complement records.
 * Every outcome is written back into the row's ResultMessage and into the caller's
 * CLS_BitacoraInfo, which is saved in the finally block whether the import succeeded, was skipped
 * or threw.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.Helpers;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    public partial class ComprobanteImportForm : eBookGeneralRibbonForm
    {
        /// <summary>
        /// Row must carry the UUID, IsValid, Version, FullFileName, Origen, Serie, Folio,
        /// ResultMessage and IdgMaestra columns. BitacoraInfo is mutated here and persisted at the
        /// end, so the caller sees the final message and id.
        /// </summary>
        private void Import(DataRow Row, CLS_BitacoraInfo BitacoraInfo)
        {
            CLS_gMaestraBAL cls_gMaestraBAL = new CLS_gMaestraBAL();
            CLS_gComprobanteBAL cls_gComprobanteBAL = new CLS_gComprobanteBAL();
            CLS_BitacoraBAL cls_BitacoraBAL = new CLS_BitacoraBAL();
            CLS_gTrasladosBAL cls_gTrasladosBAL = new CLS_gTrasladosBAL();
            CLS_gRetencionesBAL cls_gRetencionesBAL = new CLS_gRetencionesBAL();
            CLS_IoXMLBAL cls_IoXMLBAL = new CLS_IoXMLBAL();
            // Integer arithmetic inside this block throws OverflowException instead of wrapping;
            // the only arithmetic here is the RowCount - 1 in the finally block.
            checked
            {
                try
                {
                    // Lets pending UI messages run before each row so the grid can repaint between
                    // imports.
                    Application.DoEvents();
                    // The UUID is trimmed before the lookup, so surrounding spaces in the grid
                    // value do not hide an existing record.
                    if (!cls_gMaestraBAL.ExistComprobante(Row["UUID"].ToString().Trim()))
                    {
                        if (!Information.IsDBNull(RuntimeHelpers.GetObjectValue(Row["IsValid"])) && Conversions.ToDouble(Row["IsValid"].ToString()) == 1.0)
                        {
                            Row["ResultMessage"] = "Procesando..";
                            // VB object comparison against the double 2.2. A Version that matches
                            // none of the three values imports nothing, but the SAT check and the
                            // Origen step below still run.
                            if (Operators.ConditionalCompareObjectEqual(Row["Version"], 2.2, false))
                            {
                                CLS_gMaestraInfo cls_gMaestraInfo = CLS_IoXMLBAL.CreategMaestraObject(Row);
                                // The XML file is loaded before the null check on the master
                                // object, so a load failure is reported through the catch block as
                                // well.
                                Core.EntityObjects.cfdv2_2.Comprobante comprobante = Core.EntityObjects.cfdv2_2.Comprobante.LoadFromFile(Conversions.ToString(Row["FullFileName"]));
                                if (cls_gMaestraInfo == null)
                                {
                                    throw new Exception("No he podido crear el objeto gMaestraInfo");
                                }
                                CLS_ReciboBAL cls_ReciboBAL = new CLS_ReciboBAL();
                                // Only rows whose Origen equals "Recibos de Nómina" exactly
                                // (case-sensitive comparison) get the receipt data saved and
                                // merged into the master object before it is stored.
                                if (Operators.CompareString(cls_gMaestraInfo.Origen, "Recibos de Nómina", false) == 0)
                                {
                                    string clavenomina = "";
                                    cls_gMaestraInfo.ClaveNomina = cls_ReciboBAL.Save(Conversions.ToString(Row["FullFileName"]), comprobante, ref clavenomina, cls_gMaestraInfo.uuid);
                                    // Indexing Conceptos[0] throws when the document has no
                                    // concepts; the catch block then marks the row with IsValid =
                                    // 2.
                                    cls_gMaestraInfo.TipoNomina = comprobante.Conceptos[0].descripcion;
                                    cls_ReciboBAL.FillgMaestraObjectWithRecibo(ref cls_gMaestraInfo, Conversions.ToString(Row["FullFileName"]));
                                }
                                // When the returned id is 0 or negative, no detail is written and
                                // the row keeps the "Procesando.." message.
                                int idgMaestra = cls_gMaestraBAL.Save(cls_gMaestraInfo, Conversions.ToString(Row["FullFileName"]), null);
                                if (idgMaestra > 0)
                                {
                                    Row["ResultMessage"] = "Creando detalle..";
                                    // The detail, retention and transfer objects are built from
                                    // the grid row, not from the loaded XML object, and are all
                                    // keyed by the new master id.
                                    CLS_gComprobanteInfo cls_gComprobanteInfo = CLS_IoXMLBAL.CreategComprobanteObject(Row, idgMaestra, "2.2", "");
                                    if (cls_gComprobanteInfo == null)
                                    {
                                        throw new Exception("Se ha producido un error por lo que no he podido guardar la informacion del comprobante.");
                                    }
                                    cls_gComprobanteBAL.Save(cls_gComprobanteInfo);
                                    // The loaded document only decides whether retentions exist.
                                    // The records actually saved come from
                                    // ImpuestosRetencionesComprobante for the row.
                                    if (comprobante.Impuestos.Retenciones.Count > 0)
                                    {
                                        List<CLS_gRetencionesInfo>.Enumerator enumerator = CLS_IoXMLBAL.ImpuestosRetencionesComprobante(Row, idgMaestra, "2.2").GetEnumerator();
                                        while (enumerator.MoveNext())
                                        {
                                            CLS_gRetencionesInfo cls_gRetencionesInfo = enumerator.Current;
                                            cls_gRetencionesBAL.Save(cls_gRetencionesInfo);
                                        }
                                    }
                                    if (comprobante.Impuestos.Traslados.Count > 0)
                                    {
                                        List<CLS_gTrasladosInfo>.Enumerator enumerator2 = CLS_IoXMLBAL.ImpuestosTrasladosComprobante(Row, idgMaestra, "2.2").GetEnumerator();
                                        while (enumerator2.MoveNext())
                                        {
                                            CLS_gTrasladosInfo cls_gTrasladosInfo = enumerator2.Current;
                                            cls_gTrasladosBAL.Save(cls_gTrasladosInfo);
                                        }
                                    }
                                    // Success is written to the row first, then copied into the
                                    // log entry, so both show the same text.
                                    Row["ResultMessage"] = "Importado ok";
                                    BitacoraInfo.IdgMaestra = idgMaestra;
                                    Row["IdgMaestra"] = idgMaestra;
                                    BitacoraInfo.Message = Conversions.ToString(Row["ResultMessage"]);
                                }
                            }
                            else if (Operators.ConditionalCompareObjectEqual(Row["Version"], 3.2, false))
                            {
                                CLS_gMaestraInfo cls_gMaestraInfo2 = CLS_IoXMLBAL.CreategMaestraObject(Row);
                                Core.EntityObjects.cfdv3_2.Comprobante comprobante2 = Core.EntityObjects.cfdv3_2.Comprobante.LoadFromFile(Conversions.ToString(Row["FullFileName"]));
                                if (cls_gMaestraInfo2 == null)
                                {
                                    throw new Exception("No he podido crear el objeto gMaestraInfo");
                                }
                                // Only the 3.2 branch sets Descuento, taking it from
                                // GetDescuento32 on the loaded document and converting it to
                                // double.
                                cls_gMaestraInfo2.Descuento = Convert.ToDouble(GetDescuento32(comprobante2));
                                CLS_ReciboBAL cls_ReciboBAL2 = new CLS_ReciboBAL();
                                if (Operators.CompareString(cls_gMaestraInfo2.Origen, "Recibos de Nómina", false) == 0)
                                {
                                    string versionNomina = "";
                                    // The ref argument receives the receipt version, which selects
                                    // the filler below: "1.2" uses FillgMaestraObjectWithRecibo12,
                                    // and any other value uses the older filler.
                                    cls_gMaestraInfo2.ClaveNomina = cls_ReciboBAL2.Save(Conversions.ToString(Row["FullFileName"]), comprobante2, ref versionNomina, cls_gMaestraInfo2.uuid);
                                    cls_gMaestraInfo2.TipoNomina = comprobante2.Conceptos[0].descripcion;
                                    if (Operators.CompareString(versionNomina, "1.2", false) == 0)
                                    {
                                        cls_ReciboBAL2.FillgMaestraObjectWithRecibo12(ref cls_gMaestraInfo2, Conversions.ToString(Row["FullFileName"]));
                                    }
                                    else
                                    {
                                        cls_ReciboBAL2.FillgMaestraObjectWithRecibo(ref cls_gMaestraInfo2, Conversions.ToString(Row["FullFileName"]));
                                    }
                                }
                                // Same master-then-detail order as the 2.2 branch; a non-positive
                                // id leaves the row at "Procesando..".
                                int idgMaestra2 = cls_gMaestraBAL.Save(cls_gMaestraInfo2, Conversions.ToString(Row["FullFileName"]), null);
                                if (idgMaestra2 > 0)
                                {
                                    Row["ResultMessage"] = "Creando detalle..";
                                    CLS_gComprobanteInfo cls_gComprobanteInfo2 = CLS_IoXMLBAL.CreategComprobanteObject(Row, idgMaestra2, "3.2", "");
                                    if (cls_gComprobanteInfo2 == null)
                                    {
                                        throw new Exception("Se ha producido un error por lo que no he podido guardar la informacion del comprobante.");
                                    }
                                    cls_gComprobanteBAL.Save(cls_gComprobanteInfo2);
                                    if (comprobante2.Impuestos.Retenciones.Count > 0)
                                    {
                                        List<CLS_gRetencionesInfo>.Enumerator enumerator3 = CLS_IoXMLBAL.ImpuestosRetencionesComprobante(Row, idgMaestra2, "3.2").GetEnumerator();
                                        while (enumerator3.MoveNext())
                                        {
                                            CLS_gRetencionesInfo cls_gRetencionesInfo2 = enumerator3.Current;
                                            cls_gRetencionesBAL.Save(cls_gRetencionesInfo2);
                                        }
                                    }
                                    if (comprobante2.Impuestos.Traslados.Count > 0)
                                    {
                                        List<CLS_gTrasladosInfo>.Enumerator enumerator4 = CLS_IoXMLBAL.ImpuestosTrasladosComprobante(Row, idgMaestra2, "3.2").GetEnumerator();
                                        while (enumerator4.MoveNext())
                                        {
                                            CLS_gTrasladosInfo cls_gTrasladosInfo2 = enumerator4.Current;
                                            cls_gTrasladosBAL.Save(cls_gTrasladosInfo2);
                                        }
                                    }
                                    // This runs for every saved 3.2 document, not only for
                                    // receipts. For other origins ClaveNomina holds whatever
                                    // CreategMaestraObject set.
                                    cls_ReciboBAL2.ActualizarComprobanteIdXUUID(cls_gMaestraInfo2.ClaveNomina, cls_gMaestraInfo2.uuid);
                                    // The complement comes from a form-level list, not from this
                                    // row, and only its first element is stored. A null or empty
                                    // list skips the whole block.
                                    if (this.ComplementoComercioExterior != null && this.ComplementoComercioExterior.Count > 0)
                                    {
                                        CLS_gComercioExteriorBAL cls_gComercioExteriorBAL = new CLS_gComercioExteriorBAL();
                                        // Ids cascade down the levels. The master id links the
                                        // complement, the complement's returned id links each
                                        // Mercancia, and each Mercancia's id links its specific
                                        // descriptions.
                                        this.ComplementoComercioExterior[0].OperacionId = idgMaestra2;
                                        // Each level calls DeleteComercioExterior with its key and
                                        // parent id before saving that level's records.
                                        cls_gComercioExteriorBAL.DeleteComercioExterior("ComercioExterior", idgMaestra2);
                                        int comercioExteriorId = cls_gComercioExteriorBAL.Save_ComercioExterior(this.ComplementoComercioExterior[0], idgMaestra2);
                                        // Goods are stored only when the complement save returned
                                        // a positive id and the list has entries.
                                        if (comercioExteriorId > 0 && this.ComplementoComercioExterior[0].Mercancias.Count > 0)
                                        {
                                            cls_gComercioExteriorBAL.DeleteComercioExterior("Mercancia", comercioExteriorId);
                                            List<CLS_Mercancia>.Enumerator enumerator5 = this.ComplementoComercioExterior[0].Mercancias.GetEnumerator();
                                            while (enumerator5.MoveNext())
                                            {
                                                CLS_Mercancia cls_Mercancia = enumerator5.Current;
                                                // The parent id is set on the object as well as
                                                // passed to the save call.
                                                cls_Mercancia.OperacionId = comercioExteriorId;
                                                int mercanciaId = cls_gComercioExteriorBAL.Save_Mercancia(cls_Mercancia, comercioExteriorId);
                                                // A Mercancia whose save returns 0 or less, or that
                                                // has no specific descriptions, gets no description
                                                // records.
                                                if (mercanciaId > 0 && cls_Mercancia.DescripcionesEspecificas.Count > 0)
                                                {
                                                    cls_gComercioExteriorBAL.DeleteComercioExterior("DescripcionEspecifica", mercanciaId);
                                                    List<CLS_DescripcionEspecifica>.Enumerator enumerator6 = cls_Mercancia.DescripcionesEspecificas.GetEnumerator();
                                                    while (enumerator6.MoveNext())
                                                    {
                                                        CLS_DescripcionEspecifica cls_DescripcionEspecifica = enumerator6.Current;
                                                        cls_DescripcionEspecifica.OperacionId = mercanciaId;
                                                        cls_gComercioExteriorBAL.Save_DescripcionEspecifica(cls_DescripcionEspecifica, mercanciaId);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Reached even when no complement exists; the success message
                                    // does not depend on the complement block.
                                    Row["ResultMessage"] = "Importado ok";
                                    BitacoraInfo.IdgMaestra = idgMaestra2;
                                    Row["IdgMaestra"] = idgMaestra2;
                                    BitacoraInfo.Message = Conversions.ToString(Row["ResultMessage"]);
                                }
                            }
                            else if (Operators.ConditionalCompareObjectEqual(Row["Version"], 3.3, false))
                            {
                                //Procesamos la version del comprobante
                                importar_comprobante3_3(Row, BitacoraInfo);
                            }
                            // The SAT status check runs for any row that passed the IsValid test,
                            // whatever its version. It also runs when the master save returned no
                            // id.
                            if (ChkEValidaEstatusSAT.Checked)
                            {
                                ValidarDocumento(Row);
                            }
                        }
                    }
                    else
                    {
                        // For a duplicate UUID, the message is built from the row's Serie and
                        // Folio, not from the UUID.
                        Row["ResultMessage"] = string.Format("Ya existe el comprobante {0}-{1}", RuntimeHelpers.GetObjectValue(Row["Serie"]), RuntimeHelpers.GetObjectValue(Row["Folio"]));
                        // IsValid = 2 is the same marker the catch block sets, so duplicates and
                        // failures end in the same state.
                        Row["IsValid"] = 2;
                        BitacoraInfo.Message = Conversions.ToString(Row["ResultMessage"]);
                    }
                    // This step runs after every path in the try block, including duplicates,
                    // skipped rows and unknown versions, whenever Origen is a non-empty value.
                    if (!Information.IsDBNull(RuntimeHelpers.GetObjectValue(Row["Origen"])) && !string.IsNullOrEmpty(Conversions.ToString(Row["Origen"])))
                    {
                        // The six flags are passed by position, so their order must match what
                        // FillAdditionalBooks expects.
                        List<bool> list = new List<bool>
                        {
                            ClienteCheckEdit.Checked,
                            ProveedorCheckEdit.Checked,
                            TrabajadorCheckEdit.Checked,
                            ProductoCheckEdit.Checked,
                            ProdProveedorCheckEdit.Checked,
                            ProdTrabajadorCheckEdit.Checked
                        };
                        CLS_AdditionalComponentsBAL cls_AdditionalComponentsBAL = new CLS_AdditionalComponentsBAL();
                        cls_AdditionalComponentsBAL.FillAdditionalBooks(Conversions.ToString(Row["Origen"]), Conversions.ToString(Row["FullFileName"]), list);
                    }
                }
                catch (Exception ex)
                {
                    // Records the exception in the VB runtime error state; ClearProjectError below
                    // resets that state once the row has been updated.
                    ProjectData.SetProjectError(ex);
                    Row["ResultMessage"] = ex.Message;
                    Row["IsValid"] = 2;
                    BitacoraInfo.Message = Conversions.ToString(Row["ResultMessage"]);
                    // The exception text goes to the row, the log entry and the "ERROR" log, but
                    // the exception is not rethrown. The caller can therefore continue with the
                    // next row.
                    saveLog(string.Format("Import: Mensaje: {0}", ex.Message), "ERROR");
                    ProjectData.ClearProjectError();
                }
                finally
                {
                    Application.DoEvents();
                    // Moves focus to the last grid row; with an empty grid the handle becomes -1.
                    checked { this.ValidateFiles1GridView.FocusedRowHandle = (this.ValidateFiles1GridView.RowCount - 1); }
                    // Runs on success, skip, duplicate and caught error alike. An exception thrown
                    // by this save itself would reach the caller.
                    cls_BitacoraBAL.Save(BitacoraInfo);
                }
            }
        }
    }
}
