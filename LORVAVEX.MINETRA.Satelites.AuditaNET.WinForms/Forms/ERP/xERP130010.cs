using System;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP
{
    /// <summary>
    /// Los complementos de pagos del tipo que se indica (opción ANDD).
    /// </summary>
    public class xERP130010 : eBookGeneralRibbonForm
    {
        public xERP130010()
        {
            Name = "xERP130010";
            Text = "Complementos de Pagos";
            FormNameBarStaticItem.Caption = Name;
            Load += xERP130010_Load;
        }

        public string Tipo { get; set; }

        /// <summary>
        /// Set by xERP120010 when it opens the report of the payments it just imported, with the
        /// dates of the first and last of them.
        /// </summary>
        public bool isAuto { get; set; }
        public DateTime FInicio { get; set; }
        public DateTime FFin { get; set; }

        private void xERP130010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(isAuto ? string.Format("Tipo: {0}; {1:dd/MM/yyyy} - {2:dd/MM/yyyy}", Tipo, FInicio, FFin) : string.Format("Tipo: {0}", Tipo));
        }
    }
}
