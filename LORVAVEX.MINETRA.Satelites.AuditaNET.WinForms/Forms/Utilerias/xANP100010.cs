/*
 * Converts a bank statement workbook chosen by the user into one standard movements layout and
 * saves it as an .xls file in a chosen folder. The Procesar ribbon button reloads the
 * exchange-rate table from TipoDeCambio.xlsx in the current directory, reads every sheet of the
 * input with ClosedXML into string DataTables whose column names come from each sheet's first row,
 * and hands that set to ValidCampos. ValidCampos picks one Clean method per sheet from the
 * selected bank, or from each sheet's own bank name for MULTIBANCO. Each Clean method finds the
 * header row, copies the movement rows into an intermediate table, reads the template's bank and
 * dollar flag, and passes the result to SetFormato. SetFormato builds the standard table, looking
 * up rates in dtTipoCambio by date, and AgregarTabla collects the results under unique names for
 * Save2ExcelFile.
 */
using System;
using System.IO;
using System.Data;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors;
using System.Windows.Forms;

//
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using ClosedXML.Excel;
using SpreadsheetGear;
using System.Linq;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias
{
    public partial class xANP100010 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        #region Variables Globales
        LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack Callback;
        CTRL_LoadingSplash LoadingSplash;
        CLS_ComplementosPagosSATBAL ComplementoProductoBAL;
        private string FileName = "";
        private string strDirectorioDeSalida = "";
        /// <summary>
        /// Rate table loaded by cargarTipodeCambio from the first sheet of TipoDeCambio.xlsx;
        /// SetFormato filters it on its FECHA column and reads the rate from its second column, so
        /// it must be loaded before any conversion runs.
        /// </summary>
        private System.Data.DataTable dtTipoCambio = null;
        #endregion
        #region Constructor
        public xANP100010()
        {
            InitializeComponent();
        }
        #endregion
        #region Methods


        /// <summary>
        /// Valida que el archivo tenga todas las columnas listadas como requeridas y asi armar el diseño estandar para el ISR
        /// </summary>
        /// <param name="Banco">Se refiere al nombre del banco</param>
        /// <param name="dsComprobantes">DataSet que contiene los datos del archivo</param>
        private void ValidCampos(string Banco, DataSet dsComprobantes)
        {
            try
            {
                // Collects one standardized table per processed sheet; each Clean method appends
                // to it through AgregarTabla, so it stays empty when no case below matches and the
                // save step then runs with no tables.
                DataSet dsComprobantes2 = new DataSet();
                // The combo box text is compared upper-cased and trimmed against the four list
                // entries; any other text matches no case and nothing is converted.
                switch (Banco.ToUpper().Trim())
                {
                    // Each sheet of the input is cleaned on its own; an exception from any Clean
                    // method leaves this switch for the outer catch, so the save step is skipped
                    // and no file is written.
                    case "BANAMEX":
                        //El banco seleccionado es Banamex
                        foreach (DataTable dtComprobantes in dsComprobantes.Tables)
                        {
                            //Este metodo limpia todos los datos
                            //Valida los campos
                            CleanBanamex(ref dsComprobantes2, dtComprobantes);
                        }
                        break;
                    //El banco seleccionado es BBVA Bancomer
                    case "BBVA BANCOMER":
                        foreach (DataTable dtComprobantes in dsComprobantes.Tables)
                        {
                            //Este metodo limpia todos los datos
                            //Valida los campos
                            CleanBBVABancomer(ref dsComprobantes2, dtComprobantes);
                        }

                        break;
                    // HSBC sheets follow the same path as the cases above, each sheet becoming one
                    // standardized table.
                    case "HSBC":
                        //El banco seleccionado es HSBC
                        foreach (DataTable dtComprobantes in dsComprobantes.Tables)
                        {
                            //Este metodo limpia todos los datos
                            //Valida los campos
                            CleanHSBC(ref dsComprobantes2, dtComprobantes);
                        }

                        break;
                    case "MULTIBANCO":
                        //El banco seleccionado es Multibanco permite elegir entre banamex    , bbva, hsbc
                        foreach (DataTable dtComprobantes in dsComprobantes.Tables)
                        {
                            // For MULTIBANCO each sheet names its own bank in its third column
                            // name, which getexcelGetExcelData took from the third cell of the
                            // sheet's first row.
                            string BancoPlantilla = "";
                            bool Control = false;
                            //Se asigna la variable Banco Entrada dependiendo del encabezado (columna 3)
                            int posicion = 0;
                            // The loop only serves to reach the third column; with fewer than
                            // three columns BancoPlantilla stays empty and the switch below skips
                            // the sheet.
                            foreach (DataColumn column in dtComprobantes.Columns)
                            {
                                posicion++;
                                if (posicion == 3)
                                {
                                    BancoPlantilla = column.ToString().ToUpper();
                                    Control = true;
                                    break;
                                }
                                if (Control)
                                    break;
                            }

                            //Con la variable BancoPlantilla procedemos a ejecutar el procedimiento de limpieza segun el banco que corresponda
                            switch (BancoPlantilla.ToUpper().Trim())
                            {
                                // A sheet whose third column names no bank listed here is skipped
                                // without a message; the chosen Clean method checks the same bank
                                // name again and accepts these same spellings.
                                case "BANAMEX":
                                    CleanBanamex(ref dsComprobantes2, dtComprobantes);
                                    break;
                                case "BBVA":
                                case "BBVA BANCOMER":
                                    CleanBBVABancomer(ref dsComprobantes2, dtComprobantes);
                                    break;
                                case "HSBC":
                                    CleanHSBC(ref dsComprobantes2, dtComprobantes);
                                    break;
                            }
                        }
                        break;
                }

                //Guarda los datos en un excel
                try
                {
                    // The output name is the input file name up to its first dot: for
                    // C:\Datos\estado.cuenta.xlsx the last path part is estado.cuenta.xlsx, giving
                    // estado and the file estado_Procesado.xls.
                    string[] extraccionNombre = DirectorioDeEntradabuttonEdit.Text.Split('\\');
                    string Nombredefile = extraccionNombre[extraccionNombre.Length - 1].Split('.')[0];

                    // Save2ExcelFile adds the .xls extension and writes every collected table as
                    // its own worksheet.
                    Save2ExcelFile(dsComprobantes2,DirectorioDeSalidabuttonEdit.Text, Nombredefile + "_Procesado");

                    MessageBox.Show("Proceso finalizado.");
                }
                catch (Exception ex)
                {
                    // Save failures are shown here with the same prefix as cleaning failures, so
                    // both reach the user from this method and neither reaches the caller's catch.
                    MessageBox.Show(String.Format("ValidCampos:{0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                //Muestra mensaje de error
                MessageBox.Show(String.Format("ValidCampos:{0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Obtiene los datos del archivo selecionado
        /// </summary>
        /// <param name="FileName">Direccion del archivo</param>
        /// <returns></returns>
        private DataSet getexcelGetExcelData(string FileName)
        {
            try
            {
                DataSet exceldatanewData;

                // Every worksheet becomes one DataTable named after the sheet, all inside a
                // DataSet named after the file.
                using (var workBook = new XLWorkbook(FileName))
                {
                    int lastWS = workBook.Worksheets.Count();

                    exceldatanewData = new DataSet(Path.GetFileName(FileName));

                    // ClosedXML numbers worksheets from 1, so the loop runs from 1 up to and
                    // including the sheet count.
                    for (int i = 1; i <= lastWS; i++)
                    {
                        var workSheet = workBook.Worksheet(i);

                        bool firstRow = true;
                        int firstColumnRange = 0;
                        int lastColumnRange = 0;

                        DataTable exceldatanewDataTable = new DataTable(workSheet.Name);

                        // A first pass fixes the column span: firstColumnRange is the column of
                        // the first cell visited, not the smallest, and lastColumnRange is the
                        // largest column in any row. Example: headers in B1 to F1 and a data row
                        // reaching H give the span B to H, columns 2 to 8, while a cell in column
                        // A of a later row is never read.
                        foreach (IXLRow row in workSheet.Rows())
                        {
                            foreach (IXLCell cell in row.Cells())
                            {
                                if (firstColumnRange == 0)
                                {
                                    firstColumnRange = cell.Address.ColumnNumber;
                                }
                                if (cell.Address.ColumnNumber > lastColumnRange)
                                {
                                    lastColumnRange = cell.Address.ColumnNumber;
                                }
                            }
                        }

                        // The second pass uses the sheet's first row as column names and every
                        // later row as data, both read by position over the same span so each row
                        // has as many values as there are columns.
                        foreach (IXLRow row in workSheet.Rows())
                        {
                            if (firstRow == true)
                            {
                                foreach (IXLCell cell in row.Cells(firstColumnRange, lastColumnRange))
                                {
                                    // DataColumnCollection.Add gives a blank header a default
                                    // ColumnN name, which is why the Clean methods test names such
                                    // as COLUMN3 or COLUMN14; two equal non-blank headers would
                                    // make Add throw and the whole read fail.
                                    exceldatanewDataTable.Columns.Add(cell.Value.ToString());
                                }
                                firstRow = false;
                            }
                            else
                            {
                                // An empty row is added first and then filled by index, with i2
                                // counting from 0 at the first column of the span.
                                exceldatanewDataTable.Rows.Add();
                                int i2 = 0;
                                foreach (IXLCell cell in row.Cells(firstColumnRange, lastColumnRange))
                                {
                                    // Every value is stored as the text of the cell value, so
                                    // dates and numbers reach the Clean methods and the rate table
                                    // as strings that later code parses again.
                                    exceldatanewDataTable.Rows[exceldatanewDataTable.Rows.Count - 1][i2] = cell.Value.ToString();
                                    i2++;
                                }
                            }
                        }

                        // A sheet's table is added even when it has no data rows, so every sheet
                        // reaches the Clean methods.
                        exceldatanewData.Tables.Add(exceldatanewDataTable);
                    }
                    workBook.Dispose();
                }
                return exceldatanewData;

            }
            catch (Exception ex)
            {
                // Any failure is thrown again with this prefix and only the inner message, so
                // callers can show it but lose the original exception type.
                throw new Exception(String.Format("CLS_Excel.GetExcelDataXLSX: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Pasa los datos a un nuevo datatable con el formato estandart para el ISR
        /// </summary>
        /// <param name="dtComprobantes">DataTable que continene los datos a transferir</param>
        /// <param name="BancoName">Nombre de banco de las columnas</param>
        /// <param name="MONEDADOLARES">valor que define la moneda de las filas</param>
        /// <returns></returns>
        private DataTable SetFormato(DataTable dtComprobantes, string BancoName, bool MONEDADOLARES)
        {
            try
            {
                // When the input has no rows the result keeps an empty name and holds only the
                // standard columns.
                DataTable dtcomprobates = new DataTable();
                string Cuenta = "";
                if (dtComprobantes.Rows.Count > 0)
                {
                    // The account is taken from the first row only and used for every row; for
                    // bank BANAMEX and account 1234567 the table is named BANAMEX CTA 1234567.
                    Cuenta = dtComprobantes.Rows[0]["NUMERO DE CUENTA"].ToString();
                    dtcomprobates.TableName = BancoName + " CTA " + Cuenta;
                }
                // The eleven standard columns are always created in this order; each bank case
                // below may append dollar-related columns after them.
                dtcomprobates.Columns.Add(new DataColumn("Banco", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("Cuenta", Type.GetType("System.Double")));
                dtcomprobates.Columns.Add(new DataColumn("Fecha Operación", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("Descripción", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("Fecha Valor", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("Depósito", Type.GetType("System.Double")));
                dtcomprobates.Columns.Add(new DataColumn("Retiro", Type.GetType("System.Double")));
                dtcomprobates.Columns.Add(new DataColumn("Saldo", Type.GetType("System.Double")));
                dtcomprobates.Columns.Add(new DataColumn("Referencia", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("Movimiento", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("Referencia 2", Type.GetType("System.String")));

                // Separate counters number withdrawals and deposits within this table, both
                // starting at 1: a withdrawal, a deposit and another withdrawal get R1, D1 and R2.
                int contredeposito = 1;
                int contreretiro = 1;

                // BancoName is the template's bank text passed by the Clean method; any other
                // value leaves the table with columns but no rows.
                switch (BancoName.Trim())
                {
                    case "BANAMEX":
                        if (MONEDADOLARES)
                        {
                            // Only dollar accounts get the TC column, so peso and dollar
                            // statements produce sheets of different widths.
                            dtcomprobates.Columns.Add(new DataColumn("TC", Type.GetType("System.Double")));
                        }
                        foreach (DataRow row in dtComprobantes.Rows)
                        {
                            double TCambio = 0;
                            if (MONEDADOLARES)
                            {
                                // The date goes through dd/MM/yyyy and is parsed again, which
                                // drops the time of day before the lookup.
                                string fecha = Convert.ToDateTime(row["FECHA"].ToString()).ToString("dd/MM/yyyy");

                                // dtTipoCambio holds each cell as text, so this filter compares
                                // the reparsed date's default ToString text with the FECHA
                                // column's text; a match needs both rendered alike, and the rate
                                // is the second column of the first match.
                                DataRow[] drArr = dtTipoCambio.Select("FECHA='" + Convert.ToDateTime(fecha).ToString() + "'");
                                if (drArr.Length > 0)
                                {
                                    TCambio = Convert.ToDouble(drArr[0].ItemArray[1]);
                                }
                                else
                                {
                                    // A date with no rate uses 1, so the TC column shows 1 for
                                    // that row.
                                    TCambio = 1;
                                }
                            }

                            DataRow dtRow = dtcomprobates.NewRow();
                            // A blank RETIROS skips this block; if both RETIROS and DEPÓSITOS are
                            // filled, the deposit block below runs second and its Referencia,
                            // Movimiento and Referencia 2 replace these, while both counters still
                            // advance.
                            if (!string.IsNullOrWhiteSpace(row["RETIROS"].ToString()))
                            {
                                dtRow["Retiro"] = Convert.ToDouble(row["RETIROS"].ToString());
                                dtRow["Referencia"] = String.Format("R{0}", contreretiro);
                                dtRow["Movimiento"] = "R";
                                dtRow["Referencia 2"] = "R_" + row["DESCRIPCIÓN"].ToString();
                                dtRow["Saldo"] = Convert.ToDouble(row["SALDO"].ToString());
                                dtRow["Depósito"] = Convert.ToDouble("0");
                                contreretiro++;
                            }
                            if (!string.IsNullOrWhiteSpace(row["DEPÓSITOS"].ToString()))
                            {
                                dtRow["Depósito"] = Convert.ToDouble(row["DEPÓSITOS"].ToString());
                                dtRow["Referencia"] = String.Format("D{0}", contredeposito);
                                dtRow["Movimiento"] = "D";
                                dtRow["Referencia 2"] = "D_" + row["DESCRIPCIÓN"].ToString();
                                dtRow["Saldo"] = Convert.ToDouble(row["SALDO"].ToString());
                                dtRow["Retiro"] = Convert.ToDouble("0");
                                contredeposito++;
                            }

                            dtRow["Banco"] = BancoName;
                            // The account text is parsed as a number, so an account that is not
                            // numeric makes the whole sheet fail with a conversion error.
                            dtRow["Cuenta"] = Convert.ToDouble(Cuenta);
                            // Banamex statements carry a single date, used for both the operation
                            // and the value date, written as day, month and two-digit year.
                            dtRow["Fecha Operación"] = Convert.ToDateTime(row["FECHA"].ToString()).ToString("dd/MM/yy");
                            dtRow["Descripción"] = row["DESCRIPCIÓN"].ToString();
                            dtRow["Fecha Valor"] = Convert.ToDateTime(row["FECHA"].ToString()).ToString("dd/MM/yy");

                            if (MONEDADOLARES)
                            {
                                dtRow["TC"] = TCambio;
                            }

                            dtcomprobates.Rows.Add(dtRow);
                        }
                        break;
                    // BBVA looks up a rate for every row, also for peso accounts, so dtTipoCambio
                    // must already be loaded even when the rate is not written.
                    case "BBVA BANCOMER":
                    case "BBVA":
                        if (MONEDADOLARES)
                        {
                            // Dollar accounts get four extra columns: a copy of Referencia 2, the
                            // rate, and the peso equivalents of the deposit and the withdrawal.
                            dtcomprobates.Columns.Add(new DataColumn("Referencia 3", Type.GetType("System.String")));
                            dtcomprobates.Columns.Add(new DataColumn("TC", Type.GetType("System.Double")));
                            dtcomprobates.Columns.Add(new DataColumn("Depósito MN", Type.GetType("System.String")));
                            dtcomprobates.Columns.Add(new DataColumn("Retiro MN", Type.GetType("System.String")));
                        }
                        foreach (DataRow row in dtComprobantes.Rows)
                        {
                            double TCambio = 0;
                            string fecha = Convert.ToDateTime(row["FECHAOPERACIÓN"].ToString()).ToString("dd/MM/yyyy");

                            DataRow[] drArr = dtTipoCambio.Select("FECHA='" + Convert.ToDateTime(fecha).ToString() + "'");
                            if (drArr.Length > 0)
                            {
                                TCambio = Convert.ToDouble(drArr[0].ItemArray[1]);
                            }
                            else
                            {
                                TCambio = 1;
                            }

                            DataRow dtRow = dtcomprobates.NewRow();
                            // The CARGO (1)/ ABONO (2) column decides the side: 1 is a withdrawal
                            // and 2 a deposit; any other value leaves the amounts and Saldo empty
                            // but the row is still added.
                            if (row["CARGOABONO"].ToString() == "1")
                            {
                                dtRow["Retiro"] = Convert.ToDouble(row["IMPORTE"].ToString());
                                dtRow["Referencia"] = String.Format("R{0}", contreretiro);
                                dtRow["Movimiento"] = "R";
                                dtRow["Referencia 2"] = "R_" + row["CONCEPTO"].ToString() + " " + row["REFERENCIA"].ToString() + " " + row["REFERENCIAAMPLIADA"].ToString();
                                // These BBVA statements carry no running balance here, so Saldo is
                                // written as 0 for every movement.
                                dtRow["Saldo"] = Convert.ToDouble("0");
                                dtRow["Depósito"] = Convert.ToDouble("0");

                                if (MONEDADOLARES)
                                {
                                    dtRow["Referencia 3"] = "R_" + row["CONCEPTO"].ToString() + " " + row["REFERENCIA"].ToString() + " " + row["REFERENCIAAMPLIADA"].ToString();
                                    // The peso amount is the amount times the day's rate: IMPORTE
                                    // 150.5 with TC 17 gives 2558.5; with no rate found TC is 1
                                    // and the amount is repeated unchanged.
                                    dtRow["Retiro MN"] = Convert.ToDouble(row["IMPORTE"].ToString()) * TCambio;
                                    dtRow["Depósito MN"] = Convert.ToDouble("0");
                                }
                                contreretiro++;
                            }
                            if (row["CARGOABONO"].ToString() == "2")
                            {
                                dtRow["Depósito"] = Convert.ToDouble(row["IMPORTE"].ToString());
                                dtRow["Referencia"] = String.Format("D{0}", contredeposito);
                                dtRow["Movimiento"] = "D";
                                dtRow["Referencia 2"] = "D_" + row["CONCEPTO"].ToString() + " " + row["REFERENCIA"].ToString() + " " + row["REFERENCIAAMPLIADA"].ToString();
                                dtRow["Saldo"] = Convert.ToDouble("0");
                                dtRow["Retiro"] = Convert.ToDouble("0");
                                if (MONEDADOLARES)
                                {
                                    dtRow["Referencia 3"] = "D_" + row["CONCEPTO"].ToString() + " " + row["REFERENCIA"].ToString() + " " + row["REFERENCIAAMPLIADA"].ToString();
                                    dtRow["Depósito MN"] = Convert.ToDouble(row["IMPORTE"].ToString()) * TCambio;
                                    dtRow["Retiro MN"] = Convert.ToDouble("0");
                                }
                                contredeposito++;
                            }

                            dtRow["Banco"] = BancoName;
                            dtRow["Cuenta"] = Convert.ToDouble(Cuenta);
                            dtRow["Fecha Operación"] = Convert.ToDateTime(row["FECHAOPERACIÓN"].ToString()).ToString("dd/MM/yy");
                            // The description joins concept, reference and extended reference with
                            // single spaces, the same text as Referencia 2 without its R_ or D_
                            // prefix.
                            dtRow["Descripción"] = row["CONCEPTO"].ToString() + " " + row["REFERENCIA"].ToString() + " " + row["REFERENCIAAMPLIADA"].ToString();
                            dtRow["Fecha Valor"] = Convert.ToDateTime(row["FECHAVALOR"].ToString()).ToString("dd/MM/yy");

                            if (MONEDADOLARES)
                            {
                                dtRow["TC"] = TCambio;
                            }

                            dtcomprobates.Rows.Add(dtRow);
                        }
                        break;
                    case "HSBC":

                        if (MONEDADOLARES)
                        {
                            dtcomprobates.Columns.Add(new DataColumn("TC", Type.GetType("System.Double")));
                        }
                        foreach (DataRow row in dtComprobantes.Rows)
                        {
                            double TCambio = 0;
                            // HSBC uses the accounting date both for the rate lookup and for Fecha
                            // Operación, and its own value date for Fecha Valor.
                            string fecha = Convert.ToDateTime(row["FECHA CONTABLE"].ToString()).ToString("dd/MM/yyyy");

                            DataRow[] drArr = dtTipoCambio.Select("FECHA='" + Convert.ToDateTime(fecha).ToString() + "'");
                            if (drArr.Length > 0)
                            {
                                TCambio = Convert.ToDouble(drArr[0].ItemArray[1]);
                            }
                            else
                            {
                                TCambio = 1;
                            }

                            DataRow dtRow = dtcomprobates.NewRow();
                            // IMPORTE CARGADO marks a withdrawal and IMPORTE ABONADO a deposit; as
                            // with Banamex, a row with both filled ends with the deposit's
                            // references while both counters advance.
                            if (!string.IsNullOrWhiteSpace(row["IMPORTE CARGADO"].ToString()))
                            {
                                dtRow["Retiro"] = Convert.ToDouble(row["IMPORTE CARGADO"].ToString());
                                dtRow["Referencia"] = String.Format("R{0}", contreretiro);
                                dtRow["Movimiento"] = "R";
                                dtRow["Referencia 2"] = "R_" + row["NARRATIVA"].ToString() + " " + row["REFERENCIA DE CLIENTE"].ToString();
                                dtRow["Depósito"] = Convert.ToDouble("0");
                                contreretiro++;
                            }
                            if (!string.IsNullOrWhiteSpace(row["IMPORTE ABONADO"].ToString()))
                            {
                                dtRow["Depósito"] = Convert.ToDouble(row["IMPORTE ABONADO"].ToString());
                                dtRow["Referencia"] = String.Format("D{0}", contredeposito);
                                dtRow["Movimiento"] = "D";
                                dtRow["Referencia 2"] = "D_" + row["NARRATIVA"].ToString() + " " + row["REFERENCIA DE CLIENTE"].ToString();
                                dtRow["Retiro"] = Convert.ToDouble("0");
                                contredeposito++;
                            }

                            dtRow["Banco"] = BancoName;
                            dtRow["Cuenta"] = Convert.ToDouble(Cuenta);
                            dtRow["Fecha Operación"] = Convert.ToDateTime(row["FECHA CONTABLE"].ToString()).ToString("dd/MM/yy");
                            dtRow["Descripción"] = row["NARRATIVA"].ToString() + " " + row["REFERENCIA DE CLIENTE"].ToString();
                            dtRow["Fecha Valor"] = Convert.ToDateTime(row["FECHA VALOR"].ToString()).ToString("dd/MM/yy");
                            // Unlike the other banks, the balance is written on every row, read
                            // from SALDO whatever side the movement is on.
                            dtRow["Saldo"] = Convert.ToDouble(row["SALDO"]);

                            if (MONEDADOLARES)
                            {
                                dtRow["TC"] = TCambio;
                            }

                            dtcomprobates.Rows.Add(dtRow);
                        }
                        break;
                }

                return dtcomprobates;
            }
            catch (Exception ex)
            {
                // Rethrows with the message alone; the Clean methods rethrow the same way, so the
                // text reaches the catch in ValidCampos unchanged.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Metodo que guarda los datos de un dataset en un archivo xls
        /// </summary>
        /// <param name="dsXls">El dataset que contiene los datos</param>
        /// <param name="path">La dirección deseada del archivo</param>
        /// <param name="fileName">Nombre del Archivo</param>
        /// <returns>si lo guardo bien o no</returns>
        public static bool Save2ExcelFile(DataSet dsXls, String path, String fileName)
        {
            try
            {
                // Returns false without writing anything when the DataSet, path or file name is
                // null or the name is blank.
                if ((dsXls != null) & (path != null) & (fileName != null) && fileName.Trim() != "")
                {
                    //Se crea un nuevo IWorkbook
                    SpreadsheetGear.IWorkbook workbook = SpreadsheetGear.Factory.GetWorkbook();
                    int con = 0;
                    foreach (DataTable dtXls in dsXls.Tables)
                    {
                        // A new workbook already has one sheet, so the first table uses it and
                        // each later table adds another sheet before writing to index con.
                        if (con != 0)
                        {
                            workbook.Worksheets.Add();
                        }

                        IWorksheet worksheet = workbook.Worksheets[con];
                        // Each table is written from A1 with its column names first;
                        // NoStringConversion keeps string values as text instead of turning them
                        // into numbers or dates.
                        worksheet.Cells["A1"].CopyFromDataTable(dtXls, SpreadsheetGear.Data.SetDataFlags.NoStringConversion);
                        worksheet.UsedRange.Columns.AutoFit();
                        //Se le asigna un nombre
                        worksheet.Name = dtXls.TableName;
                        con++;
                    }
                    // The folder text is passed through mod_path_ and joined directly with the
                    // name and .xls; the save below uses Excel8, the binary .xls format matching
                    // that extension.
                    String strFilePath = LORVAVEX.PROCNASA.Funciones.mod_path_(path) + fileName + ".xls";
                    //Se guarda el archivo
                    workbook.SaveAs(strFilePath, SpreadsheetGear.FileFormat.Excel8);
                    workbook.Close();

                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // The full exception is written to the console and then thrown again for the
                // caller to report.
                Console.WriteLine(String.Format("save2ExcelFile: {0}", ex.ToString()));
                throw ex;
            }
        }

        /// <summary>
        /// arreglar los datos para que sea analizable.
        /// </summary>
        /// <param name="dsComprobantes2">Dataset que contiene los datos finales</param>
        /// <param name="dtComprobantes">dataset que contiene los datos iniciales</param>
        private void CleanBanamex(ref DataSet dsComprobantes2, DataTable dtComprobantes)
        {
            try
            {
                // One-step flag: set when a column is named CUENTA, it makes the next column's
                // name the account number.
                bool cuenta = false;
                // The five ban_ flags record which headers have appeared in any row so far; they
                // are not reset per row, so once all are true every later row is read as data.
                bool ban_Fecha = false;
                bool ban_Descripcion = false;
                bool ban_Depositos = false;
                bool ban_Retiros = false;
                bool ban_Saldo = false;
                string CuentaBancaria = "";
                string BancPlantill = "";
                bool DOLARES = false;
                //se genera la nueva tabla
                DataTable dtcomprobates = new DataTable();
                // The intermediate table keeps the sheet name and holds the five Banamex fields in
                // template order plus the account, under the names SetFormato reads.
                dtcomprobates.TableName = dtComprobantes.TableName;
                dtcomprobates.Columns.Add(new DataColumn("FECHA", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("DESCRIPCIÓN", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("DEPÓSITOS", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("RETIROS", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("SALDO", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("NUMERO DE CUENTA", Type.GetType("System.String")));

                int cont = 0;
                //Se recorre cada fila
                foreach (DataRow dataRow in dtComprobantes.Rows)
                {
                    // cont identifies the first data row, the only one where the template's bank
                    // and dollar flag are read from the column names.
                    cont++;
                    int conColumnas = 0;
                    int conrecuperadas = 0;
                    // Guardar turns true when this row contributed at least one value, and only
                    // then is the row kept.
                    bool Guardar = false;
                    DataRow dtRow = dtcomprobates.NewRow();
                    //se recorre cada columna
                    foreach (DataColumn column in dtComprobantes.Columns)
                    {
                        conColumnas++;
                        //se recupera el banco que indica en la plantilla
                        if (cont == 1 && conColumnas == 3)
                        {
                            // The third column's name must be BANAMEX; the check only runs when
                            // the sheet has a data row, otherwise the missing-header check below
                            // fails instead.
                            BancPlantill = column.ToString().ToUpper();
                            if (BancPlantill != "BANAMEX")
                            {
                                throw new Exception("El banco seleccionado no corresponde al banco en la plantilla.");
                            }
                        }
                        // A fifth column named SI marks a dollar account, which makes SetFormato
                        // add the TC column and look up rates.
                        if (cont == 1 && conColumnas == 5)
                        {
                            if (column.ToString().ToUpper() == "SI")
                            {
                                DOLARES = true;
                            }
                            else
                            {
                                DOLARES = false;
                            }
                        }

                        //si se encontro el campo cuenta obtiene el siguiente dato 
                        if (cuenta)
                        {
                            // Example: columns named CUENTA and then 0123456789 give 0123456789 as
                            // the account; once set, later rows cannot change it.
                            CuentaBancaria = column.ToString();
                            cuenta = false;
                        }

                        //si el dato es CUENTA Se ejecuta la siguiente instruccion
                        if (column.ToString().ToUpper() == "CUENTA" && string.IsNullOrWhiteSpace(CuentaBancaria))
                        {
                            cuenta = true;
                        }

                        // A cell whose text equals a header name marks that header as found and is
                        // not copied, so the header row itself is never saved, nor any data cell
                        // with the same text.
                        if (dataRow[column].ToString().ToUpper() == "FECHA")
                        {
                            ban_Fecha = true;
                        }
                        else if (dataRow[column].ToString().ToUpper() == "DESCRIPCIÓN")
                        {
                            ban_Descripcion = true;
                        }
                        else if (dataRow[column].ToString().ToUpper() == "DEPÓSITOS")
                        {
                            ban_Depositos = true;
                        }
                        else if (dataRow[column].ToString().ToUpper() == "RETIROS")
                        {
                            ban_Retiros = true;
                        }
                        else if (dataRow[column].ToString().ToUpper() == "SALDO")
                        {
                            ban_Saldo = true;
                        }
                        else if (ban_Fecha && ban_Descripcion && ban_Depositos && ban_Retiros && ban_Saldo)
                        {
                            //pasa los datos al nuevo dataTable
                            if (conColumnas <= 5)
                            {
                                // Values are placed by position: columns 1 to 5 go to FECHA,
                                // DESCRIPCIÓN, DEPÓSITOS, RETIROS and SALDO in that order, so the
                                // template must keep that column order.
                                dtRow[conColumnas - 1] = dataRow[column].ToString();
                                Guardar = true;
                                conrecuperadas++;
                            }
                            // At the fifth column the account goes into index 5, the NUMERO DE
                            // CUENTA column.
                            if (conColumnas == 5 & Guardar)
                            {
                                //agrega la columna de CUENTA
                                dtRow[conColumnas] = CuentaBancaria;
                            }
                        }
                    }
                    if (Guardar)
                    {
                        //guarda las filas
                        dtcomprobates.Rows.Add(dtRow);
                    }
                }

                // Any of the five headers missing from every row makes the sheet fail with a
                // message pointing to the example template.
                if (!ban_Fecha || !ban_Descripcion || !ban_Depositos || !ban_Retiros || !ban_Saldo)
                {
                    throw new Exception("No se encuentra uno de los campos requeridos. Verifique el ejemplo.");
                }
                // The standardized table is named from the template's bank and the account, and
                // AgregarTabla renames it when that name is already in the set.
                AgregarTabla(dsComprobantes2, SetFormato(dtcomprobates, BancPlantill, DOLARES));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// arreglar los datos para que sea analizable.
        /// </summary>
        /// <param name="dsComprobantes2">Dataset que contiene los datos finales</param>
        /// <param name="dtComprobantes">dataset que contiene los datos iniciales</param>
        private void CleanBBVABancomer(ref DataSet dsComprobantes2, DataTable dtComprobantes)
        {
            try
            {
                //Creacion de variables booleanas que determina que cada dato necesario para
                //la generacion del documento necesario exista en el excel
                bool cuenta = false;
                // Nine headers must be seen before any row is copied; cuenta, CuentaBancaria,
                // BancPlantill and DOLARES work as in CleanBanamex.
                bool ban_Sucursal = false;
                bool ban_Fecha_Operacion = false;
                bool ban_Fecha_Valor = false;
                bool ban_Codigo_Leyenda = false;
                bool ban_Cargo = false;
                bool ban_Importe = false;
                bool ban_Concepto = false;
                bool ban_Referencia = false;
                bool ban_Referencia_Amp = false;
                string CuentaBancaria = "";
                string BancPlantill = "";
                bool DOLARES = false;
                //se genera la nueva tabla
                DataTable dtcomprobates = new DataTable();
                // The intermediate columns follow the template's field order, with NUMERO DE
                // CUENTA last; SetFormato later reads them by these names.
                dtcomprobates.TableName = dtComprobantes.TableName;
                dtcomprobates.Columns.Add(new DataColumn("SUCURSAL", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("FECHAOPERACIÓN", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("FECHAVALOR", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("CÓDIGOLEYENDA", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("CARGOABONO", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("IMPORTE", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("CONCEPTO", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("REFERENCIA", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("REFERENCIAAMPLIADA", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("NUMERO DE CUENTA", Type.GetType("System.String")));
                int cont = 0;
                //se recorren las filas
                foreach (DataRow dataRow in dtComprobantes.Rows)
                {

                    cont++;
                    int conColumnas = 0;
                    int conrecuperadas = 0;
                    bool Guardar = false;
                    DataRow dtRow = dtcomprobates.NewRow();
                    //se recorren las columnas
                    foreach (DataColumn column in dtComprobantes.Columns)
                    {
                        conColumnas++;
                        //se recupera el banco que indica en la plantilla
                        if (cont == 1 && conColumnas == 3)
                        {
                            BancPlantill = column.ToString().ToUpper();
                            // The template may name the bank either BBVA BANCOMER or BBVA;
                            // SetFormato handles both spellings.
                            if (BancPlantill != "BBVA BANCOMER" && BancPlantill != "BBVA")
                            {
                                throw new Exception("El banco seleccionado no corresponde al banco en la plantilla.");
                            }
                        }
                        if (cont == 1 && conColumnas == 5)
                        {
                            if (column.ToString().ToUpper() == "SI")
                            {
                                DOLARES = true;
                            }
                            else
                            {
                                DOLARES = false;
                            }
                        }
                        //se recupera la cuenta
                        if (cuenta)
                        {
                            CuentaBancaria = column.ToString();
                            cuenta = false;
                        }

                        if (column.ToString().ToUpper() == "CUENTA" && string.IsNullOrWhiteSpace(CuentaBancaria))
                        {
                            cuenta = true;
                        }

                        //Iniciando los campos se inicia un proceso iterativo que empieza a guardar los valores n una lista con los datos y a su vez
                        //los campos necesarios para la generacion del ISR (0000-1111) son marcados con valor de verdadero
                        if (dataRow[column].ToString().ToUpper() == "SUCURSAL")
                        {
                            ban_Sucursal = true;
                        }
                        else if (dataRow[column].ToString().ToUpper() == "FECHA OPERACIÓN")
                        {
                            ban_Fecha_Operacion = true;
                        }
                        else if (dataRow[column].ToString().ToUpper() == "FECHA VALOR")
                        {
                            ban_Fecha_Valor = true;
                        }
                        else if (dataRow[column].ToString().ToUpper() == "CÓDIGO LEYENDA")
                        {
                            ban_Codigo_Leyenda = true;
                        }
                        else if (dataRow[column].ToString().ToUpper() == "CARGO (1)/ ABONO (2)")
                        {
                            // The header text must match exactly after upper-casing, spacing and
                            // parentheses included.
                            ban_Cargo = true;
                        }
                        else if (dataRow[column].ToString().ToUpper() == "IMPORTE")
                        {
                            ban_Importe = true;
                        }
                        else if (dataRow[column].ToString().ToUpper() == "CONCEPTO")
                        {
                            ban_Concepto = true;
                        }
                        else if (dataRow[column].ToString().ToUpper() == "REFERENCIA")
                        {
                            ban_Referencia = true;
                        }
                        else if (dataRow[column].ToString().ToUpper() == "REFERENCIA AMPLIADA")
                        {
                            ban_Referencia_Amp = true;
                        }
                        else if (ban_Sucursal && ban_Fecha_Operacion && ban_Fecha_Valor && ban_Codigo_Leyenda && ban_Cargo && ban_Importe && ban_Concepto && ban_Referencia && ban_Referencia_Amp)
                        {
                            //pasa los datos al nuevo dataTable
                            if (conColumnas > 12)
                            {
                                // Only the first twelve columns are considered; reaching the
                                // thirteenth ends the pass over this row.
                                break;
                            }
                            // Columns named MONEDA DOLARES, COLUMN3 and COLUMN5 are left out, so
                            // values are packed by conrecuperadas instead of by column position.
                            if (column.ToString().ToUpper() != "MONEDA DOLARES" && column.ToString().ToUpper() != "COLUMN3" && column.ToString().ToUpper() != "COLUMN5")
                            {
                                dtRow[conrecuperadas] = dataRow[column].ToString();
                                Guardar = true;
                                conrecuperadas++;
                            }
                            // With twelve columns and those three left out, nine values fill
                            // indexes 0 to 8 and the account goes to index 9, NUMERO DE CUENTA.
                            if (conColumnas == 12 & Guardar)
                            {
                                //agrega la columna de CUENTA
                                dtRow[conrecuperadas] = CuentaBancaria;
                            }
                        }
                    }
                    if (Guardar)
                    {
                        //guarda las filas
                        dtcomprobates.Rows.Add(dtRow);
                    }
                }

                // All nine headers must appear somewhere in the sheet, otherwise the sheet fails
                // with the same message as the other banks.
                if (!ban_Sucursal || !ban_Fecha_Operacion || !ban_Fecha_Valor || !ban_Codigo_Leyenda || !ban_Cargo || !ban_Importe || !ban_Concepto || !ban_Referencia || !ban_Referencia_Amp)
                {
                    throw new Exception("No se encuentra uno de los campos requeridos. Verifique el ejemplo.");
                }
                AgregarTabla(dsComprobantes2, SetFormato(dtcomprobates, BancPlantill, DOLARES));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// arreglar los datos para que sea analizable.
        /// </summary>
        /// <param name="dsComprobantes2">Dataset que contiene los datos finales</param>
        /// <param name="dtComprobantes">dataset que contiene los datos iniciales</param>
        private void CleanHSBC(ref DataSet dsComprobantes2, DataTable dtComprobantes)
        {
            try
            {

                // HSBC needs eight headers and takes the account from a column of each row instead
                // of from a CUENTA column name.
                bool ban_Cuenta = false;
                bool ban_Fecha_Valor = false;
                bool ban_Fecha_Contable = false;
                bool ban_Narrativa = false;
                bool ban_Referencia_Cliente = false;
                bool ban_Impo_Abonado = false;
                bool ban_Impo_Cargado = false;
                bool ban_Saldo = false;
                string BancPlantill = "";
                bool DOLARES = false;
                //se genera la nueva tabla
                DataTable dtcomprobates = new DataTable();
                dtcomprobates.TableName = dtComprobantes.TableName;
                // The order here must match the order of the copied columns below, because values
                // are stored by position.
                dtcomprobates.Columns.Add(new DataColumn("NUMERO DE CUENTA", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("NARRATIVA", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("REFERENCIA DE CLIENTE", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("FECHA VALOR", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("IMPORTE ABONADO", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("IMPORTE CARGADO", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("SALDO", Type.GetType("System.String")));
                dtcomprobates.Columns.Add(new DataColumn("FECHA CONTABLE", Type.GetType("System.String")));
                int cont = 0;
                //se recorren las filas
                foreach (DataRow dataRow in dtComprobantes.Rows)
                {

                    cont++;
                    int conColumnas = 0;
                    int conrecuperadas = 0;
                    bool Guardar = false;
                    DataRow dtRow = dtcomprobates.NewRow();
                    //se recorren las columnas
                    foreach (DataColumn column in dtComprobantes.Columns)
                    {
                        conColumnas++;
                        //se recupera el banco que indica en la plantilla
                        if (cont == 1 && conColumnas == 3)
                        {
                            BancPlantill = column.ToString().ToUpper();
                            // The third column's name must be HSBC; the fifth decides dollars as
                            // in the other Clean methods.
                            if (BancPlantill != "HSBC")
                            {
                                throw new Exception("El banco seleccionado no corresponde al banco en la plantilla.");
                            }
                        }
                        if (cont == 1 && conColumnas == 5)
                        {
                            if (column.ToString().ToUpper() == "SI")
                            {
                                DOLARES = true;
                            }
                            else
                            {
                                DOLARES = false;
                            }
                        }
                        //Iniciando los campos se inicia un proceso iterativo que empieza a guardar los valores n una lista con los datos y a su vez
                        //los campos necesarios para la generacion del ISR (0000-1111) son marcados con valor de verdadero
                        if (dataRow[column].ToString().ToUpper() == "NÚMERO DE CUENTA")
                        {
                            // The account header is matched with the accented Ú, while the
                            // intermediate column is NUMERO DE CUENTA without it, the name
                            // SetFormato reads.
                            ban_Cuenta = true;
                        }
                        else if (dataRow[column].ToString().ToUpper() == "FECHA VALOR")
                        {
                            ban_Fecha_Valor = true;
                        }
                        else if (dataRow[column].ToString().ToUpper() == "FECHA CONTABLE")
                        {
                            ban_Fecha_Contable = true;
                        }
                        else if (dataRow[column].ToString().ToUpper() == "NARRATIVA")
                        {
                            ban_Narrativa = true;
                        }
                        else if (dataRow[column].ToString().ToUpper() == "REFERENCIA DE CLIENTE")
                        {
                            ban_Referencia_Cliente = true;
                        }
                        else if (dataRow[column].ToString().ToUpper() == "IMPORTE ABONADO")
                        {
                            ban_Impo_Abonado = true;
                        }
                        else if (dataRow[column].ToString().ToUpper() == "IMPORTE CARGADO")
                        {
                            ban_Impo_Cargado = true;
                        }
                        else if (dataRow[column].ToString().ToUpper() == "SALDO")
                        {
                            ban_Saldo = true;
                        }
                        else if (ban_Cuenta && ban_Fecha_Valor && ban_Fecha_Contable && ban_Narrativa && ban_Referencia_Cliente && ban_Impo_Abonado && ban_Impo_Cargado && ban_Saldo)
                        {
                            //pasa los datos al nuevo dataTable
                            if (
                                (column.ToString().ToUpper() == "NÚMERO DE CUENTA") ||
                                (column.ToString().ToUpper() == "COLUMN14") ||
                                (column.ToString().ToUpper() == "COLUMN15") ||
                                (column.ToString().ToUpper() == "COLUMN17") ||
                                (column.ToString().ToUpper() == "COLUMN18") ||
                                (column.ToString().ToUpper() == "COLUMN19") ||
                                (column.ToString().ToUpper() == "COLUMN20") ||
                                (column.ToString().ToUpper() == "COLUMN22")
                                )
                            {
                                // Only the column named NÚMERO DE CUENTA and the columns named
                                // COLUMN14, 15, 17, 18, 19, 20 and 22 are copied, in sheet order,
                                // to indexes 0 to 7: account, narrative, client reference, value
                                // date, credited amount, charged amount, balance and accounting
                                // date.
                                dtRow[conrecuperadas] = dataRow[column].ToString();
                                Guardar = true;
                                conrecuperadas++;
                            }
                        }
                    }
                    if (Guardar)
                    {
                        dtcomprobates.Rows.Add(dtRow);
                    }
                }

                // All eight headers must appear somewhere in the sheet, otherwise the sheet fails.
                if (!ban_Cuenta || !ban_Fecha_Valor || !ban_Fecha_Contable || !ban_Narrativa || !ban_Referencia_Cliente || !ban_Impo_Abonado || !ban_Impo_Cargado || !ban_Saldo)
                {
                    throw new Exception("No se encuentra uno de los campos requeridos. Verifique el ejemplo.");
                }
                AgregarTabla(dsComprobantes2, SetFormato(dtcomprobates, BancPlantill, DOLARES));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Carga el Excel que contiene los tipos de cambios
        /// </summary>
        private void cargarTipodeCambio()
        {
            // The rate workbook is looked up in the process's current directory, which the input
            // file dialog restores after use; a missing file throws, and the Load handler then
            // reports it and closes the form.
            string Ruta = Environment.CurrentDirectory;
            string Nombredefile = Path.Combine(Ruta, "TipoDeCambio.xlsx");
            if (File.Exists(Nombredefile))
            {
                // Only the first sheet is used; its first row gives the column names, one of which
                // must be FECHA, and the rate is read from the second column.
                DataSet ds = getexcelGetExcelData(Nombredefile);
                if (ds.Tables[0] != null)
                {
                    dtTipoCambio = ds.Tables[0];
                }
            }
            else
            {
                throw new Exception("No se encuentra el archivo TipoDeCambio.xlsx  en la ruta " + Ruta);
            }
        }
        /// <summary>
        /// Agrega la tabla al dataset con un nombre que no se repita
        /// </summary>
        private static void AgregarTabla(DataSet ds, DataTable dt)
        {
            // nombre keeps the original name so suffixes do not pile up: BANAMEX CTA 1 already
            // present becomes BANAMEX CTA 1 (2), and a third such sheet gets (3).
            string nombre = dt.TableName;
            int n = 2;
            // A table with no name skips the renaming loop and is added as it is.
            while (!string.IsNullOrEmpty(dt.TableName) && ds.Tables.Contains(dt.TableName))
            {
                dt.TableName = nombre + " (" + n + ")";
                n++;
            }
            ds.Tables.Add(dt);
        }
        #endregion

        #region Events

        private void xANP100010_Load(object sender, EventArgs e)
        {
            // bEnableEvents, inherited from the base form, gates every guarded handler; it is
            // cleared during loading and set back in finally.
            if (bEnableEvents)
            {
                try
                {
                    // asigna el nombre de la forma en la leyenda de la forma
                    FormNameBarStaticItem.Caption = this.Name;
                    // Cleared before the work so guarded handlers fired by the steps below do
                    // nothing.
                    bEnableEvents = false;
                    // actualiza el puntero de mouse
                    Cursor.Current = Cursors.WaitCursor;
                    // muestra la imagen de carga
                    LoadingSplash = new CTRL_LoadingSplash(this);
                    // Index 0 selects the first bank in the list, BBVA BANCOMER.
                    BancocomboBoxEdit.SelectedIndex = 0;

                    // A missing or unreadable rate workbook is caught below, reported, and the
                    // form is closed.
                    cargarTipodeCambio();

                }
                catch (Exception ex)
                {
                    //Se muestra mensaje de error
                    MessageBox.Show(String.Format("xANP100010_Load:{0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    //Cierra la ventana actual
                    this.Close();
                }
                finally
                {
                    // restaura el cursor de mouse a default
                    Cursor.Current = Cursors.Default;
                    // Restored in finally so the guard opens again even after an error.
                    bEnableEvents = true;
                }
            }
        }

        private void BuildBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                try
                {
                    // Both paths are only checked for being non-blank; an invalid path fails later
                    // when the workbook is opened or saved.
                    if (string.IsNullOrWhiteSpace(DirectorioDeEntradabuttonEdit.Text))
                    {
                        MessageBox.Show("Seleccione un Archivo.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(DirectorioDeSalidabuttonEdit.Text))
                    {
                        MessageBox.Show("Seleccione La ruta de salida del archivo.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }

                    // The rate table is reloaded on every run so edits made through the
                    // exchange-rate button are used without reopening the form.
                    cargarTipodeCambio();

                    // Read errors are caught below; errors during cleaning or saving are shown by
                    // ValidCampos itself.
                    DataSet dataSet = getexcelGetExcelData(DirectorioDeEntradabuttonEdit.Text);

                    ValidCampos(BancocomboBoxEdit.Text,dataSet);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(String.Format("BuildBarButtonItem_ItemClick:{0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    // restaura el cursor de mouse a default
                    Cursor.Current = Cursors.Default;
                    // Set back in finally so later clicks are handled after an error.
                    bEnableEvents = true;
                }
            }
        }

        /// <summary>
        /// Runs on a Click of the input editor and fills it with the chosen file path.
        /// </summary>
        private void DirectorioDeEntrada(object sender, EventArgs e)
        {
            if (bEnableEvents)
            {
                try
                {
                    using (OpenFileDialog OpenFileDialog = new OpenFileDialog())
                    {
                        OpenFileDialog.Title = "Open File Dialog";
                        OpenFileDialog.InitialDirectory = Application.StartupPath;
                        // RestoreDirectory puts the current directory back after the dialog, which
                        // matters because the rate workbook and the template folder are found
                        // through Environment.CurrentDirectory.
                        OpenFileDialog.RestoreDirectory = true;
                        if (OpenFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            DirectorioDeEntradabuttonEdit.Text = OpenFileDialog.FileName;
                        }
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("DirectorioDeEntrada:{0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    // restaura el cursor de mouse a default
                    Cursor.Current = Cursors.Default;
                    bEnableEvents = true;
                }
            }
        }

        private void DirectorioDeSalida(object sender, EventArgs e)
        {
            if (bEnableEvents)
            {
                try
                {
                    FolderBrowserDialog FolderBrowserDialog = new FolderBrowserDialog();
                    // A cancelled new dialog leaves SelectedPath empty, so the check below keeps
                    // the current text.
                    FolderBrowserDialog.ShowDialog();
                    if (!string.IsNullOrWhiteSpace(FolderBrowserDialog.SelectedPath))
                    {
                        DirectorioDeSalidabuttonEdit.Text = FolderBrowserDialog.SelectedPath;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("DirectorioDeSalida:{0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    // restaura el cursor de mouse a default
                    Cursor.Current = Cursors.Default;
                    bEnableEvents = true;
                }
            }
        }

        private void VerEjemplosimpleButton_Click(object sender, EventArgs e)
        {
            if (bEnableEvents)
            {
                try
                {
                    //Abre la plantilla con el modelo correspondiente
                    string Titulo_ = "";
                    // Templates are written under a TMP folder of the current directory, created
                    // on first use.
                    string directorioUsuarioTemp = Path.Combine(Environment.CurrentDirectory, "TMP");
                    // With Titulo_ empty the name is an underscore, a yyyyMMddHHmmss timestamp and
                    // .xlsx, so each second gives a new file.
                    string nombreArchivo = string.Format("{0}_{1}.xlsx",
                        Titulo_, DateTime.Now.ToString("yyyyMMddHHmmss"));

                    string FileName = Path.Combine(directorioUsuarioTemp, nombreArchivo);

                    if (!Directory.Exists(directorioUsuarioTemp))
                    {
                        Directory.CreateDirectory(directorioUsuarioTemp);
                    }

                    Byte[] MyBytes = null;
                    // Picks the embedded template matching the selected bank, using the same
                    // upper-cased, trimmed comparison as ValidCampos.
                    switch (BancocomboBoxEdit.Text.ToUpper().Trim())
                    {
                        case "BANAMEX":
                            MyBytes = Properties.Resources.PlantillaBanamex;
                            break;
                        //El banco seleccionado es BBVA Bancomer
                        case "BBVA BANCOMER":
                            MyBytes = Properties.Resources.PlantillaBBVA;
                            break;
                        case "HSBC":
                            MyBytes = Properties.Resources.PlantillaHSBC;
                            break;
                        case "MULTIBANCO":
                            MyBytes = Properties.Resources.PlantillaMultibanco;
                            break;
                    }

                    // The template bytes are written to the new file, which is then opened.
                    LORVAVEX.PROCNASA.BusinessLayer.CLS_FileAccess.WriteFile(FileName, MyBytes);
                    LORVAVEX.PROCNASA.BusinessLayer.CLS_Excel.OpenExcelFile(FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("VerEjemplosimpleButton_Click:{0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    // restaura el cursor de mouse a default
                    Cursor.Current = Cursors.Default;
                    bEnableEvents = true;
                }
            }
        }

        private void RibbonControl_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs without the bEnableEvents guard and only opens the rate workbook; changes saved in
        /// it are read on the next Procesar run.
        /// </summary>
        private void TipoDeCambiosimpleButton_Click(object sender, EventArgs e)
        {
            //Abre el archivo de tipos de cambio
            string Ruta = Environment.CurrentDirectory;
            string Nombredefile = Path.Combine(Ruta, "TipoDeCambio.xlsx");
            if (File.Exists(Nombredefile))
            {
                LORVAVEX.PROCNASA.BusinessLayer.CLS_Excel.OpenExcelFile(Nombredefile);
            }
            else
            {
                MessageBox.Show("No se encuentra el archivo TipoDeCambio.xlsx en la ruta " + Ruta);
            }

        }
        #endregion
    }
}
