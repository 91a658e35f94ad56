using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// Imports the TXT layouts of one branch into gMaestra. The layouts of branch N are the *.txt
    /// files of ExecutionPath\LayoutTXT\N; each line is one invoice, its fields separated by '|':
    /// UUID|Serie|Folio|FechaFacturacion|RFCEmisor|RazonSocialEmisor|RFCReceptor|RazonSocialReceptor|Subtotal|Iva|Total|Moneda|TipoComprobante|Origen
    /// An invoice whose UUID gMaestra already holds is skipped; a file read whole moves to the
    /// folder's Procesados subfolder.
    /// </summary>
    public class CLS_ImportLayoutTxt : CLS_BaseDataObject
    {
        public const string LayoutFolderName = "LayoutTXT";

        private static readonly string[] LayoutFields = { "UUID", "Serie", "Folio", "FechaFacturacion", "RFCEmisor", "RazonSocialEmisor", "RFCReceptor", "RazonSocialReceptor", "Subtotal", "Iva", "Total", "Moneda", "TipoComprobante", "Origen" };

        public string ExecutionPath { get; set; }

        /// <summary>
        /// Returns the number of invoices added.
        /// </summary>
        public int Import_by_sucursal(int IdSucursal)
        {
            // With no path set, the application's base directory is used and kept for later calls.
            if (string.IsNullOrWhiteSpace(ExecutionPath))
            {
                ExecutionPath = AppDomain.CurrentDomain.BaseDirectory;
            }
            // E.g. branch 3 reads ExecutionPath\LayoutTXT\3.
            string folder = Path.Combine(ExecutionPath, LayoutFolderName, IdSucursal.ToString());
            if (!Directory.Exists(folder))
            {
                throw new Exception(string.Format("No existe la carpeta de layouts de la sucursal: [{0}]", folder));
            }
            // The table name goes into the query text, since it cannot be a parameter; the UUID is
            // passed as one.
            string headerTableName = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(CLS_gMaestraDAL.m_BookName);
            if (string.IsNullOrEmpty(headerTableName))
            {
                throw new Exception(string.Format("No se encontró el book [{0}].", CLS_gMaestraDAL.m_BookName));
            }
            string processedFolder = Path.Combine(folder, "Procesados");
            int imported = 0;
            foreach (string fileName in Directory.GetFiles(folder, "*.txt"))
            {
                int lineNumber = 0;
                foreach (string line in File.ReadAllLines(fileName))
                {
                    lineNumber++;
                    if (string.IsNullOrWhiteSpace(line))
                    {
                        continue;
                    }
                    string[] values = line.Split('|');
                    // Extra fields are ignored. Too few stops the whole import: the file is not
                    // moved, its earlier lines stay inserted, and a rerun skips them by UUID.
                    if (values.Length < LayoutFields.Length)
                    {
                        throw new Exception(string.Format("{0}, línea {1}: se esperaban {2} campos y hay {3}.", Path.GetFileName(fileName), lineNumber, LayoutFields.Length, values.Length));
                    }
                    DataTable existing = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT NUM_DOC FROM {0} WHERE NUM_DOC > 0 AND UUID = @UUID", headerTableName),
                        ConnectionString, new SqlParameter("@UUID", values[0].Trim()));
                    // Each line is inserted before the next query, so a UUID repeated within a
                    // file is added once.
                    if (existing.Rows.Count > 0)
                    {
                        continue;
                    }
                    Functions.InsertinBook(CLS_gMaestraDAL.m_BookName, GetFieldValues(values, IdSucursal), null, ConnectionString);
                    imported++;
                }
                // A file is moved only after all its lines are read. A file of the same name
                // already in Procesados is replaced.
                Directory.CreateDirectory(processedFolder);
                string target = Path.Combine(processedFolder, Path.GetFileName(fileName));
                if (File.Exists(target))
                {
                    File.Delete(target);
                }
                File.Move(fileName, target);
            }
            Funciones.WriteLog("ImportLayoutTxt", string.Format("Sucursal {0}: {1} comprobantes importados de {2}", IdSucursal, imported, folder));
            return imported;
        }

        /// <summary>
        /// The gMaestra columns of one layout line; Anio and Mes (its name, as the CFDI import and
        /// the reports read it) come from FechaFacturacion.
        /// </summary>
        private static List<CLS_FieldValues> GetFieldValues(string[] Values, int IdSucursal)
        {
            var fields = new List<CLS_FieldValues>();
            for (int i = 0; i < LayoutFields.Length; i++)
            {
                string name = LayoutFields[i];
                ModEnums.FieldType type = name == "FechaFacturacion" ? ModEnums.FieldType.Date
                    : name == "Subtotal" || name == "Iva" || name == "Total" ? ModEnums.FieldType.Number
                    : ModEnums.FieldType.Text;
                // The length check above guarantees the 14 fields.
                fields.Add(new CLS_FieldValues(name, Values[i].Trim(), type));
            }
            // An unparseable FechaFacturacion throws and stops the import like a short line.
            DateTime fecha = DateTime.Parse(Values[3].Trim(), CultureInfo.InvariantCulture);
            fields.Add(new CLS_FieldValues("Anio", fecha.Year.ToString(), ModEnums.FieldType.Number));
            // Same month names as the CFDI import, so month 3 gives "Marzo" in both.
            fields.Add(new CLS_FieldValues("Mes", CLS_IoXMLBAL.MonthNames[fecha.Month - 1]));
            fields.Add(new CLS_FieldValues("Sucursal", IdSucursal.ToString()));
            return fields;
        }
    }
}
