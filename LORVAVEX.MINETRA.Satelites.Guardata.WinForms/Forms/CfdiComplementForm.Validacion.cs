/*
 * Reads one XML document into a row and validates whole tables of rows on the complement import
 * form.
 */
using System.Data;
using System.Windows.Forms;
using DevExpress.Utils;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;
using DevExpress.XtraGrid;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    public partial class CfdiComplementForm : ComprobanteImportForm2
    {
        #region Metodos de validacion Documentos
        public DataRow ImportDocumentXML(CLS_GeneralConfigInfo GeneralConfigInfo, string FilePath, string ErrorPath, ref CLS_BitacoraInfo BitacoraInfo)
        {
            // DataSource is cast with as, so a non-DataTable source arrives as null; BitacoraInfo
            // passes by ref, so the reader's changes reach the caller.
            return new CLS_IoXMLBAL().GetXmlFileInfo(GeneralConfigInfo.TipoFecha, FilePath, ErrorPath, ValidatedFilesGridControl.DataSource as DataTable, ref BitacoraInfo, false);
        }

        public void ValidarDocumentosBULK(DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
            {
                // Each row is validated in table order; an empty table does nothing.
                ValidarDocumento(row);
            }
        }
        #endregion
    }
}
