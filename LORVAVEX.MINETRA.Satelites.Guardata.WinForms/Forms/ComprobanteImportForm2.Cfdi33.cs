using System;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;

using System.Collections.Generic;
using System.Runtime.InteropServices;
using DevExpress.XtraEditors;
namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    public partial class ComprobanteImportForm2
    {
        /// <summary>
        /// Imports one CFDI 3.3 file described by Row into the database named by
        /// CONFIG.SystemConnectionString. There are three paths. Nómina 1.2 receipts get one master
        /// row per receipt. Type P vouchers get one master row per payment. Every other voucher
        /// gets a single master row. On success Row["ResultMessage"] becomes "Importado ok" and
        /// Row["IdgMaestra"] holds the last saved id.
        /// </summary>
        private void importar_comprobante3_3(DataRow Row, int Counter, Core.EntityObjects.CLS_BitacoraInfo BitacoraInfo, string ProcessedPath, string ErrorPath)
        {
            try
            {
                var BAL_gMaestra = new Core.BusinessLayer.CLS_gMaestraBAL { ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString };
                var BAL_gComprobante = new Core.BusinessLayer.CLS_gComprobanteBAL { ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString };
                var BAL_gTraslados = new Core.BusinessLayer.CLS_gTrasladosBAL { ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString };
                var BAL_gRetenciones = new Core.BusinessLayer.CLS_gRetencionesBAL { ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString };
                var BAL_Nomina = new Core.BusinessLayer.CLS_ReciboBAL { ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString };
                var gm_nominaEntities = new List<CFDLib.Entities.Complementos.Nomina12.NominaEntity>();
                var importeProcess = new List<string>();
                // Zero-based index of the current nómina receipt. It picks that receipt's
                // ClaveNomina from importeProcess and builds its UUID suffix.
                var messages = 0;
                decimal subtotal;
                subtotal = new decimal();
                decimal total;
                total = new decimal();
                decimal descuento;
                descuento = new decimal();
                var IoXML = new Core.BusinessLayer.CLS_IoXMLBAL { ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString };

                //Cargar el contenido del XML en un objeto comprobante
                var CFD = new Core.EntityObjects.CLS_ComprobanteInfo();
                // These replacements turn the two-character sequences that a UTF-8 "ü" or "Ü"
                // becomes, when read as a single-byte encoding, back into the real letters. This
                // happens before the text is parsed into the DataSet.
                CFD.CFDXML = IoXML.ReadTextFile(Row["FullFileName"].ToString().Trim(), null).Replace("Ã¼", "ü").Replace("Ãœ", "Ü");

                //Actualizar el CFDXML en caso de tener Addenda
                IoXML.RemoveAddendaNode(CFD);

                //Actualizar el CFDXML en caso de tener Complemento de Nomina
                IoXML.RemoveComplementosNode(ref CFD);

                // The DataSet is built from the edited CFDXML string. It is used only to detect
                // the nómina complement and to build the receipts.
                var xmlSR = new System.IO.StringReader(CFD.CFDXML);
                var ds = new DataSet();
                ds.ReadXml(xmlSR);

                //Llenar el objeto gMaestraInfo
                var gMaestraObject = Core.BusinessLayer.CLS_IoXMLBAL.CreategMaestraObject(Row, PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
                // Keep the file's UUID before the loops below overwrite gMaestraObject.uuid.
                // Suffixes are always built from this base, so the third receipt of "ABC" becomes
                // "ABC-2", not "ABC-1-2".
                var _uuid = gMaestraObject.uuid;
                // The typed Comprobante is read from the file on disk, not from the edited CFDXML
                // string. The node removals above do not affect it.
                var Comprobante = Core.EntityObjects.cfdv3_3.Comprobante.LoadFromFile(Convert.ToString(Row["FullFileName"]));

                if (gMaestraObject == null)
                {
                    throw new Exception("No he podido crear el objeto gMaestraInfo");
                }

                #region Impuesto ISH
                // Uses the header Descuento, or the sum of concept discounts when the header is
                // zero. For nómina receipts this value is replaced per receipt further down.
                gMaestraObject.Descuento = Convert.ToDouble(GetDescuento33(Comprobante));
                IoXML.SetImpuestoISH(ref gMaestraObject, Comprobante);

                #endregion

                //Crear un objeto nomina en caso de que exista el complemento de nomina
                if (ds != null && ds.Tables.Contains("Nomina") && ds.Tables["Nomina"].Rows.Count > 0 && ds.Tables["Nomina"].Columns.Contains("Version") && ds.Tables["Nomina"].Rows[0]["Version"].ToString() == "1.2")
                {
                    gm_nominaEntities = BAL_Nomina.CreateNomina12Object3_3_List(ds, Comprobante);
                }

                //Actualizar el ClaveNomina del Objeto gMaestraInfo
                if (gMaestraObject.Origen == "Recibos de Nómina")
                {
                    var Message = string.Empty;
                    BAL_Nomina.Save3_3_List(Convert.ToString(Row["FullFileName"]), gm_nominaEntities, Comprobante, ref importeProcess, ref Message, gMaestraObject.uuid);
                }

                // The flag list is positional: client, supplier, worker, product,
                // product-supplier, product-worker. Keep this order the same as the list built in
                // Import.
                if (string.IsNullOrEmpty(Convert.ToString(Row["Origen"])) == false)
                {
                    var chkBoxes = new List<bool>();
                    chkBoxes.Add(ClienteCheckEdit.Checked);
                    chkBoxes.Add(ProveedorCheckEdit.Checked);
                    chkBoxes.Add(TrabajadorCheckEdit.Checked);
                    chkBoxes.Add(ProductoCheckEdit.Checked);
                    chkBoxes.Add(ProdProveedorCheckEdit.Checked);
                    chkBoxes.Add(ProdTrabajadorCheckEdit.Checked);

                    var additionalsBook = new Core.BusinessLayer.CLS_AdditionalComponentsBAL { ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString };
                    additionalsBook.FillAdditionalBooks(gMaestraObject.Origen, Convert.ToString(Row["FullFileName"]), chkBoxes);
                }

                if (gm_nominaEntities != null && gm_nominaEntities.Count > 0)
                {
                    // Each receipt becomes its own master row and voucher row. Example:
                    // percepciones 10000, otros pagos 500 and deducciones 1500 give subtotal
                    // 10500, total 9000 and descuento 1500.
                    foreach (var item in gm_nominaEntities)
                    {
                        subtotal = item.TotalPercepciones + item.TotalOtrosPagos;
                        total = subtotal - item.TotalDeducciones;
                        descuento = item.TotalDeducciones;

                        if (!string.IsNullOrEmpty(gMaestraObject.ClaveNomina))
                        {
                            importeProcess.Add(gMaestraObject.ClaveNomina);
                        }

                        BAL_Nomina.FillgMaestraObjectWithRecibo12_3_3_List(ref gMaestraObject, item);
                        // By this point importeProcess must hold an entry at index messages.
                        // Otherwise the lookup throws and the whole file fails through the catch
                        // below.
                        gMaestraObject.ClaveNomina = importeProcess[messages];
                        // uuid al crear nomina
                        if (messages > 0)
                            gMaestraObject.uuid = string.Format("{0}-{1}", _uuid, messages);

                        //'Actualizar datos 16/10/2015
                        gMaestraObject.Subtotal = Convert.ToDouble(subtotal);
                        gMaestraObject.Total = Convert.ToDouble(total);
                        gMaestraObject.Descuento = Convert.ToDouble(descuento);

                        // Only a positive id counts as saved. Otherwise this receipt gets no
                        // detail rows and no message, and messages still advances.
                        var IdgMaestra = BAL_gMaestra.Save(gMaestraObject, Convert.ToString(Row["FullFileName"]));
                        if (IdgMaestra > 0)
                        {
                            Row["ResultMessage"] = "Creando detalle..";
                            var gComprobanteObject = Core.BusinessLayer.CLS_IoXMLBAL.CreategComprobanteObject(Row, IdgMaestra, "3.3", PROCNASA.GLOBAL.CONFIG.SystemConnectionString);

                            if (gComprobanteObject == null)
                            {
                                throw new Exception("Se ha producido un error por lo que no he podido guardar la informacion del comprobante.");
                            }

                            // uuid al crear nomina
                            if (messages > 0)
                                gComprobanteObject.UUID = string.Format("{0}-{1}", _uuid, messages);

                            //'Actualizar datos 16/10/2015
                            gComprobanteObject.Subtotal = Convert.ToDouble(subtotal);
                            gComprobanteObject.Total = Convert.ToDouble(total);
                            gComprobanteObject.Descuento = Convert.ToDouble(descuento);

                            BAL_gComprobante.Save(gComprobanteObject);

                            // Document-level tax rows are saved again under each receipt's master
                            // id.
                            if (Comprobante.Impuestos.Retenciones.Count > 0)
                            {
                                var ImpuestosRetenciones_gComprobante = Core.BusinessLayer.CLS_IoXMLBAL.ImpuestosRetencionesComprobante(Row, IdgMaestra, "3.3");
                                foreach (var item2 in ImpuestosRetenciones_gComprobante)
                                {
                                    BAL_gRetenciones.Save(item2);
                                }
                            }

                            if (Comprobante.Impuestos.Traslados.Count > 0)
                            {
                                var ImpuestosTraslados_gComprobante = Core.BusinessLayer.CLS_IoXMLBAL.ImpuestosTrasladosComprobante(Row, IdgMaestra, "3.3");
                                foreach (var item2 in ImpuestosTraslados_gComprobante)
                                {
                                    BAL_gTraslados.Save(item2);
                                }
                            }

                            if (Comprobante.TipoDeComprobante == Core.EntityObjects.cfdv3_3.c_TipoDeComprobante.P)
                            {
                                BAL_Nomina.Save3_3Pagos(Convert.ToString(Row["FullFileName"]), IdgMaestra, BAL_gMaestra.ConnectionString, true);
                            }

                            // guardar comprobantedetalle uuid
                            BAL_Nomina.ActualizarComprobanteIdXUUID(gMaestraObject.ClaveNomina, gMaestraObject.uuid);

                            Row["ResultMessage"] = "Importado ok";

                            BitacoraInfo.IdgMaestra = IdgMaestra;
                            Row["IdgMaestra"] = IdgMaestra;
                            BitacoraInfo.Message = Convert.ToString(Row["ResultMessage"]);
                        }

                        messages += 1;
                        // gMaestraObject is reused for every receipt. Clearing ID keeps the next
                        // Save from carrying the previous receipt's id.
                        gMaestraObject.ID = 0;
                    }
                }
                else
                {
                    if (Comprobante.TipoDeComprobante == Core.EntityObjects.cfdv3_3.c_TipoDeComprobante.P)
                    {
                        var gPagosBAL = new Core.BusinessLayer.CLS_ComplementosPagosBAL { ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString };
                        var ComplementoPagos33 = gPagosBAL.GetListPagosFromXML(Convert.ToString(Row["FullFileName"]), true);

                        // When no payment list comes back, nothing is saved and ResultMessage
                        // keeps the value set earlier by Import. The caller then logs the file as
                        // an error.
                        if (ComplementoPagos33 != null)
                        {
                            // Ends up holding the id of the last saved payment, which is what gets
                            // reported to the bitácora and the row.
                            var IdgMaestra = 0;
                            var TotalComplementoPagoActual = 0;
                            var _Old_Uuid = gMaestraObject.uuid;
                            foreach (var complementoPago33 in ComplementoPagos33)
                            {
                                gMaestraObject.ID = 0;
                                gMaestraObject.FechaPago = Convert.ToDateTime(complementoPago33.FechaPago);
                                gMaestraObject.MontoPago = Convert.ToDecimal(complementoPago33.Monto);
                                gMaestraObject.IsValid = true;

                                // The first payment keeps the file UUID and the n-th extra one
                                // gets "-n", e.g. "ABC", "ABC-1", "ABC-2". The master row and the
                                // voucher row must receive the same value.
                                if (TotalComplementoPagoActual > 0)
                                    gMaestraObject.uuid = string.Format("{0}-{1}", _Old_Uuid, TotalComplementoPagoActual.ToString());

                                IdgMaestra = BAL_gMaestra.Save(gMaestraObject, Convert.ToString(Row["FullFileName"]));

                                var _gComprobanteObject = Core.BusinessLayer.CLS_IoXMLBAL.CreategComprobanteObject(Row, IdgMaestra, "3.3", "");
                                if (TotalComplementoPagoActual > 0)
                                    _gComprobanteObject.UUID = string.Format("{0}-{1}", _Old_Uuid, TotalComplementoPagoActual.ToString());

                                BAL_gComprobante.Save(_gComprobanteObject);

                                // Links the payment complement to the master row just saved.
                                complementoPago33.OperacionId = IdgMaestra;

                                // Insert2 returns the new payment id, which becomes the parent of
                                // the related documents and taxes. The parent is inserted first so
                                // its children can take its id as OperacionId.
                                var IdComplemento = gPagosBAL.Insert2(complementoPago33, BAL_gMaestra.ConnectionString);
                                foreach (var documento33 in complementoPago33.Documentos)
                                {
                                    documento33.OperacionId = IdComplemento;
                                    gPagosBAL.Insert3(documento33, BAL_gMaestra.ConnectionString);
                                }

                                foreach (var IdImpuesto in complementoPago33.Impuestos)
                                {
                                    IdImpuesto.OperacionId = IdComplemento;
                                    // Insert4 returns the tax id, which parents that tax's
                                    // withholdings and transfers.
                                    var IdPagosImpuesto = gPagosBAL.Insert4(IdImpuesto, BAL_gMaestra.ConnectionString);

                                    foreach (var retencionImpuesto in IdImpuesto.Retenciones)
                                    {
                                        retencionImpuesto.OperacionId = IdPagosImpuesto;
                                        gPagosBAL.Insert5(retencionImpuesto, BAL_gMaestra.ConnectionString);
                                    }

                                    foreach (var tralsadoImpuesto in IdImpuesto.Traslados)
                                    {
                                        tralsadoImpuesto.OperacionId = IdPagosImpuesto;
                                        gPagosBAL.Insert6(tralsadoImpuesto, BAL_gMaestra.ConnectionString);
                                    }
                                }

                                TotalComplementoPagoActual += 1;
                            }

                            Row["ResultMessage"] = "Importado ok";
                            BitacoraInfo.IdgMaestra = IdgMaestra;
                            Row["IdgMaestra"] = IdgMaestra;
                            BitacoraInfo.Message = Convert.ToString(Row["ResultMessage"]);
                        }
                    }
                    else
                    {
                        // Only this path copies LugarExpedicion from the typed voucher.
                        gMaestraObject.LugarExpedicion = Comprobante.LugarExpedicion;

                        var IdgMaestra = BAL_gMaestra.Save(gMaestraObject, Convert.ToString(Row["FullFileName"]));
                        if (IdgMaestra > 0)
                        {
                            Row["ResultMessage"] = "Creando detalle..";
                            var gComprobanteObject = Core.BusinessLayer.CLS_IoXMLBAL.CreategComprobanteObject(Row, IdgMaestra, "3.3", "");

                            if (gComprobanteObject == null)
                            {
                                throw new Exception("Se ha producido un error por lo que no he podido guardar la informacion del comprobante.");
                            }

                            var IdgComprobante = BAL_gComprobante.Save(gComprobanteObject);
                            var _Impuesto_Bal = new Core.BusinessLayer.CLS_ImpuestoProducto_BAL();
                            // Per-product tax rows take the saved voucher's id, so they must come
                            // after BAL_gComprobante.Save.
                            var serie_Impuesto = _Impuesto_Bal.GetImpuestos(IdgComprobante, gComprobanteObject);
                            _Impuesto_Bal.SaveList(serie_Impuesto);
                            var RetencionesLocal = IoXML.GetRetencionesLocales33(IdgMaestra, Comprobante);
                            // Local withholdings are tested too, so a voucher with only local
                            // taxes still gets withholding rows.
                            if (Comprobante.Impuestos.Retenciones.Count > 0 || RetencionesLocal.Count > 0)
                            {
                                var ImpuestosRetenciones_gComprobante = Core.BusinessLayer.CLS_IoXMLBAL.ImpuestosRetencionesComprobante(Row, IdgMaestra, "3.3");
                                ImpuestosRetenciones_gComprobante.AddRange(RetencionesLocal);

                                foreach (var item2 in ImpuestosRetenciones_gComprobante)
                                {
                                    BAL_gRetenciones.Save(item2);
                                }
                            }

                            var TrasladosLocal = IoXML.GetTrasladosLocales33(IdgMaestra, Comprobante);
                            // Same as for withholdings: local transfers alone are enough to save
                            // transfer rows.
                            if (Comprobante.Impuestos.Traslados.Count > 0 || TrasladosLocal.Count > 0)
                            {
                                var ImpuestosTraslados_gComprobante = Core.BusinessLayer.CLS_IoXMLBAL.ImpuestosTrasladosComprobante(Row, IdgMaestra, "3.3");

                                if (TrasladosLocal != null && TrasladosLocal.Count > 0)
                                { ImpuestosTraslados_gComprobante.AddRange(TrasladosLocal); }

                                foreach (var item2 in ImpuestosTraslados_gComprobante)
                                {
                                    BAL_gTraslados.Save(item2);
                                }
                            }

                            // Only the first foreign-trade entry is stored. At each level
                            // DeleteComercioExterior is called for the parent id before the
                            // children are saved under it.
                            if (ComplementoComercioExterior != null && ComplementoComercioExterior.Count > 0)
                            {
                                var BAL_gCom_Ext = new Core.BusinessLayer.CLS_gComercioExteriorBAL { ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString };

                                ComplementoComercioExterior[0].OperacionId = IdgMaestra;
                                BAL_gCom_Ext.DeleteComercioExterior("ComercioExterior", IdgMaestra);
                                var IdComercioExterior = BAL_gCom_Ext.Save_ComercioExterior(ComplementoComercioExterior[0], IdgMaestra);
                                if (IdComercioExterior > 0 && ComplementoComercioExterior[0].Mercancias.Count > 0)
                                {
                                    BAL_gCom_Ext.DeleteComercioExterior("Mercancia", IdComercioExterior);
                                    foreach (var Mercancia in ComplementoComercioExterior[0].Mercancias)
                                    {
                                        Mercancia.OperacionId = IdComercioExterior;
                                        var IdMercancia = BAL_gCom_Ext.Save_Mercancia(Mercancia, IdComercioExterior);

                                        if (IdMercancia > 0 && Mercancia.DescripcionesEspecificas.Count > 0)
                                        {
                                            BAL_gCom_Ext.DeleteComercioExterior("DescripcionEspecifica", IdMercancia);
                                            foreach (var descripcionEspecifica in Mercancia.DescripcionesEspecificas)
                                            {
                                                descripcionEspecifica.OperacionId = IdMercancia;
                                                BAL_gCom_Ext.Save_DescripcionEspecifica(descripcionEspecifica, IdMercancia);
                                            }
                                        }
                                    }
                                }
                            }

                            Row["ResultMessage"] = "Importado ok";

                            BitacoraInfo.IdgMaestra = IdgMaestra;
                            Row["IdgMaestra"] = IdgMaestra;
                            BitacoraInfo.Message = Convert.ToString(Row["ResultMessage"]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is passed on, prefixed with the method name. Import writes it
                // into the row's ResultMessage and copies the file to the error folder.
                throw new Exception(string.Format("importar_comprobante3_3: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Folder picker for this edit. The box text changes only when the dialog leaves a
        /// non-empty SelectedPath. Errors are shown with their stack trace and not rethrown.
        /// </summary>
        private void ImportXMLRecibidasEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                FolderBrowserDialog1.ShowDialog();
                if (!string.IsNullOrEmpty(FolderBrowserDialog1.SelectedPath))
                {
                    ((TextEdit)(sender as ButtonEdit)).Text = FolderBrowserDialog1.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Same folder-picker behavior as the handler above, for this edit.
        /// </summary>
        private void ImportXMLRecibosEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                FolderBrowserDialog1.ShowDialog();
                if (!string.IsNullOrEmpty(FolderBrowserDialog1.SelectedPath))
                {
                    ((TextEdit)(sender as ButtonEdit)).Text = FolderBrowserDialog1.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Throws when no company is configured or its Id is 0. Row["IdgMaestra"] must already hold
        /// the id from a successful import, because Convert.ToInt32 throws on DBNull.
        /// </summary>
        protected void ValidarDocumento(DataRow Row)
        {
            var company = new CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL().GetCompaniaInfo();
            if ((company == null) || (company.Id == 0))
                throw new Exception("No tiene una empresa configurada.");

            var _Cancelados = 0;
            var _No_Cancelados = 0;
            new Core.BusinessLayer.CLS_gMaestraBAL().ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            var newObject = Core.BusinessLayer.CLS_IoXMLBAL.CreategMaestraObject(Row);
            newObject.ID = Convert.ToInt32(Row["IdgMaestra"]);

            if (newObject != null)
            {
                var vigente = true;
                var IsAceptaCancel = false;

                new Core.BusinessLayer.CLS_gMaestraBAL().ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
                var xmlDoc = new System.Xml.XmlDocument();
                var ds = new DataSet();

                xmlDoc.LoadXml(newObject.XML);

                var _IoXML_Bal = new Core.BusinessLayer.CLS_IoXMLBAL();
                var _o_CFD = new Core.EntityObjects.CLS_ComprobanteInfo();
                _o_CFD.CFDXML = newObject.XML;
                _IoXML_Bal.RemoveAddendaNode(_o_CFD);

                //Actualizar el CFDXML en caso de tener Complemento de Nomina
                _IoXML_Bal.RemoveComplementosNode(ref _o_CFD);

                var xmlSR = new System.IO.StringReader(_o_CFD.CFDXML);
                ds.ReadXml(xmlSR);

                var dt_factura = new DataTable();
                var total = Convert.ToDecimal(ds.Tables[0].Rows[0]["total"].ToString());

                #region "Metodo cancelacion 3.3 (Descarga Masiva)"
                new Core.BusinessLayer.CLS_gComprobanteBAL().ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;

                var o_DataBaseMethodCancel = new Core.BusinessLayer.CLS_gMaestraBAL { ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString };

                var estatus = "";
                if (estatus == "VIGENTE" | estatus == "CANCELADO")
                {
                    IsAceptaCancel = true;
                    if (estatus == "VIGENTE")
                    {
                        vigente = true ;
                    }

                    if (estatus == "CANCELADO")
                    {
                        vigente = false;
                    }
                }
                #endregion "Metodo cancelacion 3.3 (Descarga Masiva)"

                // IsAceptaCancel is set only for the status "VIGENTE" or "CANCELADO". Any other
                // status leaves the record as it is and counts it as not cancelled.
                if (IsAceptaCancel)
                {
                    if (!vigente)
                    {
                        _Cancelados += 1;
                        newObject.Cancelado = true;
                        newObject.Informacion = "Cancelado";
                        newObject.IsValid = true;
                    }
                    else
                    {
                        newObject.Cancelado = false;
                        newObject.Informacion = "Documento Válido.";
                        newObject.IsValid = true;
                    }

                    // Actualizar la fecha del cambio de estatus en la base de datos
                    o_DataBaseMethodCancel.ActualizarFechaCambioEstatus(newObject);
                }
                else
                {
                    _No_Cancelados += 1;
                }

                // Pumps pending window messages so the form keeps repainting during long imports.
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// A non-zero header Descuento is used as is. Otherwise positive concept discounts are
        /// summed and negative ones ignored. Example: header 0 with concepts 10.50, 0 and 4 gives
        /// 14.50. No concepts gives 0. Values pass through double, so the result carries double
        /// rounding.
        /// </summary>
        private decimal GetDescuento33(Core.EntityObjects.cfdv3_3.Comprobante Comprobante)
        {
            var discount = Convert.ToDouble(Comprobante.Descuento);
            if (discount == 0)
            {
                // x is the last index, so cont runs from 0 to Count - 1.
                for (int x = Comprobante.Conceptos.Count - 1, cont = 0; cont <= x; cont++)
                {
                    discount += (decimal.Compare(Comprobante.Conceptos[cont].Descuento, decimal.Zero) > 0 ? Convert.ToDouble(Comprobante.Conceptos[cont].Descuento) : 0);
                }
            }
            return new decimal(discount);
        }

        /// <summary>
        /// CFDI 3.2 uses the header descuento only; concept discounts are not summed.
        /// </summary>
        private decimal GetDescuento32(CFDlibSerializer.Entities.Cfd32.Comprobante Comprobante)
        {
            var Descuento = Convert.ToDouble(Comprobante.descuento);
            return new decimal(Descuento);
        }
    }
}
