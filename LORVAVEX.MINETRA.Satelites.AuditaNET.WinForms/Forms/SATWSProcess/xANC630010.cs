using LORVAVEX.MINETRA.WinForms;
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// La búsqueda de UUID en el SAT por descarga masiva (opción ANEH).
    /// </summary>
    public class xANC630010 : eBookGeneralRibbonForm
    {
        public xANC630010()
        {
            Name = "xANC630010";
            Text = "Búsqueda de UUID (WS)";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC630010_Load;
        }

        public DateTime InitialDate { get; set; }

        public DateTime FinalDate { get; set; }

        public bool SaveInvoice { get; set; }

        public bool SaveReceived { get; set; }

        public bool showMesssages { get; set; }

        public bool IsAuto { get; set; }

        private void xANC630010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("InitialDate: {0}; FinalDate: {1}; SaveInvoice: {2}; SaveReceived: {3}; showMesssages: {4}; IsAuto: {5}", InitialDate, FinalDate, SaveInvoice, SaveReceived, showMesssages, IsAuto));
        }
    }
}
