using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The configuration of the import from an external table (option GJL of Guardata.exe): the
    /// server and table of the first configuration of ExternalTable.xml and the columns that hold
    /// the CFDI's fields. LoadConfig and LoadFieldsConfig hand that configuration to the import
    /// (xGDC450010).
    /// </summary>
    public class xGDC460010 : eBookGeneralRibbonForm
    {
        internal GridControl FieldsGridControl;

        public xGDC460010()
        {
            Name = "xGDC460010";
            Text = "Configuración de importación desde tabla externa";
            FormNameBarStaticItem.Caption = Name;
            FieldsGridControl = new GridControl { Name = "FieldsGridControl", Dock = DockStyle.Fill };
            FieldsGridControl.MainView = new GridView(FieldsGridControl);
            ClientPanel.Controls.Add(FieldsGridControl);
            Load += xGDC460010_Load;
        }

        /// <summary>
        /// The first server configuration of ExternalTable.xml; null when there is none.
        /// </summary>
        public static CLS_ExternalTable_InfoServerConfig LoadConfig()
        {
            return CLS_ExternalTable_Info.Load(CLS_ExternalTable_Info.DefaultPath).ServerConfig.FirstOrDefault();
        }

        /// <summary>
        /// The columns of that configuration; null when there are none.
        /// </summary>
        public static List<CLS_ExternalTable_InfoBindingFieldsField> LoadFieldsConfig()
        {
            CLS_ExternalTable_Info info = CLS_ExternalTable_Info.Load(CLS_ExternalTable_Info.DefaultPath);
            CLS_ExternalTable_InfoServerConfig config = info.ServerConfig.FirstOrDefault();
            CLS_ExternalTable_InfoBindingFields fields = config == null ? null : info.BindingFields.FirstOrDefault(x => x.ConfigId == config.Id && x.ConfigKey == config.Key);
            return fields == null ? null : fields.Field;
        }

        private void xGDC460010_Load(object sender, EventArgs e)
        {
            CLS_ExternalTable_InfoServerConfig config = LoadConfig();
            SetProgramMessage(config == null ? "Sin configuración" : string.Format("{0} / {1} / {2}", config.Server, config.DataBaseName, config.TableName));
            FieldsGridControl.DataSource = LoadFieldsConfig() ?? new List<CLS_ExternalTable_InfoBindingFieldsField>();
        }
    }
}
