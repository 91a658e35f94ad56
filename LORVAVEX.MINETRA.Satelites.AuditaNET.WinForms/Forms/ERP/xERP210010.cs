using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.WinForms;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP
{
    /// <summary>
    /// La importación de la opción ANRD, de una empresa o de todas: loadimport lee los layouts de
    /// pagos de la carpeta configurada y los importa sin mostrar la pantalla.
    /// </summary>
    public class xERP210010 : eBookGeneralRibbonForm
    {
        public xERP210010()
        {
            Name = "xERP210010";
            Text = "xERP210010";
            FormNameBarStaticItem.Caption = Name;
            Load += xERP210010_Load;
        }

        public bool Multiempresa { get; set; }

        private void xERP210010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("Multiempresa: {0}", Multiempresa));
        }

        /// <summary>
        /// Reads the configured folder (each branch's in a multi-company run) and imports its lines,
        /// each branch's into its own project; the files read are then moved. Supplier payments (P)
        /// when the first line is issued by the company, else customer payments (C). Returns the
        /// lines imported.
        /// </summary>
        public int loadimport()
        {
            CLS_PagosERP LoadPagosERP = new CLS_PagosERP
            {
                EsMultiempresa = Multiempresa,
                ConfigInfo = new CLS_ConfigERP_BAL().GetEntityObjectTopOne(),
                CompanyInfo = new CLS_CompaniaBAL().GetCompaniaInfo()
            };
            LoadPagosERP.LoadFiles(LoadPagosERP.ConfigInfo == null ? string.Empty : LoadPagosERP.ConfigInfo.TxtPath);
            if (LoadPagosERP.dtLayoutPagos == null || LoadPagosERP.dtLayoutPagos.Rows.Count == 0)
                return 0;

            string tipo = (LoadPagosERP.CompanyInfo.Rfc ?? string.Empty).Trim().ToUpper() == LoadPagosERP.dtLayoutPagos.Rows[0]["RFCEmisor"].ToString().Trim().ToUpper() ? "P" : "C";
            int importados = 0;
            if (LoadPagosERP.dtEmpresas != null && LoadPagosERP.dtEmpresas.Rows.Count > 0)
            {
                string currentproject = CONFIG.ProjectCode;
                try
                {
                    foreach (DataRow empresa in LoadPagosERP.dtEmpresas.Rows.Cast<DataRow>().Where(r => !string.IsNullOrEmpty(r["RFC"].ToString())))
                    {
                        DataRow[] rows = LoadPagosERP.dtLayoutPagos.Select(string.Format("RFCEMISOR = '{0}'", empresa["RFC"].ToString().Replace("'", "''")));
                        if (rows.Length == 0)
                            continue;
                        LoadPagosERP.VerifySelectProject(empresa["Proyecto"].ToString());
                        importados += new CLS_PagosERP_BAL().ImportBulkERP(rows.CopyToDataTable(), tipo);
                    }
                }
                finally
                {
                    LoadPagosERP.VerifySelectProject(currentproject);
                }
            }
            else
            {
                importados = new CLS_PagosERP_BAL().ImportBulkERP(LoadPagosERP.dtLayoutPagos, tipo);
            }
            LoadPagosERP.MoverArchivos();
            return importados;
        }
    }
}
