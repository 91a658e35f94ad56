using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess
{
    partial class xANC210015
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xANC210015));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem1 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem2 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem3 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem4 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem8 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem9 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem5 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem10 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem11 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem6 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem12 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem13 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem7 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem14 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem15 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem8 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem16 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem17 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem9 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem18 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem19 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem10 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem20 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip11 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem21 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem11 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem11 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem22 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip12 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem23 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem12 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem12 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem24 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip13 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem25 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem13 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem13 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem26 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip14 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem27 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem14 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem14 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem28 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip15 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem29 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem15 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem15 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem30 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip16 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem31 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem16 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem16 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem32 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip17 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem33 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem17 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem17 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem34 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip18 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem35 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem18 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem18 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem36 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip19 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem37 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem19 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem19 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem38 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip20 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem39 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem20 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem20 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem40 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip21 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem41 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem21 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem21 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem42 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip22 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem43 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem22 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem22 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem44 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip23 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem45 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem23 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem23 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem46 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip24 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem47 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem24 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem24 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem48 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip25 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem49 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem25 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem25 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem50 = new DevExpress.Utils.ToolTipTitleItem();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.panelControl7 = new DevExpress.XtraEditors.PanelControl();
            this.ParamsNavigationPane = new DevExpress.XtraBars.Navigation.NavigationPane();
            this.BasicNavigationPage = new DevExpress.XtraBars.Navigation.NavigationPage();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.CancellationStatusLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.CancellationStatusComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.VoucherStatusComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.ComplementsComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ReceivedCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.InvoicesCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.FinalDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.InitialDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.XtrasNavigationPage = new DevExpress.XtraBars.Navigation.NavigationPage();
            this.groupControl5 = new DevExpress.XtraEditors.GroupControl();
            this.KeepFilescheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.OverwriteCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.groupControl4 = new DevExpress.XtraEditors.GroupControl();
            this.ProEmpCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ClientsCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ProSupCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.SuppliersCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ProductsCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.EmployeesCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.AdvancedNavigationPage = new DevExpress.XtraBars.Navigation.NavigationPage();
            this.groupControl7 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.TryMounthCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.PartDayReComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.groupControl6 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.DaysSpinEdit = new DevExpress.XtraEditors.SpinEdit();
            this.PartDayInComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.panelControl6 = new DevExpress.XtraEditors.PanelControl();
            this.CompanyLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.GeneralRibbonPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ProcessPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.StartBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.StopBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.RetryBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.panelControl4 = new DevExpress.XtraEditors.PanelControl();
            this.ProgressPanelControl = new DevExpress.XtraEditors.PanelControl();
            this.ResultTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl7)).BeginInit();
            this.panelControl7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ParamsNavigationPane)).BeginInit();
            this.ParamsNavigationPane.SuspendLayout();
            this.BasicNavigationPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CancellationStatusComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.VoucherStatusComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ComplementsComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ReceivedCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InvoicesCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FinalDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FinalDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InitialDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InitialDateEdit.Properties)).BeginInit();
            this.XtrasNavigationPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl5)).BeginInit();
            this.groupControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.KeepFilescheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OverwriteCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).BeginInit();
            this.groupControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProEmpCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientsCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProSupCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SuppliersCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProductsCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EmployeesCheckEdit.Properties)).BeginInit();
            this.AdvancedNavigationPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl7)).BeginInit();
            this.groupControl7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TryMounthCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PartDayReComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl6)).BeginInit();
            this.groupControl6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DaysSpinEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PartDayInComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl6)).BeginInit();
            this.panelControl6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProgressPanelControl)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.ApplicationButtonImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("RibbonControl.ApplicationButtonImageOptions.Image")));
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.StartBarButtonItem,
            this.StopBarButtonItem,
            this.RetryBarButtonItem});
            this.RibbonControl.MaxItemId = 12;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.GeneralRibbonPage});
            this.RibbonControl.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.RibbonControl.SearchEditItem.EditWidth = 150;
            this.RibbonControl.SearchEditItem.Id = -5000;
            this.RibbonControl.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.RibbonControl.Size = new System.Drawing.Size(790, 130);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.ProgressPanelControl);
            this.ClientPanel.Controls.Add(this.panelControl4);
            this.ClientPanel.Controls.Add(this.panelControl3);
            this.ClientPanel.Controls.Add(this.panelControl1);
            this.ClientPanel.Location = new System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new System.Drawing.Size(790, 438);
            // 
            // GeneralSmallImageCollection
            // 
            this.GeneralSmallImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("GeneralSmallImageCollection.ImageStream")));
            this.GeneralSmallImageCollection.Images.SetKeyName(0, "exit_24_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(1, "user_32.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(2, "win_32_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(3, "Help.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(4, "1412975925_Revert.png");
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.panelControl7);
            this.panelControl1.Controls.Add(this.panelControl6);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(790, 230);
            this.panelControl1.TabIndex = 0;
            // 
            // panelControl7
            // 
            this.panelControl7.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl7.Controls.Add(this.ParamsNavigationPane);
            this.panelControl7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl7.Location = new System.Drawing.Point(0, 24);
            this.panelControl7.Name = "panelControl7";
            this.panelControl7.Size = new System.Drawing.Size(790, 206);
            this.panelControl7.TabIndex = 1;
            // 
            // ParamsNavigationPane
            // 
            this.ParamsNavigationPane.Controls.Add(this.BasicNavigationPage);
            this.ParamsNavigationPane.Controls.Add(this.XtrasNavigationPage);
            this.ParamsNavigationPane.Controls.Add(this.AdvancedNavigationPage);
            this.ParamsNavigationPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ParamsNavigationPane.Location = new System.Drawing.Point(0, 0);
            this.ParamsNavigationPane.Name = "ParamsNavigationPane";
            this.ParamsNavigationPane.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
            this.BasicNavigationPage,
            this.XtrasNavigationPage,
            this.AdvancedNavigationPage});
            this.ParamsNavigationPane.RegularSize = new System.Drawing.Size(790, 206);
            this.ParamsNavigationPane.SelectedPage = this.BasicNavigationPage;
            this.ParamsNavigationPane.Size = new System.Drawing.Size(790, 206);
            this.ParamsNavigationPane.TabIndex = 0;
            this.ParamsNavigationPane.Text = "navigationPane1";
            // 
            // BasicNavigationPage
            // 
            this.BasicNavigationPage.Caption = "Básico";
            this.BasicNavigationPage.Controls.Add(this.groupControl1);
            this.BasicNavigationPage.Controls.Add(this.groupControl2);
            this.BasicNavigationPage.Name = "BasicNavigationPage";
            this.BasicNavigationPage.Size = new System.Drawing.Size(703, 146);
            toolTipTitleItem1.Text = "Básico";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Parámetros para la descarga de comprobantes.";
            toolTipTitleItem2.LeftIndent = 6;
            toolTipTitleItem2.Text = "RalleNia";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            superToolTip1.Items.Add(toolTipSeparatorItem1);
            superToolTip1.Items.Add(toolTipTitleItem2);
            this.BasicNavigationPage.SuperTip = superToolTip1;
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.CancellationStatusLabelControl);
            this.groupControl1.Controls.Add(this.CancellationStatusComboBoxEdit);
            this.groupControl1.Controls.Add(this.labelControl5);
            this.groupControl1.Controls.Add(this.VoucherStatusComboBoxEdit);
            this.groupControl1.Controls.Add(this.labelControl4);
            this.groupControl1.Controls.Add(this.ComplementsComboBoxEdit);
            this.groupControl1.Controls.Add(this.ReceivedCheckEdit);
            this.groupControl1.Controls.Add(this.InvoicesCheckEdit);
            this.groupControl1.Location = new System.Drawing.Point(3, 3);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(328, 135);
            this.groupControl1.TabIndex = 0;
            this.groupControl1.Text = "Tipo de Comprobante";
            // 
            // CancellationStatusLabelControl
            // 
            this.CancellationStatusLabelControl.Location = new System.Drawing.Point(9, 105);
            this.CancellationStatusLabelControl.Name = "CancellationStatusLabelControl";
            this.CancellationStatusLabelControl.Size = new System.Drawing.Size(98, 13);
            this.CancellationStatusLabelControl.TabIndex = 7;
            this.CancellationStatusLabelControl.Text = "Estatus cancelación:";
            this.CancellationStatusLabelControl.Visible = false;
            // 
            // CancellationStatusComboBoxEdit
            // 
            this.CancellationStatusComboBoxEdit.Location = new System.Drawing.Point(131, 105);
            this.CancellationStatusComboBoxEdit.MenuManager = this.RibbonControl;
            this.CancellationStatusComboBoxEdit.Name = "CancellationStatusComboBoxEdit";
            this.CancellationStatusComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CancellationStatusComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.CancellationStatusComboBoxEdit.Size = new System.Drawing.Size(192, 20);
            toolTipTitleItem3.Text = "Complemento";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "Especifique en caso de que requiera buscar comprobantes con algún complemento en " +
    "específico.";
            toolTipTitleItem4.LeftIndent = 6;
            toolTipTitleItem4.Text = "RalleNia";
            superToolTip2.Items.Add(toolTipTitleItem3);
            superToolTip2.Items.Add(toolTipItem2);
            superToolTip2.Items.Add(toolTipSeparatorItem2);
            superToolTip2.Items.Add(toolTipTitleItem4);
            this.CancellationStatusComboBoxEdit.SuperTip = superToolTip2;
            this.CancellationStatusComboBoxEdit.TabIndex = 6;
            this.CancellationStatusComboBoxEdit.Visible = false;
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(7, 77);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(120, 13);
            this.labelControl5.TabIndex = 5;
            this.labelControl5.Text = "Estado del comprobante:";
            // 
            // VoucherStatusComboBoxEdit
            // 
            this.VoucherStatusComboBoxEdit.Location = new System.Drawing.Point(131, 79);
            this.VoucherStatusComboBoxEdit.MenuManager = this.RibbonControl;
            this.VoucherStatusComboBoxEdit.Name = "VoucherStatusComboBoxEdit";
            this.VoucherStatusComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.VoucherStatusComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.VoucherStatusComboBoxEdit.Size = new System.Drawing.Size(192, 20);
            toolTipTitleItem5.Text = "Complemento";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "Especifique en caso de que requiera buscar comprobantes con algún complemento en " +
    "específico.";
            toolTipTitleItem6.LeftIndent = 6;
            toolTipTitleItem6.Text = "RalleNia";
            superToolTip3.Items.Add(toolTipTitleItem5);
            superToolTip3.Items.Add(toolTipItem3);
            superToolTip3.Items.Add(toolTipSeparatorItem3);
            superToolTip3.Items.Add(toolTipTitleItem6);
            this.VoucherStatusComboBoxEdit.SuperTip = superToolTip3;
            this.VoucherStatusComboBoxEdit.TabIndex = 4;
            this.VoucherStatusComboBoxEdit.SelectedIndexChanged += new System.EventHandler(this.VoucherStatusComboBoxEdit_SelectedIndexChanged);
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(7, 50);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(69, 13);
            this.labelControl4.TabIndex = 3;
            this.labelControl4.Text = "Complemento:";
            // 
            // ComplementsComboBoxEdit
            // 
            this.ComplementsComboBoxEdit.Location = new System.Drawing.Point(131, 51);
            this.ComplementsComboBoxEdit.MenuManager = this.RibbonControl;
            this.ComplementsComboBoxEdit.Name = "ComplementsComboBoxEdit";
            this.ComplementsComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ComplementsComboBoxEdit.Size = new System.Drawing.Size(192, 20);
            toolTipTitleItem7.Text = "Complemento";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "Especifique en caso de que requiera buscar comprobantes con algún complemento en " +
    "específico.";
            toolTipTitleItem8.LeftIndent = 6;
            toolTipTitleItem8.Text = "RalleNia";
            superToolTip4.Items.Add(toolTipTitleItem7);
            superToolTip4.Items.Add(toolTipItem4);
            superToolTip4.Items.Add(toolTipSeparatorItem4);
            superToolTip4.Items.Add(toolTipTitleItem8);
            this.ComplementsComboBoxEdit.SuperTip = superToolTip4;
            this.ComplementsComboBoxEdit.TabIndex = 2;
            // 
            // ReceivedCheckEdit
            // 
            this.ReceivedCheckEdit.Location = new System.Drawing.Point(86, 25);
            this.ReceivedCheckEdit.MenuManager = this.RibbonControl;
            this.ReceivedCheckEdit.Name = "ReceivedCheckEdit";
            this.ReceivedCheckEdit.Properties.Caption = "Recibidos";
            this.ReceivedCheckEdit.Size = new System.Drawing.Size(75, 19);
            toolTipTitleItem9.Text = "Recibidos";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "Seleccione esta opción para buscar comprobantes recibidos.";
            toolTipTitleItem10.LeftIndent = 6;
            toolTipTitleItem10.Text = "RalleNia";
            superToolTip5.Items.Add(toolTipTitleItem9);
            superToolTip5.Items.Add(toolTipItem5);
            superToolTip5.Items.Add(toolTipSeparatorItem5);
            superToolTip5.Items.Add(toolTipTitleItem10);
            this.ReceivedCheckEdit.SuperTip = superToolTip5;
            this.ReceivedCheckEdit.TabIndex = 1;
            // 
            // InvoicesCheckEdit
            // 
            this.InvoicesCheckEdit.Location = new System.Drawing.Point(5, 25);
            this.InvoicesCheckEdit.MenuManager = this.RibbonControl;
            this.InvoicesCheckEdit.Name = "InvoicesCheckEdit";
            this.InvoicesCheckEdit.Properties.Caption = "Emitidos";
            this.InvoicesCheckEdit.Size = new System.Drawing.Size(75, 19);
            toolTipTitleItem11.Text = "Emitidos";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "Seleccione esta opción para buscar comprobantes emitidos.";
            toolTipTitleItem12.LeftIndent = 6;
            toolTipTitleItem12.Text = "RalleNia";
            superToolTip6.Items.Add(toolTipTitleItem11);
            superToolTip6.Items.Add(toolTipItem6);
            superToolTip6.Items.Add(toolTipSeparatorItem6);
            superToolTip6.Items.Add(toolTipTitleItem12);
            this.InvoicesCheckEdit.SuperTip = superToolTip6;
            this.InvoicesCheckEdit.TabIndex = 0;
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.labelControl2);
            this.groupControl2.Controls.Add(this.labelControl1);
            this.groupControl2.Controls.Add(this.FinalDateEdit);
            this.groupControl2.Controls.Add(this.InitialDateEdit);
            this.groupControl2.Location = new System.Drawing.Point(337, 3);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(328, 135);
            this.groupControl2.TabIndex = 1;
            this.groupControl2.Text = "Período";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(5, 54);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(54, 13);
            this.labelControl2.TabIndex = 5;
            this.labelControl2.Text = "Fecha Final";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(5, 28);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(59, 13);
            this.labelControl1.TabIndex = 4;
            this.labelControl1.Text = "Fecha Inicial";
            // 
            // FinalDateEdit
            // 
            this.FinalDateEdit.EditValue = null;
            this.FinalDateEdit.Location = new System.Drawing.Point(70, 51);
            this.FinalDateEdit.MenuManager = this.RibbonControl;
            this.FinalDateEdit.Name = "FinalDateEdit";
            this.FinalDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.FinalDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.FinalDateEdit.Size = new System.Drawing.Size(177, 20);
            toolTipTitleItem13.Text = "Fecha Final";
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = "Establezca la fecha final a buscar.";
            toolTipTitleItem14.LeftIndent = 6;
            toolTipTitleItem14.Text = "RalleNia";
            superToolTip7.Items.Add(toolTipTitleItem13);
            superToolTip7.Items.Add(toolTipItem7);
            superToolTip7.Items.Add(toolTipSeparatorItem7);
            superToolTip7.Items.Add(toolTipTitleItem14);
            this.FinalDateEdit.SuperTip = superToolTip7;
            this.FinalDateEdit.TabIndex = 1;
            // 
            // InitialDateEdit
            // 
            this.InitialDateEdit.EditValue = null;
            this.InitialDateEdit.Location = new System.Drawing.Point(70, 26);
            this.InitialDateEdit.MenuManager = this.RibbonControl;
            this.InitialDateEdit.Name = "InitialDateEdit";
            this.InitialDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.InitialDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.InitialDateEdit.Size = new System.Drawing.Size(177, 20);
            toolTipTitleItem15.Text = "Fecha Inicial";
            toolTipItem8.LeftIndent = 6;
            toolTipItem8.Text = "Establezca la fecha inicial a buscar.";
            toolTipTitleItem16.LeftIndent = 6;
            toolTipTitleItem16.Text = "RalleNia";
            superToolTip8.Items.Add(toolTipTitleItem15);
            superToolTip8.Items.Add(toolTipItem8);
            superToolTip8.Items.Add(toolTipSeparatorItem8);
            superToolTip8.Items.Add(toolTipTitleItem16);
            this.InitialDateEdit.SuperTip = superToolTip8;
            this.InitialDateEdit.TabIndex = 0;
            // 
            // XtrasNavigationPage
            // 
            this.XtrasNavigationPage.Caption = "Extras";
            this.XtrasNavigationPage.Controls.Add(this.groupControl5);
            this.XtrasNavigationPage.Controls.Add(this.groupControl4);
            this.XtrasNavigationPage.Name = "XtrasNavigationPage";
            this.XtrasNavigationPage.Size = new System.Drawing.Size(703, 196);
            toolTipTitleItem17.Text = "Extras";
            toolTipItem9.LeftIndent = 6;
            toolTipItem9.Text = "Opciones de importación adicionales (Preconfigurados).";
            toolTipTitleItem18.LeftIndent = 6;
            toolTipTitleItem18.Text = "RalleNia";
            superToolTip9.Items.Add(toolTipTitleItem17);
            superToolTip9.Items.Add(toolTipItem9);
            superToolTip9.Items.Add(toolTipSeparatorItem9);
            superToolTip9.Items.Add(toolTipTitleItem18);
            this.XtrasNavigationPage.SuperTip = superToolTip9;
            // 
            // groupControl5
            // 
            this.groupControl5.Controls.Add(this.KeepFilescheckEdit);
            this.groupControl5.Controls.Add(this.OverwriteCheckEdit);
            this.groupControl5.Location = new System.Drawing.Point(3, 3);
            this.groupControl5.Name = "groupControl5";
            this.groupControl5.Size = new System.Drawing.Size(328, 103);
            this.groupControl5.TabIndex = 0;
            this.groupControl5.Text = "Opciones";
            // 
            // KeepFilescheckEdit
            // 
            this.KeepFilescheckEdit.Location = new System.Drawing.Point(11, 48);
            this.KeepFilescheckEdit.MenuManager = this.RibbonControl;
            this.KeepFilescheckEdit.Name = "KeepFilescheckEdit";
            this.KeepFilescheckEdit.Properties.Caption = "Mantener XML\'s descargados";
            this.KeepFilescheckEdit.Size = new System.Drawing.Size(173, 19);
            toolTipTitleItem19.Text = "Mantener XML\'s";
            toolTipItem10.LeftIndent = 6;
            toolTipItem10.Text = "Seleccione para guardar en el directorio configurado todos los XML descargados, a" +
    "demás de guardarlo en el sistema.";
            toolTipTitleItem20.LeftIndent = 6;
            toolTipTitleItem20.Text = "RalleNia";
            superToolTip10.Items.Add(toolTipTitleItem19);
            superToolTip10.Items.Add(toolTipItem10);
            superToolTip10.Items.Add(toolTipSeparatorItem10);
            superToolTip10.Items.Add(toolTipTitleItem20);
            this.KeepFilescheckEdit.SuperTip = superToolTip10;
            this.KeepFilescheckEdit.TabIndex = 2;
            // 
            // OverwriteCheckEdit
            // 
            this.OverwriteCheckEdit.Location = new System.Drawing.Point(11, 23);
            this.OverwriteCheckEdit.MenuManager = this.RibbonControl;
            this.OverwriteCheckEdit.Name = "OverwriteCheckEdit";
            this.OverwriteCheckEdit.Properties.Caption = "Sobrescribir Comprobantes Existentes";
            this.OverwriteCheckEdit.Size = new System.Drawing.Size(231, 19);
            toolTipTitleItem21.Text = "Sobreescribir";
            toolTipItem11.LeftIndent = 6;
            toolTipItem11.Text = "Seleccione esta opción para actualizar en el sistema los comprobantes que se desc" +
    "argarán.";
            toolTipTitleItem22.LeftIndent = 6;
            toolTipTitleItem22.Text = "RalleNia";
            superToolTip11.Items.Add(toolTipTitleItem21);
            superToolTip11.Items.Add(toolTipItem11);
            superToolTip11.Items.Add(toolTipSeparatorItem11);
            superToolTip11.Items.Add(toolTipTitleItem22);
            this.OverwriteCheckEdit.SuperTip = superToolTip11;
            this.OverwriteCheckEdit.TabIndex = 0;
            // 
            // groupControl4
            // 
            this.groupControl4.Controls.Add(this.ProEmpCheckEdit);
            this.groupControl4.Controls.Add(this.ClientsCheckEdit);
            this.groupControl4.Controls.Add(this.ProSupCheckEdit);
            this.groupControl4.Controls.Add(this.SuppliersCheckEdit);
            this.groupControl4.Controls.Add(this.ProductsCheckEdit);
            this.groupControl4.Controls.Add(this.EmployeesCheckEdit);
            this.groupControl4.Location = new System.Drawing.Point(337, 3);
            this.groupControl4.Name = "groupControl4";
            this.groupControl4.Size = new System.Drawing.Size(328, 103);
            this.groupControl4.TabIndex = 2;
            this.groupControl4.Text = "Alta automática";
            // 
            // ProEmpCheckEdit
            // 
            this.ProEmpCheckEdit.Location = new System.Drawing.Point(177, 50);
            this.ProEmpCheckEdit.MenuManager = this.RibbonControl;
            this.ProEmpCheckEdit.Name = "ProEmpCheckEdit";
            this.ProEmpCheckEdit.Properties.Caption = "Trabajador - Conceptos";
            this.ProEmpCheckEdit.Size = new System.Drawing.Size(138, 19);
            toolTipTitleItem23.Text = "Trabajadores - Conceptos";
            toolTipItem12.LeftIndent = 6;
            toolTipItem12.Text = "Seleccione esta opción para llenar el catálogo de percepciones y deducciones del " +
    "sistema con la información de los comprobantes descargados.";
            toolTipTitleItem24.LeftIndent = 6;
            toolTipTitleItem24.Text = "RalleNia";
            superToolTip12.Items.Add(toolTipTitleItem23);
            superToolTip12.Items.Add(toolTipItem12);
            superToolTip12.Items.Add(toolTipSeparatorItem12);
            superToolTip12.Items.Add(toolTipTitleItem24);
            this.ProEmpCheckEdit.SuperTip = superToolTip12;
            this.ProEmpCheckEdit.TabIndex = 5;
            // 
            // ClientsCheckEdit
            // 
            this.ClientsCheckEdit.Location = new System.Drawing.Point(5, 24);
            this.ClientsCheckEdit.MenuManager = this.RibbonControl;
            this.ClientsCheckEdit.Name = "ClientsCheckEdit";
            this.ClientsCheckEdit.Properties.Caption = "Clientes";
            this.ClientsCheckEdit.Size = new System.Drawing.Size(75, 19);
            toolTipTitleItem25.Text = "Clientes";
            toolTipItem13.LeftIndent = 6;
            toolTipItem13.Text = "Seleccione esta opción para llenar el catálogo de clientes del sistema con la inf" +
    "ormación de los comprobantes descargados.";
            toolTipTitleItem26.LeftIndent = 6;
            toolTipTitleItem26.Text = "RalleNia";
            superToolTip13.Items.Add(toolTipTitleItem25);
            superToolTip13.Items.Add(toolTipItem13);
            superToolTip13.Items.Add(toolTipSeparatorItem13);
            superToolTip13.Items.Add(toolTipTitleItem26);
            this.ClientsCheckEdit.SuperTip = superToolTip13;
            this.ClientsCheckEdit.TabIndex = 0;
            // 
            // ProSupCheckEdit
            // 
            this.ProSupCheckEdit.Location = new System.Drawing.Point(177, 24);
            this.ProSupCheckEdit.MenuManager = this.RibbonControl;
            this.ProSupCheckEdit.Name = "ProSupCheckEdit";
            this.ProSupCheckEdit.Properties.Caption = "Proveedor - Producto";
            this.ProSupCheckEdit.Size = new System.Drawing.Size(127, 19);
            toolTipTitleItem27.Text = "Proveedor - Producto";
            toolTipItem14.LeftIndent = 6;
            toolTipItem14.Text = "Seleccione esta opción para llenar el catálogo de Proveedor - Producto del siste" +
    "ma con la información de los comprobantes descargados.";
            toolTipTitleItem28.LeftIndent = 6;
            toolTipTitleItem28.Text = "RalleNia";
            superToolTip14.Items.Add(toolTipTitleItem27);
            superToolTip14.Items.Add(toolTipItem14);
            superToolTip14.Items.Add(toolTipSeparatorItem14);
            superToolTip14.Items.Add(toolTipTitleItem28);
            this.ProSupCheckEdit.SuperTip = superToolTip14;
            this.ProSupCheckEdit.TabIndex = 2;
            // 
            // SuppliersCheckEdit
            // 
            this.SuppliersCheckEdit.Location = new System.Drawing.Point(86, 25);
            this.SuppliersCheckEdit.MenuManager = this.RibbonControl;
            this.SuppliersCheckEdit.Name = "SuppliersCheckEdit";
            this.SuppliersCheckEdit.Properties.Caption = "Proveedores";
            this.SuppliersCheckEdit.Size = new System.Drawing.Size(85, 19);
            toolTipTitleItem29.Text = "Proveedores";
            toolTipItem15.LeftIndent = 6;
            toolTipItem15.Text = "Seleccione esta opción para llenar el catálogo de proveedores del sistema con la" +
    " información de los comprobantes descargados.";
            toolTipTitleItem30.LeftIndent = 6;
            toolTipTitleItem30.Text = "RalleNia";
            superToolTip15.Items.Add(toolTipTitleItem29);
            superToolTip15.Items.Add(toolTipItem15);
            superToolTip15.Items.Add(toolTipSeparatorItem15);
            superToolTip15.Items.Add(toolTipTitleItem30);
            this.SuppliersCheckEdit.SuperTip = superToolTip15;
            this.SuppliersCheckEdit.TabIndex = 1;
            // 
            // ProductsCheckEdit
            // 
            this.ProductsCheckEdit.Location = new System.Drawing.Point(5, 49);
            this.ProductsCheckEdit.MenuManager = this.RibbonControl;
            this.ProductsCheckEdit.Name = "ProductsCheckEdit";
            this.ProductsCheckEdit.Properties.Caption = "Productos";
            this.ProductsCheckEdit.Size = new System.Drawing.Size(75, 19);
            toolTipTitleItem31.Text = "Productos";
            toolTipItem16.LeftIndent = 6;
            toolTipItem16.Text = "Seleccione esta opción para llenar el catálogo de productos del sistema con la i" +
    "nformación de los comprobantes descargados.";
            toolTipTitleItem32.LeftIndent = 6;
            toolTipTitleItem32.Text = "RalleNia";
            superToolTip16.Items.Add(toolTipTitleItem31);
            superToolTip16.Items.Add(toolTipItem16);
            superToolTip16.Items.Add(toolTipSeparatorItem16);
            superToolTip16.Items.Add(toolTipTitleItem32);
            this.ProductsCheckEdit.SuperTip = superToolTip16;
            this.ProductsCheckEdit.TabIndex = 3;
            // 
            // EmployeesCheckEdit
            // 
            this.EmployeesCheckEdit.Location = new System.Drawing.Point(86, 49);
            this.EmployeesCheckEdit.MenuManager = this.RibbonControl;
            this.EmployeesCheckEdit.Name = "EmployeesCheckEdit";
            this.EmployeesCheckEdit.Properties.Caption = "Trabajadores";
            this.EmployeesCheckEdit.Size = new System.Drawing.Size(92, 19);
            toolTipTitleItem33.Text = "Trabajadores";
            toolTipItem17.LeftIndent = 6;
            toolTipItem17.Text = "Seleccione esta opción para llenar el catálogo de trabajadores del sistema con la" +
    " información de los comprobantes descargados.";
            toolTipTitleItem34.LeftIndent = 6;
            toolTipTitleItem34.Text = "RalleNia";
            superToolTip17.Items.Add(toolTipTitleItem33);
            superToolTip17.Items.Add(toolTipItem17);
            superToolTip17.Items.Add(toolTipSeparatorItem17);
            superToolTip17.Items.Add(toolTipTitleItem34);
            this.EmployeesCheckEdit.SuperTip = superToolTip17;
            this.EmployeesCheckEdit.TabIndex = 4;
            // 
            // AdvancedNavigationPage
            // 
            this.AdvancedNavigationPage.Caption = "Avanzados";
            this.AdvancedNavigationPage.Controls.Add(this.groupControl7);
            this.AdvancedNavigationPage.Controls.Add(this.groupControl6);
            this.AdvancedNavigationPage.Name = "AdvancedNavigationPage";
            this.AdvancedNavigationPage.Size = new System.Drawing.Size(703, 196);
            toolTipTitleItem35.Text = "Avanzados";
            toolTipItem18.LeftIndent = 6;
            toolTipItem18.Text = "Opciones de optimización de búsqueda (Preconfigurado).";
            toolTipTitleItem36.LeftIndent = 6;
            toolTipTitleItem36.Text = "RalleNia";
            superToolTip18.Items.Add(toolTipTitleItem35);
            superToolTip18.Items.Add(toolTipItem18);
            superToolTip18.Items.Add(toolTipSeparatorItem18);
            superToolTip18.Items.Add(toolTipTitleItem36);
            this.AdvancedNavigationPage.SuperTip = superToolTip18;
            // 
            // groupControl7
            // 
            this.groupControl7.Controls.Add(this.labelControl8);
            this.groupControl7.Controls.Add(this.TryMounthCheckEdit);
            this.groupControl7.Controls.Add(this.PartDayReComboBoxEdit);
            this.groupControl7.Location = new System.Drawing.Point(337, 3);
            this.groupControl7.Name = "groupControl7";
            this.groupControl7.Size = new System.Drawing.Size(328, 103);
            this.groupControl7.TabIndex = 1;
            this.groupControl7.Text = "Optimización para recibidos";
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(22, 53);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(141, 13);
            this.labelControl8.TabIndex = 5;
            this.labelControl8.Text = "Número de divisiones por día:";
            // 
            // TryMounthCheckEdit
            // 
            this.TryMounthCheckEdit.Location = new System.Drawing.Point(20, 27);
            this.TryMounthCheckEdit.MenuManager = this.RibbonControl;
            this.TryMounthCheckEdit.Name = "TryMounthCheckEdit";
            this.TryMounthCheckEdit.Properties.Caption = "Intentar buscar meses completos";
            this.TryMounthCheckEdit.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Default;
            this.TryMounthCheckEdit.Size = new System.Drawing.Size(202, 19);
            toolTipTitleItem37.Text = "Buscar meses completos";
            toolTipItem19.LeftIndent = 6;
            toolTipItem19.Text = "Intentará buscar comprobantes recibidos por meses completos.";
            toolTipTitleItem38.LeftIndent = 6;
            toolTipTitleItem38.Text = "RalleNia";
            superToolTip19.Items.Add(toolTipTitleItem37);
            superToolTip19.Items.Add(toolTipItem19);
            superToolTip19.Items.Add(toolTipSeparatorItem19);
            superToolTip19.Items.Add(toolTipTitleItem38);
            this.TryMounthCheckEdit.SuperTip = superToolTip19;
            this.TryMounthCheckEdit.TabIndex = 0;
            // 
            // PartDayReComboBoxEdit
            // 
            this.PartDayReComboBoxEdit.Location = new System.Drawing.Point(169, 50);
            this.PartDayReComboBoxEdit.MenuManager = this.RibbonControl;
            this.PartDayReComboBoxEdit.Name = "PartDayReComboBoxEdit";
            this.PartDayReComboBoxEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.PartDayReComboBoxEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Default;
            this.PartDayReComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.PartDayReComboBoxEdit.Properties.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "6",
            "8",
            "12",
            "24",
            "48",
            "96"});
            this.PartDayReComboBoxEdit.Properties.NullText = "1";
            this.PartDayReComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.PartDayReComboBoxEdit.Size = new System.Drawing.Size(53, 20);
            toolTipTitleItem39.Text = "Diviones del día";
            toolTipItem20.LeftIndent = 6;
            toolTipItem20.Text = "Número de divisiones por un día.";
            toolTipTitleItem40.LeftIndent = 6;
            toolTipTitleItem40.Text = "RalleNia";
            superToolTip20.Items.Add(toolTipTitleItem39);
            superToolTip20.Items.Add(toolTipItem20);
            superToolTip20.Items.Add(toolTipSeparatorItem20);
            superToolTip20.Items.Add(toolTipTitleItem40);
            this.PartDayReComboBoxEdit.SuperTip = superToolTip20;
            this.PartDayReComboBoxEdit.TabIndex = 1;
            // 
            // groupControl6
            // 
            this.groupControl6.Controls.Add(this.labelControl7);
            this.groupControl6.Controls.Add(this.labelControl3);
            this.groupControl6.Controls.Add(this.DaysSpinEdit);
            this.groupControl6.Controls.Add(this.PartDayInComboBoxEdit);
            this.groupControl6.Location = new System.Drawing.Point(3, 3);
            this.groupControl6.Name = "groupControl6";
            this.groupControl6.Size = new System.Drawing.Size(328, 103);
            this.groupControl6.TabIndex = 0;
            this.groupControl6.Text = "Optimización para emitidos";
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(28, 55);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(141, 13);
            this.labelControl7.TabIndex = 1;
            this.labelControl7.Text = "Número de divisiones por día:";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(28, 29);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(176, 13);
            this.labelControl3.TabIndex = 2;
            this.labelControl3.Text = "Número de días de división de fecha:";
            // 
            // DaysSpinEdit
            // 
            this.DaysSpinEdit.EditValue = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.DaysSpinEdit.Location = new System.Drawing.Point(210, 26);
            this.DaysSpinEdit.MenuManager = this.RibbonControl;
            this.DaysSpinEdit.Name = "DaysSpinEdit";
            this.DaysSpinEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.DaysSpinEdit.Properties.IsFloatValue = false;
            this.DaysSpinEdit.Properties.Mask.EditMask = "N00";
            this.DaysSpinEdit.Size = new System.Drawing.Size(55, 20);
            toolTipTitleItem41.Text = "Número de Días";
            toolTipItem21.LeftIndent = 6;
            toolTipItem21.Text = "Rango de divisiones en días.";
            toolTipTitleItem42.LeftIndent = 6;
            toolTipTitleItem42.Text = "RalleNia";
            superToolTip21.Items.Add(toolTipTitleItem41);
            superToolTip21.Items.Add(toolTipItem21);
            superToolTip21.Items.Add(toolTipSeparatorItem21);
            superToolTip21.Items.Add(toolTipTitleItem42);
            this.DaysSpinEdit.SuperTip = superToolTip21;
            this.DaysSpinEdit.TabIndex = 0;
            // 
            // PartDayInComboBoxEdit
            // 
            this.PartDayInComboBoxEdit.Location = new System.Drawing.Point(210, 52);
            this.PartDayInComboBoxEdit.MenuManager = this.RibbonControl;
            this.PartDayInComboBoxEdit.Name = "PartDayInComboBoxEdit";
            this.PartDayInComboBoxEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.PartDayInComboBoxEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Default;
            this.PartDayInComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.PartDayInComboBoxEdit.Properties.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "6",
            "8",
            "12",
            "24",
            "48",
            "96"});
            this.PartDayInComboBoxEdit.Properties.NullText = "1";
            this.PartDayInComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.PartDayInComboBoxEdit.Size = new System.Drawing.Size(55, 20);
            toolTipTitleItem43.Text = "Divisiones del día";
            toolTipItem22.LeftIndent = 6;
            toolTipItem22.Text = "Número de divisiones por día.";
            toolTipTitleItem44.LeftIndent = 6;
            toolTipTitleItem44.Text = "RalleNia";
            superToolTip22.Items.Add(toolTipTitleItem43);
            superToolTip22.Items.Add(toolTipItem22);
            superToolTip22.Items.Add(toolTipSeparatorItem22);
            superToolTip22.Items.Add(toolTipTitleItem44);
            this.PartDayInComboBoxEdit.SuperTip = superToolTip22;
            this.PartDayInComboBoxEdit.TabIndex = 1;
            // 
            // panelControl6
            // 
            this.panelControl6.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl6.Controls.Add(this.CompanyLabelControl);
            this.panelControl6.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl6.Location = new System.Drawing.Point(0, 0);
            this.panelControl6.Name = "panelControl6";
            this.panelControl6.Size = new System.Drawing.Size(790, 24);
            this.panelControl6.TabIndex = 0;
            // 
            // CompanyLabelControl
            // 
            this.CompanyLabelControl.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CompanyLabelControl.Appearance.Options.UseFont = true;
            this.CompanyLabelControl.Location = new System.Drawing.Point(19, 6);
            this.CompanyLabelControl.Name = "CompanyLabelControl";
            this.CompanyLabelControl.Size = new System.Drawing.Size(207, 16);
            this.CompanyLabelControl.TabIndex = 0;
            this.CompanyLabelControl.Text = "Datos de la Empresa:   {0} - {1}";
            // 
            // GeneralRibbonPage
            // 
            this.GeneralRibbonPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ProcessPageGroup});
            this.GeneralRibbonPage.Name = "GeneralRibbonPage";
            this.GeneralRibbonPage.Text = "General";
            // 
            // ProcessPageGroup
            // 
            this.ProcessPageGroup.ItemLinks.Add(this.StartBarButtonItem);
            this.ProcessPageGroup.ItemLinks.Add(this.StopBarButtonItem);
            this.ProcessPageGroup.ItemLinks.Add(this.RetryBarButtonItem);
            this.ProcessPageGroup.Name = "ProcessPageGroup";
            this.ProcessPageGroup.Text = "Proceso";
            // 
            // StartBarButtonItem
            // 
            this.StartBarButtonItem.Caption = "Iniciar";
            this.StartBarButtonItem.Id = 9;
            this.StartBarButtonItem.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("StartBarButtonItem.ImageOptions.LargeImage")));
            this.StartBarButtonItem.Name = "StartBarButtonItem";
            this.StartBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipTitleItem45.Text = "Iniciar";
            toolTipItem23.LeftIndent = 6;
            toolTipItem23.Text = "Pulse para empezar el proceso de búsqueda, descarga e importación de comprobantes" +
    ".";
            toolTipTitleItem46.LeftIndent = 6;
            toolTipTitleItem46.Text = "RalleNia";
            superToolTip23.Items.Add(toolTipTitleItem45);
            superToolTip23.Items.Add(toolTipItem23);
            superToolTip23.Items.Add(toolTipSeparatorItem23);
            superToolTip23.Items.Add(toolTipTitleItem46);
            this.StartBarButtonItem.SuperTip = superToolTip23;
            this.StartBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.StartBarButtonItem_ItemClick);
            // 
            // StopBarButtonItem
            // 
            this.StopBarButtonItem.Caption = "Detener";
            this.StopBarButtonItem.Enabled = false;
            this.StopBarButtonItem.Id = 10;
            this.StopBarButtonItem.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("StopBarButtonItem.ImageOptions.LargeImage")));
            this.StopBarButtonItem.Name = "StopBarButtonItem";
            toolTipTitleItem47.Text = "Detener";
            toolTipItem24.LeftIndent = 6;
            toolTipItem24.Text = "Pulse para detener el proceso de búsqueda, descarga e importación de comprobantes" +
    ".";
            toolTipTitleItem48.LeftIndent = 6;
            toolTipTitleItem48.Text = "RalleNia";
            superToolTip24.Items.Add(toolTipTitleItem47);
            superToolTip24.Items.Add(toolTipItem24);
            superToolTip24.Items.Add(toolTipSeparatorItem24);
            superToolTip24.Items.Add(toolTipTitleItem48);
            this.StopBarButtonItem.SuperTip = superToolTip24;
            this.StopBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.StopBarButtonItem_ItemClick);
            // 
            // RetryBarButtonItem
            // 
            this.RetryBarButtonItem.Caption = "Reanudar";
            this.RetryBarButtonItem.Id = 11;
            this.RetryBarButtonItem.ImageOptions.LargeImage = global::LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties.Resources.StartProcess;
            this.RetryBarButtonItem.Name = "RetryBarButtonItem";
            this.RetryBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipTitleItem49.Text = "Reanudar";
            toolTipItem25.LeftIndent = 6;
            toolTipItem25.Text = "Pulse para reanudar el proceso de importación de comprobantes.";
            toolTipTitleItem50.LeftIndent = 6;
            toolTipTitleItem50.Text = "RalleNia";
            superToolTip25.Items.Add(toolTipTitleItem49);
            superToolTip25.Items.Add(toolTipItem25);
            superToolTip25.Items.Add(toolTipSeparatorItem25);
            superToolTip25.Items.Add(toolTipTitleItem50);
            this.RetryBarButtonItem.SuperTip = superToolTip25;
            this.RetryBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.RetryBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RetryBarButtonItem_ItemClick);
            // 
            // panelControl3
            // 
            this.panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelControl3.Location = new System.Drawing.Point(746, 230);
            this.panelControl3.Name = "panelControl3";
            this.panelControl3.Size = new System.Drawing.Size(44, 208);
            this.panelControl3.TabIndex = 2;
            // 
            // panelControl4
            // 
            this.panelControl4.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl4.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelControl4.Location = new System.Drawing.Point(0, 230);
            this.panelControl4.Name = "panelControl4";
            this.panelControl4.Size = new System.Drawing.Size(10, 208);
            this.panelControl4.TabIndex = 3;
            // 
            // ProgressPanelControl
            // 
            this.ProgressPanelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.ProgressPanelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ProgressPanelControl.Location = new System.Drawing.Point(10, 230);
            this.ProgressPanelControl.Name = "ProgressPanelControl";
            this.ProgressPanelControl.Size = new System.Drawing.Size(736, 208);
            this.ProgressPanelControl.TabIndex = 4;
            // 
            // ResultTimer
            // 
            this.ResultTimer.Interval = 5000;
            this.ResultTimer.Tick += new System.EventHandler(this.ResultTimer_Tick);
            // 
            // xANC210015
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(790, 599);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("xANC210015.IconOptions.Icon")));
            this.Name = "xANC210015";
            this.Text = "Descargar Comprobantes";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.xANC210015_FormClosing);
            this.Load += new System.EventHandler(this.xANC210015_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl7)).EndInit();
            this.panelControl7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ParamsNavigationPane)).EndInit();
            this.ParamsNavigationPane.ResumeLayout(false);
            this.BasicNavigationPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CancellationStatusComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.VoucherStatusComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ComplementsComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ReceivedCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InvoicesCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            this.groupControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FinalDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FinalDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InitialDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InitialDateEdit.Properties)).EndInit();
            this.XtrasNavigationPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl5)).EndInit();
            this.groupControl5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.KeepFilescheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OverwriteCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).EndInit();
            this.groupControl4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ProEmpCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientsCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProSupCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SuppliersCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProductsCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EmployeesCheckEdit.Properties)).EndInit();
            this.AdvancedNavigationPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl7)).EndInit();
            this.groupControl7.ResumeLayout(false);
            this.groupControl7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TryMounthCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PartDayReComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl6)).EndInit();
            this.groupControl6.ResumeLayout(false);
            this.groupControl6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DaysSpinEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PartDayInComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl6)).EndInit();
            this.panelControl6.ResumeLayout(false);
            this.panelControl6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProgressPanelControl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraBars.BarButtonItem StartBarButtonItem;
        private DevExpress.XtraBars.Ribbon.RibbonPage GeneralRibbonPage;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ProcessPageGroup;
        private DevExpress.XtraEditors.PanelControl ProgressPanelControl;
        private DevExpress.XtraEditors.PanelControl panelControl4;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraEditors.PanelControl panelControl7;
        private DevExpress.XtraEditors.PanelControl panelControl6;
        private DevExpress.XtraEditors.GroupControl groupControl4;
        private DevExpress.XtraEditors.ComboBoxEdit ComplementsComboBoxEdit;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.DateEdit FinalDateEdit;
        private DevExpress.XtraEditors.DateEdit InitialDateEdit;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.CheckEdit ReceivedCheckEdit;
        private DevExpress.XtraEditors.CheckEdit InvoicesCheckEdit;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.CheckEdit TryMounthCheckEdit;
        private DevExpress.XtraEditors.SpinEdit DaysSpinEdit;
        private DevExpress.XtraEditors.CheckEdit ProEmpCheckEdit;
        private DevExpress.XtraEditors.CheckEdit ProSupCheckEdit;
        private DevExpress.XtraEditors.CheckEdit ProductsCheckEdit;
        private DevExpress.XtraEditors.CheckEdit EmployeesCheckEdit;
        private DevExpress.XtraEditors.CheckEdit SuppliersCheckEdit;
        private DevExpress.XtraEditors.CheckEdit ClientsCheckEdit;
        private DevExpress.XtraEditors.LabelControl CompanyLabelControl;
        private System.Windows.Forms.Timer ResultTimer;
        private DevExpress.XtraEditors.ComboBoxEdit PartDayReComboBoxEdit;
        private DevExpress.XtraEditors.ComboBoxEdit PartDayInComboBoxEdit;
        private DevExpress.XtraEditors.CheckEdit OverwriteCheckEdit;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraBars.BarButtonItem StopBarButtonItem;
        private DevExpress.XtraEditors.CheckEdit KeepFilescheckEdit;
        private DevExpress.XtraBars.BarButtonItem RetryBarButtonItem;
        private DevExpress.XtraBars.Navigation.NavigationPane ParamsNavigationPane;
        private DevExpress.XtraBars.Navigation.NavigationPage BasicNavigationPage;
        private DevExpress.XtraBars.Navigation.NavigationPage XtrasNavigationPage;
        private DevExpress.XtraEditors.GroupControl groupControl5;
        private DevExpress.XtraBars.Navigation.NavigationPage AdvancedNavigationPage;
        private DevExpress.XtraEditors.GroupControl groupControl7;
        private DevExpress.XtraEditors.GroupControl groupControl6;
        private DevExpress.XtraEditors.LabelControl CancellationStatusLabelControl;
        private DevExpress.XtraEditors.ComboBoxEdit CancellationStatusComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.ComboBoxEdit VoucherStatusComboBoxEdit;
    }
}
