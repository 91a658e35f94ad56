using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace ImportCore.Import
{
    /// <summary>
    /// Imports CFDI files into the master book (gMaestra) of a company's database, with their
    /// invoice and log entry, and keeps what it did in dtMaestra, dtBitacora and dtResumen.
    /// </summary>
    public class CLS_ImportarCFDIv2
    {
        private readonly string ConnectionString;

        public CLS_ImportarCFDIv2(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        /// <summary>
        /// The branch the CFDI are imported for (0: none).
        /// </summary>
        public int IDSucursal { get; set; }

        public DataTable dtMaestra { get; private set; } = TablesSchemas.gMaestra();
        public DataTable dtBitacora { get; private set; } = TablesSchemas.gBitacora();
        public DataTable dtResumen { get; private set; } = TablesSchemas.ResumenImport();

        /// <summary>
        /// Imports the files; a CFDI already in the book, or one that is not valid, is not imported
        /// and its result says why. With StopOnError the first file that fails ends the import and
        /// its message is returned; otherwise the message is empty.
        /// </summary>
        public string StartImport(bool StopOnError, List<FileInfo> Files)
        {
            CLS_GeneralConfigInfo config = new CLS_GeneralConfigBAL { ConnectionString = ConnectionString }.GetGeneralConfig();
            // Without a general configuration an empty TipoFecha is passed on.
            string tipoFecha = config == null ? "" : config.TipoFecha;
            CLS_IoXMLBAL ioXml = new CLS_IoXMLBAL { ConnectionString = ConnectionString };
            CLS_gMaestraBAL maestraBAL = new CLS_gMaestraBAL { ConnectionString = ConnectionString };
            DataTable files = CLS_IoXMLBAL.CreateValidatedFilesTable();
            foreach (FileInfo file in Files)
            {
                CLS_BitacoraInfo bitacora = null;
                // GetXmlFileInfo must set bitacora. It is used below outside the try, where an
                // exception would end the whole import.
                DataRow row = ioXml.GetXmlFileInfo(tipoFecha, file.FullName, "", files, ref bitacora, false);
                string resultado = Convert.ToString(row["ResultMessage"]);
                try
                {
                    // An invalid file is not saved; its result stays the validation's
                    // ResultMessage.
                    if (Convert.ToInt32(row["IsValid"]) == 1)
                    {
                        // Duplicates are detected by UUID alone.
                        if (maestraBAL.ExistComprobante(Convert.ToString(row["UUID"])))
                        {
                            resultado = string.Format("Ya existe el comprobante {0}", row["UUID"]);
                        }
                        else
                        {
                            CLS_gMaestraInfo maestra = CLS_IoXMLBAL.CreategMaestraObject(row, ConnectionString);
                            // The master row is saved first because its id links the comprobante
                            // and the log entry. If a later step throws, the master row stays and
                            // the result is the exception text.
                            int id = maestraBAL.Save(maestra, file.FullName);
                            CLS_gComprobanteInfo comprobante = CLS_IoXMLBAL.CreategComprobanteObject(row, id, maestra.VersionCFDI, ConnectionString);
                            if (comprobante != null)
                                new CLS_gComprobanteBAL { ConnectionString = ConnectionString }.Save(comprobante);
                            bitacora.IdgMaestra = id;
                            AddMaestra(maestra);
                            resultado = "OK";
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure is recorded as this file's result, and the loop goes on unless
                    // StopOnError.
                    resultado = ex.Message;
                }
                bitacora.Message = resultado;
                // A log entry is saved for every file, whatever its result.
                int idBitacora = new CLS_BitacoraBAL { ConnectionString = ConnectionString }.Save(bitacora);
                // IdgMaestra is null here when nothing was saved for the file.
                dtBitacora.Rows.Add(idBitacora.ToString(), file.Name, file.FullName, row["UUID"], bitacora.IdgMaestra > 0 ? (object)bitacora.IdgMaestra : DBNull.Value);
                dtResumen.Rows.Add(row["UUID"], file.Name, resultado);
                // Any result other than the exact text "OK" counts as a failure.
                if (StopOnError && resultado != "OK")
                    return string.Format("{0}: {1}", file.Name, resultado);
            }
            return string.Empty;
        }

        private void AddMaestra(CLS_gMaestraInfo Maestra)
        {
            // Values are added by position and must follow the column order of
            // TablesSchemas.gMaestra. Amounts are formatted with the current culture.
            dtMaestra.Rows.Add(Maestra.ID.ToString(), Maestra.uuid, Maestra.FechaFacturacion.ToString(), Maestra.FechaTimbrado.ToString(), Maestra.IsValid ? "1" : "0", Maestra.Origen,
                Maestra.Serie, Maestra.Folio, Maestra.RFCEmisor, Maestra.RFCReceptor, Maestra.RazonSocialEmisor, Maestra.RazonSocialReceptor,
                Maestra.Subtotal.ToString(CultureInfo.CurrentCulture), Maestra.Iva.ToString(CultureInfo.CurrentCulture), Maestra.Total.ToString(CultureInfo.CurrentCulture), Maestra.XML,
                Maestra.TipoComprobante, Maestra.Año.ToString(), Maestra.Mes, Maestra.Moneda, Maestra.TipoDeCambio.ToString(CultureInfo.CurrentCulture), IDSucursal.ToString(),
                Maestra.VersionCFDI, Maestra.FormaDePago, Maestra.MetodoDePago);
        }
    }
}
