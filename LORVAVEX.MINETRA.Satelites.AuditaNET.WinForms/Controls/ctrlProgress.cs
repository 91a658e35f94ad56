using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls
{
    /// <summary>
    /// The progress of a search in the SAT portal, shown at the top of the search screens: the
    /// process and its dates, then one line per type of CFDI (0 Emitidos, 1 Recibidos) with the
    /// range being searched or, when the search goes by RFC or UUID, how many of them are done.
    /// </summary>
    public class ctrlProgress : XtraUserControl
    {
        private readonly LabelControl TitleLabelControl = new LabelControl { Dock = DockStyle.Top, AutoSize = false, Height = 20 };
        private readonly LabelControl WaitLabelControl = new LabelControl { Dock = DockStyle.Top, AutoSize = false, Height = 20, Text = "Buscando en el portal del SAT..." };
        private readonly LabelControl[] TypeLabelControls = new LabelControl[2];
        private readonly ProgressBarControl[] TypeProgressBarControls = new ProgressBarControl[2];
        private readonly int[] Processed = new int[2];
        private static readonly string[] TypeNames = { "Emitidos", "Recibidos" };

        public int IdProcess { get; private set; }
        public DateTime InitialDate { get; private set; }
        public DateTime FinalDate { get; private set; }

        /// <summary>
        /// The number of RFCs (or UUIDs) the search goes through, one by one; 0 when it goes by
        /// date only.
        /// </summary>
        public int SearchByRFC { get; set; }

        /// <summary>
        /// True when the search is for cancelled CFDIs.
        /// </summary>
        public bool SearchCancelled { get; set; }

        public bool SearchBothCFDIType { get; set; }

        /// <summary>
        /// True on the second pass of the cancelled search, over the CFDIs still in process.
        /// </summary>
        public bool SearchCancelledInProcess { get; set; }

        public ctrlProgress(int IdProcess, DateTime InitialDate, DateTime FinalDate)
        {
            this.IdProcess = IdProcess;
            this.InitialDate = InitialDate;
            this.FinalDate = FinalDate;
            Height = 110;
            for (int i = TypeNames.Length - 1; i >= 0; i--)
            {
                TypeProgressBarControls[i] = new ProgressBarControl { Dock = DockStyle.Top, Height = 18, Visible = false };
                TypeProgressBarControls[i].Properties.ShowTitle = true;
                TypeLabelControls[i] = new LabelControl { Dock = DockStyle.Top, AutoSize = false, Height = 20, Visible = false };
                Controls.Add(TypeProgressBarControls[i]);
                Controls.Add(TypeLabelControls[i]);
            }
            Controls.Add(WaitLabelControl);
            Controls.Add(TitleLabelControl);
            Load += ctrlProgress_Load;
        }

        private void ctrlProgress_Load(object sender, EventArgs e)
        {
            TitleLabelControl.Text = string.Format("{0} {1} ({2:dd-MM-yyyy} a {3:dd-MM-yyyy})",
                SearchCancelled ? (SearchCancelledInProcess ? "Búsqueda de cancelados en proceso" : "Búsqueda de cancelados") : "Búsqueda",
                IdProcess, InitialDate, FinalDate);
        }

        public void HideWaitPanel()
        {
            WaitLabelControl.Visible = false;
        }

        /// <summary>
        /// Shows the range now searched for the type of CFDI given.
        /// </summary>
        public void Refresh(DateTime InitialDate, DateTime FinalDate, int CFDIType)
        {
            LabelControl label = TypeLabel(CFDIType);
            label.Text = string.Format("{0}: {1:dd-MM-yyyy H:mm:ss} a {2:dd-MM-yyyy H:mm:ss}", TypeNames[CFDIType], InitialDate, FinalDate);
            base.Refresh();
        }

        /// <summary>
        /// Counts the RFC (or UUID) given as done for the type of CFDI given.
        /// </summary>
        public void Refresh(string Key, int CFDIType)
        {
            LabelControl label = TypeLabel(CFDIType);
            Processed[CFDIType]++;
            label.Text = string.Format("{0}: {1} ({2} de {3})", TypeNames[CFDIType], Key, Processed[CFDIType], SearchByRFC);
            ProgressBarControl bar = TypeProgressBarControls[CFDIType];
            bar.Properties.Maximum = Math.Max(1, SearchByRFC);
            bar.Position = Processed[CFDIType];
            bar.Visible = true;
            base.Refresh();
        }

        private LabelControl TypeLabel(int CFDIType)
        {
            if (CFDIType < 0 || CFDIType >= TypeNames.Length)
                throw new ArgumentOutOfRangeException("CFDIType");
            TypeLabelControls[CFDIType].Visible = true;
            return TypeLabelControls[CFDIType];
        }
    }
}
