/*
 * Adds a branch text box and an "Importar" ribbon button to the base ribbon form. On load the box
 * takes SucursalParam. A click converts the box's value to an integer and passes it to
 * CLS_ImportLayoutTxt.Import_by_sucursal, then shows the returned count as the program message.
 * Any exception from that conversion or import is shown in a message box and does not propagate.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;
using Microsoft.VisualBasic.CompilerServices;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The import of the TXT layout, for the branch SucursalParam (option GAV of Guardata.exe):
    /// Importar imports the layouts of the branch (CLS_ImportLayoutTxt, as the headless GAV does).
    /// </summary>
    public class xGDC110013 : eBookGeneralRibbonForm
    {
        internal TextEdit SucursalTextEdit;
        internal BarButtonItem ImportBarButtonItem;

        public xGDC110013()
        {
            Name = "xGDC110013";
            Text = "Importación de layout TXT";
            FormNameBarStaticItem.Caption = Name;
            SucursalTextEdit = new TextEdit { Name = "SucursalTextEdit", Dock = DockStyle.Top };
            ClientPanel.Controls.Add(SucursalTextEdit);
            ImportBarButtonItem = new BarButtonItem { Name = "ImportBarButtonItem", Caption = "Importar" };
            ImportBarButtonItem.ItemClick += ImportBarButtonItem_ItemClick;
            AddRibbonButtons("Opciones", "Importación", ImportBarButtonItem);
            // Load runs after construction, so a SucursalParam set between construction and
            // showing the form still reaches the text box.
            Load += xGDC110013_Load;
        }

        /// <summary>
        /// The branch whose layouts it imports (the user may type another).
        /// </summary>
        public string SucursalParam { get; set; } = "";

        private void xGDC110013_Load(object sender, EventArgs e)
        {
            SucursalTextEdit.EditValue = SucursalParam;
            SetProgramMessage(string.IsNullOrEmpty(SucursalParam) ? "" : string.Format("Sucursal: {0}", SucursalParam));
        }

        private void ImportBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The branch is read from the text box at click time, so a value the user typed
                // replaces SucursalParam. A value that does not convert to an integer throws and
                // is reported by the catch below.
                int imported = new CLS_ImportLayoutTxt().Import_by_sucursal(Conversions.ToInteger(SucursalTextEdit.EditValue));
                SetProgramMessage(string.Format("{0} comprobantes importados", imported));
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Importar: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
