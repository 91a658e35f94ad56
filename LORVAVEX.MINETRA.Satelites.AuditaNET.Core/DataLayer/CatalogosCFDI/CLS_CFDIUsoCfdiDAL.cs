/*
 * Rebuilds the CFDI use catalog from a spreadsheet. GetSimpleHelpTableFromExcelFile first tries to
 * download the workbook from the configured web folder into a Temp folder and falls back to a copy
 * embedded in resources. It then reads the first sheet and deletes the file. InsertByExcelData
 * empties the header and detail tables and turns each complete row into one header record plus one
 * detail record per three-digit regime code, linked through a consecutive row_guid. It saves with
 * a single Update only when no row had a malformed regime list.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.CatalogosCFDI
{
    /// <summary>
    /// Classe encargada de importar el UsoCfdi del SAT
    /// </summary>
    public class CLS_CFDIUsoCfdiDAL
    {
        public const string BookName = "UsoCFDISAT_ENC";
        public const string BookNameDet = "UsoCFDISAT_DET";
        private const string CatalogoExcelFileName = "UsoCFDI4_0.xlsx";
        /// <summary>
        /// The setting is joined directly to the file name, so it must end with a separator for the
        /// URL to resolve to the workbook.
        /// </summary>
        private static string CatalogosSATWebFolder => Properties.Settings.Default.CatalogosSATWebFolder;

        #region Properties
        public string ConnectionString { get; set; }
        #endregion

        public CLS_CFDIUsoCfdiDAL()
        {
            if (GLOBAL.CONFIG != null && !string.IsNullOrEmpty(GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = GLOBAL.CONFIG.SystemConnectionString;
            }
        }

        public void InsertByExcelData()
        {
            try
            {
                var maestra = new CLS_MAESTRA
                {
                    ConnectionString = ConnectionString
                };
                var headerTableName = maestra.GetHeaderTableName(BookName);
                string detailTableName = maestra.GetDetailTableName(BookName);
                DataTable excelTable = GetSimpleHelpTableFromExcelFile();
                // A null sheet ends the import before any table is truncated.
                if (excelTable == null)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(headerTableName))
                {
                    // Both tables are emptied after the spreadsheet is read, so the loaded rows
                    // are the only ones left once the update runs.
                    SqlHelper.ExecuteNonQuery("TRUNCATE TABLE " + headerTableName, ConnectionString);
                }
                if (!string.IsNullOrEmpty(detailTableName))
                {
                    SqlHelper.ExecuteNonQuery("TRUNCATE TABLE " + detailTableName, ConnectionString);
                }
                CLS_Book book = new CLS_Book().GetBook(BookName);
                var bookDataset = new CLS_BookDataset(book.Id, "NUM_DOC > 0", "", true);
                if (bookDataset == null)
                {
                    return;
                }
                // Counts accepted rows only, so skipped rows leave no gaps. If the second of three
                // rows lacks a field, the other two get 1 and 2.
                int consecutive = 1;
                string errors = null;
                foreach (DataRow row in excelTable.Rows)
                {
                    var clave = row[0].ToString().Trim();
                    var descripcion = row[1].ToString().Trim();
                    var fisica = row[2].ToString().Trim();
                    var moral = row[3].ToString().Trim();
                    // Rows missing any of the first four values are skipped without being
                    // reported.
                    if (string.IsNullOrEmpty(clave) || string.IsNullOrEmpty(descripcion) || string.IsNullOrEmpty(fisica) || string.IsNullOrEmpty(moral))
                    {
                        continue;
                    }
                    int rowGuid = consecutive++;
                    DataRow headerRow = bookDataset.HeaderTable.NewRow();
                    headerRow["Clave"] = clave;
                    headerRow["Descripcion"] = descripcion;
                    headerRow["Fisica"] = fisica;
                    headerRow["Moral"] = moral;
                    // Detail rows point back to this key through parent_row_guid.
                    headerRow["row_guid"] = rowGuid;
                    bookDataset.HeaderTable.Rows.Add(headerRow);
                    var regimenesFiscales = row[4].ToString().Trim();
                    // Accepts three-digit codes separated by commas with optional spaces. For
                    // example, "601, 603" yields 601 and 603, while an empty cell, a semicolon or
                    // a two-digit code fails and is reported below.
                    if (Regex.IsMatch(regimenesFiscales, "^\\d{3}(\\s*[,]\\s*\\d{3})*$"))
                    {
                        string[] expressionRegimenFiscalList = regimenesFiscales.Split(',');
                        foreach (string regimen in expressionRegimenFiscalList)
                        {
                            DataRow detailRow = bookDataset.DetailsTable.NewRow();
                            var claveRegimen = regimen.Trim();
                            detailRow["parent_row_guid"] = rowGuid;
                            detailRow["ClaveRegimenFiscal"] = claveRegimen;
                            // The description column is filled with the code itself.
                            detailRow["DescRegimenFiscal"] = claveRegimen;
                            bookDataset.DetailsTable.Rows.Add(detailRow);
                        }
                    }
                    else
                    {
                        // The header row has already been added by this point. The number shown is
                        // the consecutive row_guid, not the spreadsheet row. Index {1} takes the
                        // row_guid, {3} the label and {2} the key.
                        errors += string.Format("Fila #{1} de la {3} ({2}) no tiene el formato{0}", Environment.NewLine, rowGuid, row[0].ToString().Trim(), "Clave Regimen Fiscal");
                    }
                }
                if (!string.IsNullOrEmpty(errors))
                {
                    // All format errors are collected first and reported together in one
                    // exception, and Update is not reached, so no rows are saved.
                    throw new Exception(string.Format("Hemos detectado estos problemas al importar el UsoCFDI: {0}Error en formato: 111, 222, ...{0}{1}", Environment.NewLine, errors));
                }
                bookDataset.Update();
            }
            catch (Exception ex)
            {
                // Rewraps with the name of the method that threw. An error coming from
                // GetSimpleHelpTableFromExcelFile arrives already prefixed, so the prefixes chain.
                throw new Exception(string.Format(string.Format("{0} : {1}", ex.TargetSite.Name, ex.Message)));
            }
        }

        public DataTable GetSimpleHelpTableFromExcelFile()
        {
            try
            {
                // Temp sits under the process working directory, which need not be the
                // executable's folder.
                var tempFolder = Path.Combine(Environment.CurrentDirectory, "Temp");
                var ExcelFileName = Path.Combine(tempFolder, CatalogoExcelFileName);
                // create directory if doesn't exists
                if (!Directory.Exists(tempFolder))
                {
                    Directory.CreateDirectory(tempFolder);
                }
                // try to download it else write a copy to directory from recources
                if (!DownloadExcelCatalogo(ExcelFileName))
                {
                    CLS_FileAccess.WriteFile(ExcelFileName, LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.UsoCFDI4_0);
                }
                var excelData = CLS_Excel.GetExcelDataXLSX(ExcelFileName);
                // The workbook is deleted after reading, so each import downloads it or writes it
                // again.
                if (File.Exists(ExcelFileName))
                {
                    File.Delete(ExcelFileName);
                }
                return excelData.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(string.Format("{0} : {1}", ex.TargetSite.Name, ex.Message)));
            }
        }

        private bool DownloadExcelCatalogo(string ExcelFileName)
        {
            try
            {
                var client = new WebClient();
                client.DownloadFile(new Uri($"{CatalogosSATWebFolder}{CatalogoExcelFileName}"), ExcelFileName);
                return true;
            }
            catch (Exception)
            {
                // Any failure returns false so the caller writes the embedded copy instead. This
                // includes an empty setting that makes the Uri invalid, a network error or an HTTP
                // error.
                return false;
            }
        }
    }
}
