using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.IVA;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.MINETRA.WinForms.eBook;
using LORVAVEX.MINETRA.WinForms.eBook.Forms;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    public partial class CLS_Execute : CLS_BaseWinFormsExecute
    {
        #region subset

        /// <summary>
        /// Builds a spreadsheet from a header report and a detail report joined on the subset's
        /// relationship fields; any failure is shown in a message box and nothing is saved.
        /// </summary>
        public void PerformExportToExcelSubset(string subsetCodeName)
        {
            try
            {
                //Obtengo los datos del subset
                CLS_SubsetInfo subsetDef = ((CLS_SubSet)new CLS_SubSet()).GetSubSetConfiguration(subsetCodeName);

                //Obtengo el tipo de fuente de los encabezados
                int sourceIdEnc = subsetDef.SourceId;

                //Relacion entre cada subset detail
                int sourceIdDet;
                // When the subset has no detail source, 0 is used as the detail report id and the
                // detail report is still loaded and queried with it.
                if (!subsetDef.SourceDetail)
                {
                    sourceIdDet = 0;
                }
                else
                {
                    sourceIdDet = subsetDef.SourceIdDetail;
                }

                //Obtengo campos relacion
                string relationShipFieldEnc = subsetDef.RelationShipFieldEnc;
                string relationShipFieldDet = subsetDef.RelationShipFieldDet;

                //Cargo la fuente de informacion de los encabezados
                var CLS_ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo reportInfoEnc = CLS_ReportBAL.GetReport(sourceIdEnc);
                List<CLS_ReportQuestionInfo> reportQuestionsEnc = CLS_ReportBAL.GetReportVariables(sourceIdEnc);

                //Solicito parametros en caso de ser necesarios
                xEBR230013 xCLS_ReportBAL = new xEBR230013()
                {
                    ReportQuestions = reportQuestionsEnc
                };
                // The dialog's result is not checked, so cancelling still runs the header query
                // with whatever answers the dialog returns.
                xCLS_ReportBAL.ShowDialog();

                //Obtengo la tabla de los encabezados
                DataTable data = CLS_ReportBAL.GetReportTableFromStoredProcedure(reportInfoEnc, xCLS_ReportBAL.GetAnswers());

                //Obtengo la fuente de información de los detalles
                var CLS_ReportBAL_det = new CLS_ReportBAL();
                // A separate report object is used for the detail source; the header table has
                // already been fetched at this point.
                CLS_ReportInfo reportInfoDet = CLS_ReportBAL_det.GetReport(sourceIdDet);

                //Solicito paramtros en caso de requeridos
                List<CLS_ReportQuestionInfo> reportQuestionsDet = CLS_ReportBAL_det.GetReportVariables(sourceIdDet);
                xEBR230013 xCLS_ReportBALDet = new xEBR230013()
                {
                    ReportQuestions = reportQuestionsDet
                };
                // Same as the header dialog: closing it does not stop the export.
                xCLS_ReportBALDet.ShowDialog();

                //Obtengo la tabla de los detalles
                DataTable dataDetail = CLS_ReportBAL_det.GetReportTableFromStoredProcedure(reportInfoDet, xCLS_ReportBALDet.GetAnswers());

                //Solicito la ruta de salida del excel
                string pathExcel = CLS_Excel.AskForExcelFileNameToSave();

                //Exporto los datos
                PROCNASA.BusinessLayer.CLS_Excel.Save2ExcelFile(new CLS_SubsetDefault_BAL().GetMergedTable(data, relationShipFieldEnc, dataDetail, relationShipFieldDet), pathExcel);
            }
            catch(Exception ex)
            {
                // Only the message text is shown; the stack trace is dropped.
                MessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        #endregion //subset

        #region IVA
        /// <summary>
        /// Ejecuta el modulo de calculo de IVA
        /// </summary>
        /// <param name="_params">Paramatros opcionales (año)</param>
        public void PerformIVASummary(List<String> _params)
        {
            // Errors, including a wrong argument count, reach the user only as a message box.
            try
            {
                //Check parameters
                if (_params.Count >= 2) { throw new Exception("Cantidad incorrecta de parámetros, se espera Año"); }

                int year = 0;
                // An unparsable year leaves 0, the same value as when no year is given, and the
                // form receives that.
                if (_params.Count >= 1) int.TryParse(_params[0], out year);
                
                ((Form)new xANR150010() { Year = year }).ShowDialog();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Ejecuta el modulo de calculo de IVA por tasa/cuota
        /// </summary>
        /// <param name="_params">Paramatros opcionales (año y mes)</param>
        public void PerformIVADetailPerTaxes(List<String> _params)
        {
            // Accepts zero, one or two arguments: year first, then month.
            try
            {
                //Check parameters
                if (_params.Count >= 3) { throw new Exception("Cantidad incorrecta de parámetros, se espera Año y Mes"); }

                int year = 0, month = 0;
                if (_params.Count >= 1) int.TryParse(_params[0], out year);
                // Each value that fails to parse stays 0, so "2023" with "abc" opens the form with
                // year 2023 and month 0.
                if (_params.Count >= 2) int.TryParse(_params[1], out month);
                
                ((Form)new xANR160010() { Year = year, Month = month }).ShowDialog();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// EJecuta el modulo de calcuilo de IVA por CFDI
        /// </summary>
        /// <param name="_params">Paramatros opcionales (año y mes)</param>
        public void PerformIVADetailPerCFDI(List<String> _params)
        {
            // Same argument rules as the per-rate detail: at most year and month, and each one
            // that fails to parse stays 0.
            try
            {
                //Check parameters
                if (_params.Count >= 3) { throw new Exception("Cantidad incorrecta de parámetros, se espera Año y Mes"); }

                int year = 0, month = 0;
                if (_params.Count >= 1) int.TryParse(_params[0], out year);
                if (_params.Count >= 2) int.TryParse(_params[1], out month);
                
                ((Form)new xANR170010() { Year = year, Month = month }).ShowDialog();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }
        #endregion
    }
}
