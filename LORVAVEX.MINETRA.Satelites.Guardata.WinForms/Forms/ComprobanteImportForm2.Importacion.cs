/*
 * Imports a folder of CFDI XML files into the database(s) of the companies that issued or received
 * them, and records the outcome on each grid row. GetDirectoryFiles_ picks the files by creation
 * date and reads each into a row through ImportDocument. It then hands that row to
 * ImportComprobante, which points the shared CONFIG.SystemConnectionString at each matching
 * company database in turn and calls Import once per database. Import saves the header, detail,
 * taxes and complements according to the row's Version. It writes ResultMessage and IsValid back
 * onto the row, and GetDirectoryFiles_ reads them to count successes and write the log.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.Helpers;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using Cfdv22 = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv2_2;
using Cfdv32 = CFDlibSerializer.Entities.Cfd32;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    public partial class ComprobanteImportForm2 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        /// <summary>
        /// Recursive scan and import of one directory. RFC is used only in log text. MoveXML
        /// decides whether a processed-files path is passed on or an empty string instead.
        /// </summary>
        private void GetDirectoryFiles_(string Directory, bool MoveXML, string RFC)
        {
            int importedCount = 0;
            try
            {
                SetProgramMessage("Obteniendo información del directorio...");
                string errorPath = ImportErrorPathButtonEdit.Text;
                // An empty start date means no lower bound, and an empty end date means now. The
                // end date gets one day added and the bound is exclusive, so an end of the 10th at
                // midnight still takes files created on the 10th but none created on the 11th.
                FileInfo[] files = new DirectoryInfo(Directory).GetFiles("*.xml", SearchOption.AllDirectories)
                    .Where(file => file.CreationTime >= (FiniTextEdit.EditValue != null ? FiniTextEdit.DateTime : DateTime.MinValue)
                                   && file.CreationTime < (FfinTextEdit.EditValue != null ? FfinTextEdit.DateTime.AddDays(1d) : DateTime.Now))
                    .ToArray();
                // This return still passes through the finally block, so "Se Importó 0
                // comprobantes" is logged and the program message is cleared.
                if (files.Length <= 0)
                {
                    return;
                }

                saveLog(string.Format("Se detectó {0} comprobantes en el directorio: {1}", files.Length, Directory), "INFO");
                string processedPath = MoveXML ? ImportProcesedPathButtonEdit.Text : string.Empty;
                CLS_GeneralConfigBAL generalConfigBal = new CLS_GeneralConfigBAL();
                generalConfigBal.ConnectionString = CONFIG.SystemConnectionString;
                SetProgramMessage("Obteniendo información de la configuración general...");
                // The general configuration is read once, using the connection string current at
                // this point, and is shared by every file in the loop.
                CLS_GeneralConfigInfo generalConfig = generalConfigBal.GetGeneralConfig();
                SplashScreenManager2.ShowWaitForm();
                SplashScreenManager2.SetWaitFormCaption("Obteniendo informacion del  comprobante");
                Application.DoEvents();
                // The counter starts one past the rows already in the grid. With 5 rows present,
                // the first file gets counter 6, and focus later moves to handle 5.
                int rowCounter = (ValidatedFilesGridControl.DataSource as DataTable).Rows.Count + 1;
                int fileNumber = 1;
                SetProgramMessage("Inicia el ciclo entre los documentos...");
                foreach (FileInfo file in files)
                {
                    SplashScreenManager2.SetWaitFormDescription(string.Format("{0} de {1}", fileNumber, files.Length));
                    try
                    {
                        CLS_BitacoraInfo bitacoraInfo = null;
                        // bitacoraInfo starts as null for each file and is filled through ref by
                        // ImportDocument, so every file has its own audit entry.
                        DataRow row = ImportDocument(generalConfig, file.FullName, errorPath, ref bitacoraInfo);
                        ImportComprobante(row, rowCounter, bitacoraInfo, processedPath, errorPath);
                        // Success is detected only from the text. Import writes "Importado ok",
                        // which upper-cases to the string searched for here. When there are two
                        // target databases, the message left by the last Import decides the
                        // result.
                        if (row["ResultMessage"].ToString().ToUpper().Contains("IMPORTADO OK"))
                        {
                            importedCount++;
                            saveLog(string.Format("Archivo: {0} RFCEMPRESA: {1} UUID: [{2}] Mensaje: {3}", file.Name, RFC, row["uuid"], row["ResultMessage"]), "INFO");
                        }
                        else
                        {
                            saveLog(string.Format("Archivo: {0} RFCEMPRESA: {1} UUID: [{2}] Mensaje: {3}", file.Name, RFC, row["uuid"], row["ResultMessage"]), "ERROR");
                        }
                    }
                    catch (Exception ex)
                    {
                        // A file that fails is copied into a subfolder of the error path named
                        // after its own parent folder. Files from different source folders
                        // therefore stay apart, and a copy with the same name is passed true.
                        string errorDirectory = Path.Combine(errorPath, new DirectoryInfo(Path.GetDirectoryName(file.FullName)).Name);
                        OrganizeFiles.CopyToDirectory(file.FullName, errorDirectory, Path.GetFileName(file.FullName), true);
                        saveLog(string.Format("{0}: {1}", file.FullName, ex.Message), "ERROR");
                    }

                    // Row handles are zero-based and the counter is one-based, which is why the
                    // handle is one less.
                    ValidateFiles1GridView.FocusedRowHandle = rowCounter - 1;
                    rowCounter++;
                    fileNumber++;
                    // DoEvents after each file keeps the wait form and the grid repainting during
                    // a long loop on the UI thread.
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                // The new exception carries the original message and stack trace as text only, so
                // the caller no longer sees the original exception type.
                throw new Exception(string.Format("{0}: {1}{2}", ex.Message, "\r\n", ex.StackTrace));
            }
            finally
            {
                saveLog(string.Format("Se Importó {0} comprobantes", importedCount), "INFO");
                SetProgramMessage("");
                if (SplashScreenManager2.IsSplashFormVisible)
                {
                    SplashScreenManager2.CloseWaitForm();
                }
            }
        }

        /// <summary>
        /// Decides which company databases get this voucher by matching the row's issuer and
        /// receiver RFC against the registered companies.
        /// </summary>
        private void ImportComprobante(DataRow Row, int Counter, CLS_BitacoraInfo BitacoraInfo, string ProcessedPath, string ErrorPath)
        {
            try
            {
                CLS_ComConBAL comConBal = new CLS_ComConBAL();
                string issuerConnection = "";
                string receiverConnection = "";
                try
                {
                    // When more than one company has the same RFC, the last one in the list wins.
                    // If the list lookup throws, the error is swallowed and both connections stay
                    // empty.
                    List<CLS_CompConInfo> companies = comConBal.GetEntityObjects();
                    foreach (CLS_CompConInfo company in companies)
                    {
                        // The comparison is a Visual Basic object comparison with text-compare
                        // off, so RFC matching is exact and case-sensitive.
                        if (Operators.ConditionalCompareObjectEqual(company.RFC, Row["RFCEmisor"], false))
                        {
                            issuerConnection = company.Conn;
                        }
                        if (Operators.ConditionalCompareObjectEqual(company.RFC, Row["RFCReceptor"], false))
                        {
                            receiverConnection = company.Conn;
                        }
                    }
                }
                catch (Exception)
                {
                }

                // The selected connection is used only when neither party is a registered company.
                // In every other case the voucher goes to the matching companies' databases.
                if (string.IsNullOrEmpty(issuerConnection) && string.IsNullOrEmpty(receiverConnection))
                {
                    // Import builds its business objects from CONFIG.SystemConnectionString on
                    // entry, so the global has to be set before each call.
                    CONFIG.SystemConnectionString = SelectedConnectionString;
                    Import(Row, Counter, BitacoraInfo, ProcessedPath, ErrorPath);
                }
                if (!string.IsNullOrEmpty(issuerConnection))
                {
                    CONFIG.SystemConnectionString = issuerConnection;
                    Import(Row, Counter, BitacoraInfo, ProcessedPath, ErrorPath);
                }
                // When issuer and receiver share one database it is imported once. When they
                // differ, the same row goes in twice. The second pass redoes the work only if the
                // first left IsValid at 1, because a failure sets it to 2.
                if (!string.IsNullOrEmpty(receiverConnection) && receiverConnection != issuerConnection)
                {
                    CONFIG.SystemConnectionString = receiverConnection;
                    Import(Row, Counter, BitacoraInfo, ProcessedPath, ErrorPath);
                }
                // The global is put back to the selected connection so that later code does not
                // keep writing to a company database.
                CONFIG.SystemConnectionString = SelectedConnectionString;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Saves one validated row into the database named by the current global connection string.
        /// Success is reported through Row["ResultMessage"], Row["IsValid"] and BitacoraInfo, not
        /// through a return value, and every exception is caught here.
        /// </summary>
        private void Import(DataRow Row, int Counter, CLS_BitacoraInfo BitacoraInfo, string ProcessedPath, string ErrorPath)
        {
            CLS_gMaestraBAL maestraBal = new CLS_gMaestraBAL { ConnectionString = CONFIG.SystemConnectionString };
            CLS_gComprobanteBAL comprobanteBal = new CLS_gComprobanteBAL { ConnectionString = CONFIG.SystemConnectionString };
            CLS_gTrasladosBAL trasladosBal = new CLS_gTrasladosBAL { ConnectionString = CONFIG.SystemConnectionString };
            CLS_gRetencionesBAL retencionesBal = new CLS_gRetencionesBAL { ConnectionString = CONFIG.SystemConnectionString };
            CLS_IoXMLBAL ioXmlBal = new CLS_IoXMLBAL { ConnectionString = CONFIG.SystemConnectionString };
            try
            {
                Application.DoEvents();
                // A UUID already present in this database is not imported again. The row is marked
                // with IsValid 2 and a "Ya existe" message.
                if (!maestraBal.ExistComprobante(Row["UUID"].ToString().Trim()))
                {
                    // Only rows whose IsValid reads as exactly 1 are imported. A DBNull value is
                    // skipped, and a value of 2 from an earlier failure is also skipped.
                    if (!Information.IsDBNull(Row["IsValid"]) && Conversions.ToDouble(Row["IsValid"].ToString()) == 1d)
                    {
                        Row["ResultMessage"] = "Procesando..";
                        // Versions are compared as objects against 2.2, 3.2 and 3.3. A row with
                        // any other version stays at "Procesando.." and saves nothing.
                        if (Operators.ConditionalCompareObjectEqual(Row["Version"], 2.2, false))
                        {
                            CLS_gMaestraInfo maestra = CLS_IoXMLBAL.CreategMaestraObject(Row, CONFIG.SystemConnectionString);
                            Cfdv22.Comprobante comprobante = Cfdv22.Comprobante.LoadFromFile(Conversions.ToString(Row["FullFileName"]));
                            if (maestra == null)
                            {
                                throw new Exception("No he podido crear el objeto gMaestraInfo");
                            }

                            CLS_ReciboBAL reciboBal = new CLS_ReciboBAL { ConnectionString = CONFIG.SystemConnectionString };
                            // Payroll receipts first save the receipt and copy its key and first
                            // line description into the header object, so that the header saved
                            // next already carries them.
                            if (maestra.Origen == "Recibos de Nómina")
                            {
                                string reciboVersion = "";
                                maestra.ClaveNomina = reciboBal.Save(Conversions.ToString(Row["FullFileName"]), comprobante, ref reciboVersion, maestra.uuid);
                                maestra.TipoNomina = comprobante.Conceptos[0].descripcion;
                                reciboBal.FillgMaestraObjectWithRecibo(ref maestra, Conversions.ToString(Row["FullFileName"]));
                            }

                            // The header is saved without a transaction. A zero or negative id
                            // skips all detail, taxes and the success message.
                            int maestraId = maestraBal.Save(maestra, Conversions.ToString(Row["FullFileName"]), (CLS_SqlCommandWithTransaction)null);
                            if (maestraId > 0)
                            {
                                Row["ResultMessage"] = "Creando detalle..";
                                CLS_gComprobanteInfo comprobanteInfo = CLS_IoXMLBAL.CreategComprobanteObject(Row, maestraId, "2.2", "");
                                if (comprobanteInfo == null)
                                {
                                    throw new Exception("Se ha producido un error por lo que no he podido guardar la informacion del comprobante.");
                                }
                                comprobanteBal.Save(comprobanteInfo);

                                // Withheld and transferred taxes are written only when the parsed
                                // file lists some. The rows saved, however, come from the grid row
                                // and not from the parsed object.
                                if (comprobante.Impuestos.Retenciones.Count > 0)
                                {
                                    List<CLS_gRetencionesInfo> retenciones = CLS_IoXMLBAL.ImpuestosRetencionesComprobante(Row, maestraId, "2.2");
                                    foreach (CLS_gRetencionesInfo retencion in retenciones)
                                    {
                                        retencionesBal.Save(retencion);
                                    }
                                }

                                if (comprobante.Impuestos.Traslados.Count > 0)
                                {
                                    List<CLS_gTrasladosInfo> traslados = CLS_IoXMLBAL.ImpuestosTrasladosComprobante(Row, maestraId, "2.2");
                                    foreach (CLS_gTrasladosInfo traslado in traslados)
                                    {
                                        trasladosBal.Save(traslado);
                                    }
                                }

                                Row["ResultMessage"] = "Importado ok";
                                BitacoraInfo.IdgMaestra = maestraId;
                                Row["IdgMaestra"] = maestraId;
                                BitacoraInfo.Message = Conversions.ToString(Row["ResultMessage"]);
                            }
                        }
                        else if (Operators.ConditionalCompareObjectEqual(Row["Version"], 3.2, false))
                        {
                            CLS_gMaestraInfo maestra = CLS_IoXMLBAL.CreategMaestraObject(Row, CONFIG.SystemConnectionString);
                            Cfdv32.Comprobante comprobante = Cfdv32.Comprobante.LoadFromFile(Conversions.ToString(Row["FullFileName"]));
                            if (maestra == null)
                            {
                                throw new Exception("No he podido crear el objeto gMaestraInfo");
                            }

                            // For 3.2 the discount is the header value alone, converted from
                            // decimal to double; line discounts are never summed.
                            maestra.Descuento = Convert.ToDouble(GetDescuento32(comprobante));
                            CLS_ReciboBAL reciboBal = new CLS_ReciboBAL { ConnectionString = CONFIG.SystemConnectionString };
                            ioXmlBal.SetImpuestoISH(ref maestra, comprobante);
                            if (maestra.Origen == "Recibos de Nómina")
                            {
                                string reciboVersion = "";
                                maestra.ClaveNomina = reciboBal.Save(Conversions.ToString(Row["FullFileName"]), comprobante, ref reciboVersion, maestra.uuid);
                                maestra.TipoNomina = comprobante.Conceptos[0].descripcion;
                                // The receipt version reported back by Save chooses the fill
                                // routine. Only "1.2" uses the 1.2 variant.
                                if (reciboVersion == "1.2")
                                {
                                    reciboBal.FillgMaestraObjectWithRecibo12(ref maestra, Conversions.ToString(Row["FullFileName"]));
                                }
                                else
                                {
                                    reciboBal.FillgMaestraObjectWithRecibo(ref maestra, Conversions.ToString(Row["FullFileName"]));
                                }
                            }

                            int maestraId = maestraBal.Save(maestra, Conversions.ToString(Row["FullFileName"]), (CLS_SqlCommandWithTransaction)null);
                            if (maestraId > 0)
                            {
                                Row["ResultMessage"] = "Creando detalle..";
                                CLS_gComprobanteInfo comprobanteInfo = CLS_IoXMLBAL.CreategComprobanteObject(Row, maestraId, "3.2", "");
                                if (comprobanteInfo == null)
                                {
                                    throw new Exception("Se ha producido un error por lo que no he podido guardar la informacion del comprobante.");
                                }
                                comprobanteBal.Save(comprobanteInfo);

                                if (comprobante.Impuestos.Retenciones.Count > 0)
                                {
                                    List<CLS_gRetencionesInfo> retenciones = CLS_IoXMLBAL.ImpuestosRetencionesComprobante(Row, maestraId, "3.2");
                                    foreach (CLS_gRetencionesInfo retencion in retenciones)
                                    {
                                        retencionesBal.Save(retencion);
                                    }
                                }

                                if (comprobante.Impuestos.Traslados.Count > 0)
                                {
                                    // Local transferred taxes are appended after the federal ones
                                    // and saved in the same loop.
                                    List<CLS_gTrasladosInfo> trasladosLocales = ioXmlBal.GetTrasladosLocales32(maestraId, comprobante);
                                    List<CLS_gTrasladosInfo> traslados = CLS_IoXMLBAL.ImpuestosTrasladosComprobante(Row, maestraId, "3.2");
                                    traslados.AddRange(trasladosLocales);
                                    foreach (CLS_gTrasladosInfo traslado in traslados)
                                    {
                                        trasladosBal.Save(traslado);
                                    }
                                }

                                // This runs for every 3.2 voucher after its taxes, whether or not
                                // it was a payroll receipt.
                                reciboBal.ActualizarComprobanteIdXUUID(maestra.ClaveNomina, maestra.uuid);

                                // Only the first foreign-trade complement held by the form is
                                // saved, linked to this header id.
                                if (ComplementoComercioExterior != null && ComplementoComercioExterior.Count > 0)
                                {
                                    CLS_gComercioExteriorBAL comercioExteriorBal = new CLS_gComercioExteriorBAL { ConnectionString = CONFIG.SystemConnectionString };
                                    ComplementoComercioExterior[0].OperacionId = maestraId;
                                    // At each level the existing children are deleted before the
                                    // new ones are saved. Importing the same data again therefore
                                    // replaces the goods and their specific descriptions instead
                                    // of duplicating them.
                                    comercioExteriorBal.DeleteComercioExterior("ComercioExterior", maestraId);
                                    int comercioExteriorId = comercioExteriorBal.Save_ComercioExterior(ComplementoComercioExterior[0], maestraId);
                                    if (comercioExteriorId > 0 && ComplementoComercioExterior[0].Mercancias.Count > 0)
                                    {
                                        comercioExteriorBal.DeleteComercioExterior("Mercancia", comercioExteriorId);
                                        foreach (CLS_Mercancia mercancia in ComplementoComercioExterior[0].Mercancias)
                                        {
                                            mercancia.OperacionId = comercioExteriorId;
                                            int mercanciaId = comercioExteriorBal.Save_Mercancia(mercancia, comercioExteriorId);
                                            if (mercanciaId > 0 && mercancia.DescripcionesEspecificas.Count > 0)
                                            {
                                                comercioExteriorBal.DeleteComercioExterior("DescripcionEspecifica", mercanciaId);
                                                foreach (CLS_DescripcionEspecifica descripcion in mercancia.DescripcionesEspecificas)
                                                {
                                                    descripcion.OperacionId = mercanciaId;
                                                    comercioExteriorBal.Save_DescripcionEspecifica(descripcion, mercanciaId);
                                                }
                                            }
                                        }
                                    }
                                }

                                Row["ResultMessage"] = "Importado ok";
                                BitacoraInfo.IdgMaestra = maestraId;
                                Row["IdgMaestra"] = maestraId;
                                BitacoraInfo.Message = Conversions.ToString(Row["ResultMessage"]);

                                // Inside the 3.2 branch the version test always passes, so in
                                // practice the additional books depend only on Origen being filled
                                // in.
                                if (!Information.IsDBNull(Row["Origen"]) && !string.IsNullOrEmpty(Conversions.ToString(Row["Origen"]))
                                    && !Information.IsDBNull(Row["Version"]) && Operators.ConditionalCompareObjectNotEqual(Row["Version"], 3.3, false))
                                {
                                    // The six flags are added in a fixed order matching the check
                                    // boxes: client, supplier, worker, product, supplier product,
                                    // worker product.
                                    List<bool> additionalBooks = new List<bool>();
                                    additionalBooks.Add(ClienteCheckEdit.Checked);
                                    additionalBooks.Add(ProveedorCheckEdit.Checked);
                                    additionalBooks.Add(TrabajadorCheckEdit.Checked);
                                    additionalBooks.Add(ProductoCheckEdit.Checked);
                                    additionalBooks.Add(ProdProveedorCheckEdit.Checked);
                                    additionalBooks.Add(ProdTrabajadorCheckEdit.Checked);
                                    new CLS_AdditionalComponentsBAL { ConnectionString = CONFIG.SystemConnectionString }
                                        .FillAdditionalBooks(Conversions.ToString(Row["Origen"]), Conversions.ToString(Row["FullFileName"]), additionalBooks);
                                }
                            }
                        }
                        else if (Operators.ConditionalCompareObjectEqual(Row["Version"], 3.3, false))
                        {
                            importar_comprobante3_3(Row, Counter, BitacoraInfo, ProcessedPath, ErrorPath);
                        }

                        // The SAT status check runs after any version branch, even when the header
                        // was not saved.
                        if (ChkEValidaEstatusSAT.Checked)
                        {
                            ValidarDocumento(Row);
                        }
                    }
                }
                else
                {
                    Row["ResultMessage"] = string.Format("Ya existe el comprobante {0}-{1}", Row["Serie"], Row["Folio"]);
                    Row["IsValid"] = 2;
                    BitacoraInfo.Message = Conversions.ToString(Row["ResultMessage"]);
                }
            }
            catch (Exception ex)
            {
                // Any failure marks the row with IsValid 2, which also keeps a second Import of
                // the same row from retrying. The file is then copied to the error path under its
                // parent folder's name, as the directory loop does.
                Row["ResultMessage"] = ex.Message;
                Row["IsValid"] = 2;
                BitacoraInfo.Message = Conversions.ToString(Row["ResultMessage"]);
                string errorDirectory = Path.Combine(ErrorPath, new DirectoryInfo(Path.GetDirectoryName(Conversions.ToString(Row["FullFileName"]))).Name);
                OrganizeFiles.CopyToDirectory(Conversions.ToString(Row["FullFileName"]), errorDirectory, Path.GetFileName(Conversions.ToString(Row["FullFileName"])), true);
            }
            finally
            {
                // DoEvents in finally lets the grid show the row's final message before the next
                // file starts.
                Application.DoEvents();
            }
        }
    }
}
