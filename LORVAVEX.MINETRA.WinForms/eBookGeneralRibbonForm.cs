using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace LORVAVEX.MINETRA.WinForms
{
    /// <summary>
    /// Base of the programs' screens: a ribbon on top (the screen's designer adds its pages), the
    /// client panel the screen puts its controls in, and a status bar with the screen's name and
    /// the program's message.
    /// </summary>
    public class eBookGeneralRibbonForm : XtraForm
    {
        /// <summary>
        /// False while a handler runs, so that a second click is ignored until it ends.
        /// </summary>
        protected bool bEnableEvents = true;

        /// <summary>
        /// True until the screen's first load has run (Load and Activated run it once).
        /// </summary>
        protected bool bStart = true;

        protected RibbonControl RibbonControl;
        protected PanelControl ClientPanel;
        protected RibbonStatusBar RibbonStatusBar;
        protected ImageCollection GeneralSmallImageCollection;
        protected RepositoryItemProgressBar RepositoryItemProgressBar1;
        protected BarStaticItem FormNameBarStaticItem;
        protected BarStaticItem ProgramMessageBarStaticItem;

        public eBookGeneralRibbonForm()
        {
            GeneralSmallImageCollection = new ImageCollection();
            RepositoryItemProgressBar1 = new RepositoryItemProgressBar();
            RibbonControl = new RibbonControl { Name = "RibbonControl", Images = GeneralSmallImageCollection };
            ClientPanel = new PanelControl { Name = "ClientPanel", Dock = DockStyle.Fill };
            FormNameBarStaticItem = new BarStaticItem { Name = "FormNameBarStaticItem" };
            ProgramMessageBarStaticItem = new BarStaticItem { Name = "ProgramMessageBarStaticItem" };
            RibbonStatusBar = new RibbonStatusBar { Name = "RibbonStatusBar" };
            RibbonStatusBar.AddLink(FormNameBarStaticItem);
            RibbonStatusBar.AddLink(ProgramMessageBarStaticItem);
            Controls.Add(ClientPanel);
            Controls.Add(RibbonControl);
            Controls.Add(RibbonStatusBar);
            ClientSize = new Size(800, 450);
        }

        /// <summary>
        /// Adds to the ribbon a page with one group that holds the screen's buttons.
        /// </summary>
        protected void AddRibbonButtons(string PageText, string GroupText, params BarButtonItem[] Items)
        {
            RibbonPageGroup Group = new RibbonPageGroup { Text = GroupText };
            foreach (BarButtonItem Item in Items)
            {
                RibbonControl.Items.Add(Item);
                Group.ItemLinks.Add(Item);
            }
            RibbonPage Page = new RibbonPage { Text = PageText };
            Page.Groups.Add(Group);
            RibbonControl.Pages.Add(Page);
        }

        /// <summary>
        /// The screen's ribbon.
        /// </summary>
        public RibbonControl Ribbon
        {
            get { return RibbonControl; }
        }

        /// <summary>
        /// What the screen is for.
        /// </summary>
        public string DescripcionFormulario { get; set; } = "";

        public DateTime FechaCreacionFormulario { get; set; }

        public DateTime FechaModificacionFormulario { get; set; }

        public string ProgramadorAutor { get; set; } = "";

        public string ProgramadorUltimaModificación { get; set; } = "";

        /// <summary>
        /// Shows the message in the status bar; an empty one clears it.
        /// </summary>
        public void SetProgramMessage(string Message)
        {
            ProgramMessageBarStaticItem.Caption = Message;
            RibbonStatusBar.Refresh();
        }
    }
}
