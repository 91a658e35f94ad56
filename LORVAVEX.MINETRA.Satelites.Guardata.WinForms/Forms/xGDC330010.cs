/*
 * Edits and stores two settings sets: the credentials and parameters used to reach a SOAP list
 * service, and a monitor schedule made of days, a daily time, a start and end date and an
 * automatic flag. The Load handler creates the shared business-layer object and entity, copies the
 * entity into the Web Service text boxes, and fills the Monitor tab from a local XML file. The
 * save button validates the form, rewrites that XML file, then pushes the text boxes back into the
 * entity and saves it. The two connection buttons build a Basic-auth HTTP binding from the saved
 * entity, not from unsaved text, and query the service once per document type. They depend on the
 * entity created in Load, so Load must run before any button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraSplashScreen;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.ServiceReference1_ALEN;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{

	[DesignerGenerated()]
	public partial class xGDC330010 : eBookGeneralRibbonForm
	{

		#region default code

		/// <summary>
		/// Designer constructor; the Load handler is subscribed before InitializeComponent, so it
		/// runs after every control and the event wiring below exist.
		/// </summary>
		public xGDC330010() : base()
		{
			Load += xGDC320010_Load;

			//This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		//Form overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			// The finally block makes base disposal run even if disposing the component container
			// throws.
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
			}
			finally
			{
				// The base form disposes its own ribbon, panel and image collections, which
				// InitializeComponent configures but does not create.
				base.Dispose(disposing);
			}
		}

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(xGDC330010));
            SplashScreenManager splashScreenManager1 = new SplashScreenManager(this, typeof(void), true, true);
            this.MessageSplashScreenManager = splashScreenManager1;
			this.RibbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.RibbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.GuardarBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
			this.ImageLargeCollection = new DevExpress.Utils.ImageCollection(this.components);
			this.MonitorLayoutControl = new DevExpress.XtraLayout.LayoutControl();
			this.AutomaticoCheckEdit = new DevExpress.XtraEditors.CheckEdit();
			this.EndDateDateEdit = new DevExpress.XtraEditors.DateEdit();
			this.StartDateDateEdit = new DevExpress.XtraEditors.DateEdit();
			this.HoraTimeEdit = new DevExpress.XtraEditors.TimeEdit();
			this.DiasSpinEdit = new DevExpress.XtraEditors.SpinEdit();
			this.LayoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
			this.EmptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
			this.LayoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
			this.LayoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
			this.LayoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
			this.LayoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
			this.Dias = new DevExpress.XtraLayout.LayoutControlItem();
			this.TabPane1 = new DevExpress.XtraBars.Navigation.TabPane();
			this.TabNavigationPage1 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
			this.TabNavigationPage2 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
			this.LayoutControl1 = new DevExpress.XtraLayout.LayoutControl();
			this.WindowConSimpleButton = new DevExpress.XtraEditors.SimpleButton();
			this.ConexionSimpleButton = new DevExpress.XtraEditors.SimpleButton();
			this.URLTextEdit = new DevExpress.XtraEditors.TextEdit();
			this.OptionTextEdit = new DevExpress.XtraEditors.TextEdit();
			this.SINGTextEdit = new DevExpress.XtraEditors.TextEdit();
			this.PasswordTextEdit = new DevExpress.XtraEditors.TextEdit();
			this.UserNameTextEdit = new DevExpress.XtraEditors.TextEdit();
			this.LayoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
			this.LayoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
			this.LayoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
			this.EmptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
			this.LayoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
			this.LayoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
			this.LayoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
			this.LayoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
			this.LayoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
			((System.ComponentModel.ISupportInitialize)this.RibbonControl).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.ClientPanel).BeginInit();
			this.ClientPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.GeneralSmallImageCollection).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.RepositoryItemProgressBar1).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.ImageLargeCollection).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.MonitorLayoutControl).BeginInit();
			this.MonitorLayoutControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.AutomaticoCheckEdit.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.EndDateDateEdit.Properties.CalendarTimeProperties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.EndDateDateEdit.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.StartDateDateEdit.Properties.CalendarTimeProperties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.StartDateDateEdit.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.HoraTimeEdit.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.DiasSpinEdit.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlGroup1).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.EmptySpaceItem1).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem2).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem6).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem7).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem8).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.Dias).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.TabPane1).BeginInit();
			this.TabPane1.SuspendLayout();
			this.TabNavigationPage1.SuspendLayout();
			this.TabNavigationPage2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.LayoutControl1).BeginInit();
			this.LayoutControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.URLTextEdit.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.OptionTextEdit.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.SINGTextEdit.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.PasswordTextEdit.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.UserNameTextEdit.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem3).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlGroup2).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem1).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.EmptySpaceItem2).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem4).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem5).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem9).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem11).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem12).BeginInit();
			this.SuspendLayout();
			//RibbonControl
			//
			this.RibbonControl.ApplicationButtonImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("RibbonControl.ApplicationButtonImageOptions.Image")));
			//
			//RibbonControl.ExpandCollapseItem
			//
			this.RibbonControl.ExpandCollapseItem.Id = 0;
			this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.GuardarBarButtonItem});
			this.RibbonControl.LargeImages = this.ImageLargeCollection;
			this.RibbonControl.Location = new System.Drawing.Point(0, 0);
			this.RibbonControl.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
			this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
			this.RibbonPage1});
			//
			//RibbonControl.SearchEditItem
			//
			this.RibbonControl.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			this.RibbonControl.SearchEditItem.EditWidth = 150;
			this.RibbonControl.SearchEditItem.Id = -5000;
			this.RibbonControl.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
			this.RibbonControl.Size = new System.Drawing.Size(388, 160);
			//
			//RibbonControl.Toolbar
			//
			this.RibbonControl.Toolbar.ShowCustomizeItem = false;
			//
			//ClientPanel
			//
			this.ClientPanel.Controls.Add(this.TabPane1);
			this.ClientPanel.Location = new System.Drawing.Point(0, 160);
			this.ClientPanel.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
			this.ClientPanel.Size = new System.Drawing.Size(388, 315);
			//
			//GeneralSmallImageCollection
			//
			this.GeneralSmallImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("GeneralSmallImageCollection.ImageStream")));
			this.GeneralSmallImageCollection.Images.SetKeyName(0, "exit_24_hot.png");
			this.GeneralSmallImageCollection.Images.SetKeyName(1, "user_32.png");
			this.GeneralSmallImageCollection.Images.SetKeyName(2, "win_32_hot.png");
			this.GeneralSmallImageCollection.Images.SetKeyName(3, "Help.png");
			this.GeneralSmallImageCollection.Images.SetKeyName(4, "1412975925_Revert.png");
			//
			//RibbonPage1
			//
			this.RibbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
			this.RibbonPageGroup1});
			this.RibbonPage1.Name = "RibbonPage1";
			this.RibbonPage1.Text = "Configuración";
			//
			//RibbonPageGroup1
			//
			this.RibbonPageGroup1.ItemLinks.Add(this.GuardarBarButtonItem);
			this.RibbonPageGroup1.Name = "RibbonPageGroup1";
			this.RibbonPageGroup1.Text = "Opciones";
			//
			//GuardarBarButtonItem
			//
			this.GuardarBarButtonItem.Caption = "Guardar";
			this.GuardarBarButtonItem.Id = 9;
			this.GuardarBarButtonItem.ImageOptions.LargeImageIndex = 0;
			this.GuardarBarButtonItem.Name = "GuardarBarButtonItem";
			//
			//ImageLargeCollection
			//
			this.ImageLargeCollection.ImageSize = new System.Drawing.Size(32, 32);
			this.ImageLargeCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("ImageLargeCollection.ImageStream")));
			this.ImageLargeCollection.Images.SetKeyName(0, "Ribbon_Save_32x32.png");
			//
			//MonitorLayoutControl
			//
			this.MonitorLayoutControl.Controls.Add(this.AutomaticoCheckEdit);
			this.MonitorLayoutControl.Controls.Add(this.EndDateDateEdit);
			this.MonitorLayoutControl.Controls.Add(this.StartDateDateEdit);
			this.MonitorLayoutControl.Controls.Add(this.HoraTimeEdit);
			this.MonitorLayoutControl.Controls.Add(this.DiasSpinEdit);
			this.MonitorLayoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MonitorLayoutControl.Location = new System.Drawing.Point(0, 0);
			this.MonitorLayoutControl.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MonitorLayoutControl.Name = "MonitorLayoutControl";
			this.MonitorLayoutControl.OptionsView.UseDefaultDragAndDropRendering = false;
			this.MonitorLayoutControl.Root = this.LayoutControlGroup1;
			this.MonitorLayoutControl.Size = new System.Drawing.Size(388, 281);
			this.MonitorLayoutControl.TabIndex = 0;
			this.MonitorLayoutControl.Text = "LayoutControl1";
			//
			//AutomaticoCheckEdit
			//
			this.AutomaticoCheckEdit.Location = new System.Drawing.Point(14, 92);
			this.AutomaticoCheckEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.AutomaticoCheckEdit.MenuManager = this.RibbonControl;
			this.AutomaticoCheckEdit.Name = "AutomaticoCheckEdit";
			this.AutomaticoCheckEdit.Properties.Caption = "Automático";
			this.AutomaticoCheckEdit.Size = new System.Drawing.Size(360, 20);
			this.AutomaticoCheckEdit.StyleController = this.MonitorLayoutControl;
			this.AutomaticoCheckEdit.TabIndex = 9;
			//
			//EndDateDateEdit
			//
			this.EndDateDateEdit.EditValue = null;
			this.EndDateDateEdit.Location = new System.Drawing.Point(111, 66);
			this.EndDateDateEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.EndDateDateEdit.MenuManager = this.RibbonControl;
			this.EndDateDateEdit.Name = "EndDateDateEdit";
			this.EndDateDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.EndDateDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.EndDateDateEdit.Size = new System.Drawing.Size(263, 22);
			this.EndDateDateEdit.StyleController = this.MonitorLayoutControl;
			this.EndDateDateEdit.TabIndex = 8;
			//
			//StartDateDateEdit
			//
			this.StartDateDateEdit.EditValue = null;
			this.StartDateDateEdit.Location = new System.Drawing.Point(111, 40);
			this.StartDateDateEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.StartDateDateEdit.MenuManager = this.RibbonControl;
			this.StartDateDateEdit.Name = "StartDateDateEdit";
			this.StartDateDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.StartDateDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.StartDateDateEdit.Size = new System.Drawing.Size(263, 22);
			this.StartDateDateEdit.StyleController = this.MonitorLayoutControl;
			this.StartDateDateEdit.TabIndex = 7;
			//
			//HoraTimeEdit
			//
			this.HoraTimeEdit.EditValue = new DateTime(2018, 12, 18, 0, 0, 0, 0);
			this.HoraTimeEdit.Location = new System.Drawing.Point(111, 14);
			this.HoraTimeEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.HoraTimeEdit.MenuManager = this.RibbonControl;
			this.HoraTimeEdit.Name = "HoraTimeEdit";
			this.HoraTimeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.HoraTimeEdit.Size = new System.Drawing.Size(263, 22);
			this.HoraTimeEdit.StyleController = this.MonitorLayoutControl;
			this.HoraTimeEdit.TabIndex = 6;
			//
			//DiasSpinEdit
			//
			this.DiasSpinEdit.EditValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.DiasSpinEdit.Location = new System.Drawing.Point(111, 116);
			this.DiasSpinEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.DiasSpinEdit.MenuManager = this.RibbonControl;
			this.DiasSpinEdit.Name = "DiasSpinEdit";
			this.DiasSpinEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.DiasSpinEdit.Properties.DisplayFormat.FormatString = "C";
			this.DiasSpinEdit.Properties.IsFloatValue = false;
			this.DiasSpinEdit.Properties.Mask.EditMask = "N00";
			this.DiasSpinEdit.Size = new System.Drawing.Size(263, 22);
			this.DiasSpinEdit.StyleController = this.MonitorLayoutControl;
			this.DiasSpinEdit.TabIndex = 4;
			//
			//LayoutControlGroup1
			//
			this.LayoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
			this.LayoutControlGroup1.GroupBordersVisible = false;
			this.LayoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
			this.EmptySpaceItem1,
			this.LayoutControlItem2,
			this.LayoutControlItem6,
			this.LayoutControlItem7,
			this.LayoutControlItem8,
			this.Dias});
			this.LayoutControlGroup1.Name = "LayoutControlGroup1";
			this.LayoutControlGroup1.Size = new System.Drawing.Size(388, 281);
			this.LayoutControlGroup1.TextVisible = false;
			//
			//EmptySpaceItem1
			//
			this.EmptySpaceItem1.AllowHotTrack = false;
			this.EmptySpaceItem1.Location = new System.Drawing.Point(0, 128);
			this.EmptySpaceItem1.Name = "EmptySpaceItem1";
			this.EmptySpaceItem1.Size = new System.Drawing.Size(364, 129);
			this.EmptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
			//
			//LayoutControlItem2
			//
			this.LayoutControlItem2.Control = this.HoraTimeEdit;
			this.LayoutControlItem2.Location = new System.Drawing.Point(0, 0);
			this.LayoutControlItem2.Name = "LayoutControlItem2";
			this.LayoutControlItem2.Size = new System.Drawing.Size(364, 26);
			this.LayoutControlItem2.Text = "Hora diaria";
			this.LayoutControlItem2.TextSize = new System.Drawing.Size(94, 16);
			this.LayoutControlItem2.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.OnlyInCustomization;
			//
			//LayoutControlItem6
			//
			this.LayoutControlItem6.Control = this.StartDateDateEdit;
			this.LayoutControlItem6.Location = new System.Drawing.Point(0, 26);
			this.LayoutControlItem6.Name = "LayoutControlItem6";
			this.LayoutControlItem6.Size = new System.Drawing.Size(364, 26);
			this.LayoutControlItem6.Text = "Fecha Inicial";
			this.LayoutControlItem6.TextSize = new System.Drawing.Size(94, 16);
			//
			//LayoutControlItem7
			//
			this.LayoutControlItem7.Control = this.EndDateDateEdit;
			this.LayoutControlItem7.Location = new System.Drawing.Point(0, 52);
			this.LayoutControlItem7.Name = "LayoutControlItem7";
			this.LayoutControlItem7.Size = new System.Drawing.Size(364, 26);
			this.LayoutControlItem7.Text = "Fecha Final";
			this.LayoutControlItem7.TextSize = new System.Drawing.Size(94, 16);
			//
			//LayoutControlItem8
			//
			this.LayoutControlItem8.Control = this.AutomaticoCheckEdit;
			this.LayoutControlItem8.Location = new System.Drawing.Point(0, 78);
			this.LayoutControlItem8.Name = "LayoutControlItem8";
			this.LayoutControlItem8.Size = new System.Drawing.Size(364, 24);
			this.LayoutControlItem8.TextSize = new System.Drawing.Size(0, 0);
			this.LayoutControlItem8.TextVisible = false;
			//
			//Dias
			//
			this.Dias.Control = this.DiasSpinEdit;
			this.Dias.Enabled = false;
			this.Dias.Location = new System.Drawing.Point(0, 102);
			this.Dias.Name = "Dias";
			this.Dias.Size = new System.Drawing.Size(364, 26);
            this.Dias.Text = "Dias a verificar: ";
			this.Dias.TextSize = new System.Drawing.Size(94, 16);
			//
			//TabPane1
			//
			this.TabPane1.Controls.Add(this.TabNavigationPage1);
			this.TabPane1.Controls.Add(this.TabNavigationPage2);
			this.TabPane1.Cursor = System.Windows.Forms.Cursors.Default;
			this.TabPane1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TabPane1.Location = new System.Drawing.Point(0, 0);
			this.TabPane1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.TabPane1.Name = "TabPane1";
			this.TabPane1.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
			this.TabNavigationPage2,
			this.TabNavigationPage1});
			this.TabPane1.RegularSize = new System.Drawing.Size(388, 315);
			this.TabPane1.SelectedPage = this.TabNavigationPage2;
			this.TabPane1.Size = new System.Drawing.Size(388, 315);
			this.TabPane1.TabIndex = 1;
			this.TabPane1.Text = "Monitor";
			//
			//TabNavigationPage1
			//
			this.TabNavigationPage1.Caption = "Monitor";
			this.TabNavigationPage1.Controls.Add(this.MonitorLayoutControl);
			this.TabNavigationPage1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.TabNavigationPage1.Name = "TabNavigationPage1";
			this.TabNavigationPage1.Size = new System.Drawing.Size(388, 281);
			//
			//TabNavigationPage2
			//
			this.TabNavigationPage2.Caption = "Web Service";
			this.TabNavigationPage2.Controls.Add(this.LayoutControl1);
			this.TabNavigationPage2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.TabNavigationPage2.Name = "TabNavigationPage2";
			this.TabNavigationPage2.Size = new System.Drawing.Size(388, 282);
			//
			//LayoutControl1
			//
			this.LayoutControl1.Controls.Add(this.WindowConSimpleButton);
			this.LayoutControl1.Controls.Add(this.ConexionSimpleButton);
			this.LayoutControl1.Controls.Add(this.URLTextEdit);
			this.LayoutControl1.Controls.Add(this.OptionTextEdit);
			this.LayoutControl1.Controls.Add(this.SINGTextEdit);
			this.LayoutControl1.Controls.Add(this.PasswordTextEdit);
			this.LayoutControl1.Controls.Add(this.UserNameTextEdit);
			this.LayoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LayoutControl1.HiddenItems.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
			this.LayoutControlItem3});
			this.LayoutControl1.Location = new System.Drawing.Point(0, 0);
			this.LayoutControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.LayoutControl1.Name = "LayoutControl1";
			this.LayoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(347, 101, 650, 400);
			this.LayoutControl1.OptionsView.UseDefaultDragAndDropRendering = false;
			this.LayoutControl1.Root = this.LayoutControlGroup2;
			this.LayoutControl1.Size = new System.Drawing.Size(388, 282);
			this.LayoutControl1.TabIndex = 0;
			this.LayoutControl1.Text = "LayoutControl1";
			//
			//WindowConSimpleButton
			//
			this.WindowConSimpleButton.Location = new System.Drawing.Point(14, 118);
			this.WindowConSimpleButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.WindowConSimpleButton.Name = "WindowConSimpleButton";
			this.WindowConSimpleButton.Size = new System.Drawing.Size(360, 27);
			this.WindowConSimpleButton.StyleController = this.LayoutControl1;
			this.WindowConSimpleButton.TabIndex = 11;
			this.WindowConSimpleButton.Text = "Conectar Via Referencia";
			this.WindowConSimpleButton.Visible = false;
			//
			//ConexionSimpleButton
			//
			this.ConexionSimpleButton.Location = new System.Drawing.Point(14, 149);
			this.ConexionSimpleButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.ConexionSimpleButton.Name = "ConexionSimpleButton";
			this.ConexionSimpleButton.Size = new System.Drawing.Size(360, 27);
			this.ConexionSimpleButton.StyleController = this.LayoutControl1;
			this.ConexionSimpleButton.TabIndex = 10;
			this.ConexionSimpleButton.Text = "Conectar Via Servicio";
			//
			//URLTextEdit
			//
			this.URLTextEdit.Location = new System.Drawing.Point(80, 14);
			this.URLTextEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.URLTextEdit.MenuManager = this.RibbonControl;
			this.URLTextEdit.Name = "URLTextEdit";
			this.URLTextEdit.Size = new System.Drawing.Size(294, 22);
			this.URLTextEdit.StyleController = this.LayoutControl1;
			this.URLTextEdit.TabIndex = 8;
			//
			//OptionTextEdit
			//
			this.OptionTextEdit.Location = new System.Drawing.Point(80, 92);
			this.OptionTextEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.OptionTextEdit.MenuManager = this.RibbonControl;
			this.OptionTextEdit.Name = "OptionTextEdit";
			this.OptionTextEdit.Size = new System.Drawing.Size(294, 22);
			this.OptionTextEdit.StyleController = this.LayoutControl1;
			this.OptionTextEdit.TabIndex = 7;
			//
			//SINGTextEdit
			//
			this.SINGTextEdit.Location = new System.Drawing.Point(80, 66);
			this.SINGTextEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.SINGTextEdit.MenuManager = this.RibbonControl;
			this.SINGTextEdit.Name = "SINGTextEdit";
			this.SINGTextEdit.Size = new System.Drawing.Size(294, 22);
			this.SINGTextEdit.StyleController = this.LayoutControl1;
			this.SINGTextEdit.TabIndex = 6;
			//
			//PasswordTextEdit
			//
			this.PasswordTextEdit.Location = new System.Drawing.Point(97, 74);
			this.PasswordTextEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.PasswordTextEdit.MenuManager = this.RibbonControl;
			this.PasswordTextEdit.Name = "PasswordTextEdit";
			this.PasswordTextEdit.Size = new System.Drawing.Size(278, 22);
			this.PasswordTextEdit.StyleController = this.LayoutControl1;
			this.PasswordTextEdit.TabIndex = 5;
			//
			//UserNameTextEdit
			//
			this.UserNameTextEdit.Location = new System.Drawing.Point(80, 40);
			this.UserNameTextEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.UserNameTextEdit.MenuManager = this.RibbonControl;
			this.UserNameTextEdit.Name = "UserNameTextEdit";
			this.UserNameTextEdit.Size = new System.Drawing.Size(294, 22);
			this.UserNameTextEdit.StyleController = this.LayoutControl1;
			this.UserNameTextEdit.TabIndex = 4;
			//
			//LayoutControlItem3
			//
			this.LayoutControlItem3.AppearanceItemCaption.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold);
			this.LayoutControlItem3.AppearanceItemCaption.ForeColor = System.Drawing.Color.Red;
			this.LayoutControlItem3.AppearanceItemCaption.Options.UseFont = true;
			this.LayoutControlItem3.AppearanceItemCaption.Options.UseForeColor = true;
			this.LayoutControlItem3.Control = this.PasswordTextEdit;
			this.LayoutControlItem3.Location = new System.Drawing.Point(0, 48);
			this.LayoutControlItem3.Name = "LayoutControlItem3";
			this.LayoutControlItem3.Size = new System.Drawing.Size(313, 24);
			this.LayoutControlItem3.Text = "Contraseña:";
			this.LayoutControlItem3.TextSize = new System.Drawing.Size(79, 16);
			//
			//LayoutControlGroup2
			//
			this.LayoutControlGroup2.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
			this.LayoutControlGroup2.GroupBordersVisible = false;
			this.LayoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
			this.LayoutControlItem1,
			this.EmptySpaceItem2,
			this.LayoutControlItem4,
			this.LayoutControlItem5,
			this.LayoutControlItem9,
			this.LayoutControlItem11,
			this.LayoutControlItem12});
			this.LayoutControlGroup2.Name = "Root";
			this.LayoutControlGroup2.Size = new System.Drawing.Size(388, 282);
			this.LayoutControlGroup2.TextVisible = false;
			//
			//LayoutControlItem1
			//
			this.LayoutControlItem1.AppearanceItemCaption.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold);
			this.LayoutControlItem1.AppearanceItemCaption.ForeColor = System.Drawing.Color.Red;
			this.LayoutControlItem1.AppearanceItemCaption.Options.UseFont = true;
			this.LayoutControlItem1.AppearanceItemCaption.Options.UseForeColor = true;
			this.LayoutControlItem1.Control = this.UserNameTextEdit;
			this.LayoutControlItem1.Location = new System.Drawing.Point(0, 26);
			this.LayoutControlItem1.Name = "LayoutControlItem1";
			this.LayoutControlItem1.Size = new System.Drawing.Size(364, 26);
			this.LayoutControlItem1.Text = "Usuario:";
			this.LayoutControlItem1.TextSize = new System.Drawing.Size(63, 17);
			//
			//EmptySpaceItem2
			//
			this.EmptySpaceItem2.AllowHotTrack = false;
			this.EmptySpaceItem2.Location = new System.Drawing.Point(0, 166);
			this.EmptySpaceItem2.Name = "EmptySpaceItem2";
			this.EmptySpaceItem2.Size = new System.Drawing.Size(364, 92);
			this.EmptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
			//
			//LayoutControlItem4
			//
			this.LayoutControlItem4.AppearanceItemCaption.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold);
			this.LayoutControlItem4.AppearanceItemCaption.ForeColor = System.Drawing.Color.Red;
			this.LayoutControlItem4.AppearanceItemCaption.Options.UseFont = true;
			this.LayoutControlItem4.AppearanceItemCaption.Options.UseForeColor = true;
			this.LayoutControlItem4.Control = this.SINGTextEdit;
			this.LayoutControlItem4.Location = new System.Drawing.Point(0, 52);
			this.LayoutControlItem4.Name = "LayoutControlItem4";
			this.LayoutControlItem4.Size = new System.Drawing.Size(364, 26);
			this.LayoutControlItem4.Text = "SING:";
			this.LayoutControlItem4.TextSize = new System.Drawing.Size(63, 17);
			//
			//LayoutControlItem5
			//
			this.LayoutControlItem5.AppearanceItemCaption.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold);
			this.LayoutControlItem5.AppearanceItemCaption.ForeColor = System.Drawing.Color.Red;
			this.LayoutControlItem5.AppearanceItemCaption.Options.UseFont = true;
			this.LayoutControlItem5.AppearanceItemCaption.Options.UseForeColor = true;
			this.LayoutControlItem5.Control = this.OptionTextEdit;
			this.LayoutControlItem5.Location = new System.Drawing.Point(0, 78);
			this.LayoutControlItem5.Name = "LayoutControlItem5";
			this.LayoutControlItem5.Size = new System.Drawing.Size(364, 26);
			this.LayoutControlItem5.Text = "OPTION:";
			this.LayoutControlItem5.TextSize = new System.Drawing.Size(63, 17);
			//
			//LayoutControlItem9
			//
			this.LayoutControlItem9.AppearanceItemCaption.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold);
			this.LayoutControlItem9.AppearanceItemCaption.ForeColor = System.Drawing.Color.Red;
			this.LayoutControlItem9.AppearanceItemCaption.Options.UseFont = true;
			this.LayoutControlItem9.AppearanceItemCaption.Options.UseForeColor = true;
			this.LayoutControlItem9.Control = this.URLTextEdit;
			this.LayoutControlItem9.Location = new System.Drawing.Point(0, 0);
			this.LayoutControlItem9.Name = "LayoutControlItem9";
			this.LayoutControlItem9.Size = new System.Drawing.Size(364, 26);
			this.LayoutControlItem9.Text = "URL";
			this.LayoutControlItem9.TextSize = new System.Drawing.Size(63, 17);
			//
			//LayoutControlItem11
			//
			this.LayoutControlItem11.Control = this.ConexionSimpleButton;
			this.LayoutControlItem11.CustomizationFormText = "Servicio";
			this.LayoutControlItem11.Location = new System.Drawing.Point(0, 135);
			this.LayoutControlItem11.Name = "LayoutControlItem11";
			this.LayoutControlItem11.Size = new System.Drawing.Size(364, 31);
			this.LayoutControlItem11.TextSize = new System.Drawing.Size(0, 0);
			this.LayoutControlItem11.TextVisible = false;
            this.LayoutControlItem11.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
			//
			//LayoutControlItem12
			//
			this.LayoutControlItem12.Control = this.WindowConSimpleButton;
			this.LayoutControlItem12.CustomizationFormText = "Referencia";
			this.LayoutControlItem12.Location = new System.Drawing.Point(0, 104);
			this.LayoutControlItem12.Name = "LayoutControlItem12";
			this.LayoutControlItem12.Size = new System.Drawing.Size(364, 31);
			this.LayoutControlItem12.TextSize = new System.Drawing.Size(0, 0);
			this.LayoutControlItem12.TextVisible = false;
			this.LayoutControlItem12.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
			//
			//xGDC330010
			//
			splashScreenManager1.ClosingDelay = 500;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7.0f, 16.0f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(388, 512);
			this.DescripcionFormulario = "Formulario que permite realizar la configuración del enlace al webservice de Ale" + "n.";
			this.FechaCreacionFormulario = new DateTime(2019, 5, 15, 18, 3, 26, 0);
			this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("xGDC330010.IconOptions.Icon")));
			this.IsMdiContainer = true;
			this.KeyPreview = true;
			this.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
			this.Name = "xGDC330010";
			this.ProgramadorAutor = "Ing. Carlos Ejemplo Ruiz";
			this.Text = "xGDC120010";
			this.Controls.SetChildIndex(this.RibbonControl, 0);
			this.Controls.SetChildIndex(this.ClientPanel, 0);
			((System.ComponentModel.ISupportInitialize)this.RibbonControl).EndInit();
			((System.ComponentModel.ISupportInitialize)this.ClientPanel).EndInit();
			this.ClientPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.GeneralSmallImageCollection).EndInit();
			((System.ComponentModel.ISupportInitialize)this.RepositoryItemProgressBar1).EndInit();
			((System.ComponentModel.ISupportInitialize)this.ImageLargeCollection).EndInit();
			((System.ComponentModel.ISupportInitialize)this.MonitorLayoutControl).EndInit();
			this.MonitorLayoutControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.AutomaticoCheckEdit.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.EndDateDateEdit.Properties.CalendarTimeProperties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.EndDateDateEdit.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.StartDateDateEdit.Properties.CalendarTimeProperties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.StartDateDateEdit.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.HoraTimeEdit.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.DiasSpinEdit.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlGroup1).EndInit();
			((System.ComponentModel.ISupportInitialize)this.EmptySpaceItem1).EndInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem2).EndInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem6).EndInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem7).EndInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem8).EndInit();
			((System.ComponentModel.ISupportInitialize)this.Dias).EndInit();
			((System.ComponentModel.ISupportInitialize)this.TabPane1).EndInit();
			this.TabPane1.ResumeLayout(false);
			this.TabNavigationPage1.ResumeLayout(false);
			this.TabNavigationPage2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.LayoutControl1).EndInit();
			this.LayoutControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.URLTextEdit.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.OptionTextEdit.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.SINGTextEdit.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.PasswordTextEdit.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.UserNameTextEdit.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem3).EndInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlGroup2).EndInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem1).EndInit();
			((System.ComponentModel.ISupportInitialize)this.EmptySpaceItem2).EndInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem4).EndInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem5).EndInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem9).EndInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem11).EndInit();
			((System.ComponentModel.ISupportInitialize)this.LayoutControlItem12).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private DevExpress.XtraBars.BarButtonItem _GuardarBarButtonItem;

		/// <summary>
		/// Each property of this kind holds a designer control. Setters that carry a handler detach
		/// it from the old instance and attach it to the new one, so the single assignment in
		/// InitializeComponent wires the event exactly once.
		/// </summary>
		internal virtual DevExpress.XtraBars.BarButtonItem GuardarBarButtonItem
		{
			get
			{
				return _GuardarBarButtonItem;
			}
			// Synchronized locks on the form instance for the whole setter, so swapping the
			// control and moving the handler are not interleaved.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Holds one delegate instance so the -= on the old item removes the same handler
				// that += added.
				DevExpress.XtraBars.ItemClickEventHandler obj = GuardarBarButtonItem_ItemClick;
				if (_GuardarBarButtonItem != null)
				{
					_GuardarBarButtonItem.ItemClick -= obj;
				}

				// Assigning null only detaches the handler; the null checks skip both event
				// operations in that case.
				_GuardarBarButtonItem = value;
				if (_GuardarBarButtonItem != null)
				{
					_GuardarBarButtonItem.ItemClick += obj;
				}
			}
		}

		private DevExpress.Utils.ImageCollection _ImageLargeCollection;

		internal virtual DevExpress.Utils.ImageCollection ImageLargeCollection
		{
			get
			{
				return _ImageLargeCollection;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ImageLargeCollection = value;
			}
		}

		private DevExpress.XtraBars.Ribbon.RibbonPage _RibbonPage1;

		internal virtual DevExpress.XtraBars.Ribbon.RibbonPage RibbonPage1
		{
			get
			{
				return _RibbonPage1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_RibbonPage1 = value;
			}
		}

		private DevExpress.XtraBars.Ribbon.RibbonPageGroup _RibbonPageGroup1;

		internal virtual DevExpress.XtraBars.Ribbon.RibbonPageGroup RibbonPageGroup1
		{
			get
			{
				return _RibbonPageGroup1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_RibbonPageGroup1 = value;
			}
		}

		private DevExpress.XtraLayout.LayoutControl _MonitorLayoutControl;

		internal virtual DevExpress.XtraLayout.LayoutControl MonitorLayoutControl
		{
			get
			{
				return _MonitorLayoutControl;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_MonitorLayoutControl = value;
			}
		}

		private DevExpress.XtraEditors.SpinEdit _DiasSpinEdit;

		internal virtual DevExpress.XtraEditors.SpinEdit DiasSpinEdit
		{
			get
			{
				return _DiasSpinEdit;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_DiasSpinEdit = value;
			}
		}

		private DevExpress.XtraLayout.LayoutControlGroup _LayoutControlGroup1;

		internal virtual DevExpress.XtraLayout.LayoutControlGroup LayoutControlGroup1
		{
			get
			{
				return _LayoutControlGroup1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LayoutControlGroup1 = value;
			}
		}

		private DevExpress.XtraLayout.LayoutControlItem _Dias;

		internal virtual DevExpress.XtraLayout.LayoutControlItem Dias
		{
			get
			{
				return _Dias;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Dias = value;
			}
		}

		private DevExpress.XtraLayout.EmptySpaceItem _EmptySpaceItem1;

		internal virtual DevExpress.XtraLayout.EmptySpaceItem EmptySpaceItem1
		{
			get
			{
				return _EmptySpaceItem1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_EmptySpaceItem1 = value;
			}
		}

		private DevExpress.XtraEditors.TimeEdit _HoraTimeEdit;

		internal virtual DevExpress.XtraEditors.TimeEdit HoraTimeEdit
		{
			get
			{
				return _HoraTimeEdit;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_HoraTimeEdit = value;
			}
		}

		private DevExpress.XtraLayout.LayoutControlItem _LayoutControlItem2;

		internal virtual DevExpress.XtraLayout.LayoutControlItem LayoutControlItem2
		{
			get
			{
				return _LayoutControlItem2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LayoutControlItem2 = value;
			}
		}

		private DevExpress.XtraBars.Navigation.TabPane _TabPane1;

		internal virtual DevExpress.XtraBars.Navigation.TabPane TabPane1
		{
			get
			{
				return _TabPane1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TabPane1 = value;
			}
		}

		private DevExpress.XtraBars.Navigation.TabNavigationPage _TabNavigationPage1;

		internal virtual DevExpress.XtraBars.Navigation.TabNavigationPage TabNavigationPage1
		{
			get
			{
				return _TabNavigationPage1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TabNavigationPage1 = value;
			}
		}

		private DevExpress.XtraBars.Navigation.TabNavigationPage _TabNavigationPage2;

		internal virtual DevExpress.XtraBars.Navigation.TabNavigationPage TabNavigationPage2
		{
			get
			{
				return _TabNavigationPage2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TabNavigationPage2 = value;
			}
		}

		private DevExpress.XtraLayout.LayoutControl _LayoutControl1;

		internal virtual DevExpress.XtraLayout.LayoutControl LayoutControl1
		{
			get
			{
				return _LayoutControl1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LayoutControl1 = value;
			}
		}

		private DevExpress.XtraEditors.TextEdit _OptionTextEdit;

		internal virtual DevExpress.XtraEditors.TextEdit OptionTextEdit
		{
			get
			{
				return _OptionTextEdit;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_OptionTextEdit = value;
			}
		}

		private DevExpress.XtraEditors.TextEdit _SINGTextEdit;

		internal virtual DevExpress.XtraEditors.TextEdit SINGTextEdit
		{
			get
			{
				return _SINGTextEdit;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_SINGTextEdit = value;
			}
		}

		private DevExpress.XtraEditors.TextEdit _PasswordTextEdit;

		internal virtual DevExpress.XtraEditors.TextEdit PasswordTextEdit
		{
			get
			{
				return _PasswordTextEdit;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_PasswordTextEdit = value;
			}
		}

		private DevExpress.XtraEditors.TextEdit _UserNameTextEdit;

		internal virtual DevExpress.XtraEditors.TextEdit UserNameTextEdit
		{
			get
			{
				return _UserNameTextEdit;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_UserNameTextEdit = value;
			}
		}

		private DevExpress.XtraLayout.LayoutControlGroup _LayoutControlGroup2;

		internal virtual DevExpress.XtraLayout.LayoutControlGroup LayoutControlGroup2
		{
			get
			{
				return _LayoutControlGroup2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LayoutControlGroup2 = value;
			}
		}

		private DevExpress.XtraLayout.LayoutControlItem _LayoutControlItem1;

		internal virtual DevExpress.XtraLayout.LayoutControlItem LayoutControlItem1
		{
			get
			{
				return _LayoutControlItem1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LayoutControlItem1 = value;
			}
		}

		private DevExpress.XtraLayout.EmptySpaceItem _EmptySpaceItem2;

		internal virtual DevExpress.XtraLayout.EmptySpaceItem EmptySpaceItem2
		{
			get
			{
				return _EmptySpaceItem2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_EmptySpaceItem2 = value;
			}
		}

		private DevExpress.XtraLayout.LayoutControlItem _LayoutControlItem3;

		internal virtual DevExpress.XtraLayout.LayoutControlItem LayoutControlItem3
		{
			get
			{
				return _LayoutControlItem3;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LayoutControlItem3 = value;
			}
		}

		private DevExpress.XtraLayout.LayoutControlItem _LayoutControlItem4;

		internal virtual DevExpress.XtraLayout.LayoutControlItem LayoutControlItem4
		{
			get
			{
				return _LayoutControlItem4;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LayoutControlItem4 = value;
			}
		}

		private DevExpress.XtraLayout.LayoutControlItem _LayoutControlItem5;

		internal virtual DevExpress.XtraLayout.LayoutControlItem LayoutControlItem5
		{
			get
			{
				return _LayoutControlItem5;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LayoutControlItem5 = value;
			}
		}

		private DevExpress.XtraEditors.DateEdit _EndDateDateEdit;

		internal virtual DevExpress.XtraEditors.DateEdit EndDateDateEdit
		{
			get
			{
				return _EndDateDateEdit;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_EndDateDateEdit = value;
			}
		}

		private DevExpress.XtraEditors.DateEdit _StartDateDateEdit;

		internal virtual DevExpress.XtraEditors.DateEdit StartDateDateEdit
		{
			get
			{
				return _StartDateDateEdit;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_StartDateDateEdit = value;
			}
		}

		private DevExpress.XtraLayout.LayoutControlItem _LayoutControlItem6;

		internal virtual DevExpress.XtraLayout.LayoutControlItem LayoutControlItem6
		{
			get
			{
				return _LayoutControlItem6;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LayoutControlItem6 = value;
			}
		}

		private DevExpress.XtraLayout.LayoutControlItem _LayoutControlItem7;

		internal virtual DevExpress.XtraLayout.LayoutControlItem LayoutControlItem7
		{
			get
			{
				return _LayoutControlItem7;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LayoutControlItem7 = value;
			}
		}

		private DevExpress.XtraEditors.CheckEdit _AutomaticoCheckEdit;

		internal virtual DevExpress.XtraEditors.CheckEdit AutomaticoCheckEdit
		{
			get
			{
				return _AutomaticoCheckEdit;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Changes to the automatic flag route through AutomaticoCheckEdit_CheckedChanged,
				// which enables or disables the date and days editors.
				EventHandler obj = AutomaticoCheckEdit_CheckedChanged;
				if (_AutomaticoCheckEdit != null)
				{
					_AutomaticoCheckEdit.CheckedChanged -= obj;
				}

				_AutomaticoCheckEdit = value;
				if (_AutomaticoCheckEdit != null)
				{
					_AutomaticoCheckEdit.CheckedChanged += obj;
				}
			}
		}

		private DevExpress.XtraLayout.LayoutControlItem _LayoutControlItem8;

		internal virtual DevExpress.XtraLayout.LayoutControlItem LayoutControlItem8
		{
			get
			{
				return _LayoutControlItem8;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LayoutControlItem8 = value;
			}
		}

		private DevExpress.XtraEditors.TextEdit _URLTextEdit;

		internal virtual DevExpress.XtraEditors.TextEdit URLTextEdit
		{
			get
			{
				return _URLTextEdit;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_URLTextEdit = value;
			}
		}

		private DevExpress.XtraLayout.LayoutControlItem _LayoutControlItem9;

		internal virtual DevExpress.XtraLayout.LayoutControlItem LayoutControlItem9
		{
			get
			{
				return _LayoutControlItem9;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LayoutControlItem9 = value;
			}
		}

		/// <summary>
		/// Shows and closes the wait form around the connection tests. InitializeComponent creates
		/// it with a 500 ms closing delay.
		/// </summary>
		private SplashScreenManager _MessageSplashScreenManager;

		internal virtual SplashScreenManager MessageSplashScreenManager
		{
			get
			{
				return _MessageSplashScreenManager;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_MessageSplashScreenManager = value;
			}
		}

		private DevExpress.XtraEditors.SimpleButton _ConexionSimpleButton;

		internal virtual DevExpress.XtraEditors.SimpleButton ConexionSimpleButton
		{
			get
			{
				return _ConexionSimpleButton;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// This handler runs the ChannelFactory test. In InitializeComponent its layout
				// item is set to Never visible, so the button only runs if the layout is changed.
				EventHandler obj = ConexionSimpleButton_Click;
				if (_ConexionSimpleButton != null)
				{
					_ConexionSimpleButton.Click -= obj;
				}

				_ConexionSimpleButton = value;
				if (_ConexionSimpleButton != null)
				{
					_ConexionSimpleButton.Click += obj;
				}
			}
		}

		private DevExpress.XtraLayout.LayoutControlItem _LayoutControlItem11;

		internal virtual DevExpress.XtraLayout.LayoutControlItem LayoutControlItem11
		{
			get
			{
				return _LayoutControlItem11;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LayoutControlItem11 = value;
			}
		}

		private DevExpress.XtraEditors.SimpleButton _WindowConSimpleButton;

		internal virtual DevExpress.XtraEditors.SimpleButton WindowConSimpleButton
		{
			get
			{
				return _WindowConSimpleButton;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// This handler runs the generated-client test. Both the button and its layout item
				// are hidden in InitializeComponent.
				EventHandler obj = WindowConSimpleButton_Click;
				if (_WindowConSimpleButton != null)
				{
					_WindowConSimpleButton.Click -= obj;
				}

				_WindowConSimpleButton = value;
				if (_WindowConSimpleButton != null)
				{
					_WindowConSimpleButton.Click += obj;
				}
			}
		}

		private DevExpress.XtraLayout.LayoutControlItem _LayoutControlItem12;

		internal virtual DevExpress.XtraLayout.LayoutControlItem LayoutControlItem12
		{
			get
			{
				return _LayoutControlItem12;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LayoutControlItem12 = value;
			}
		}
		#endregion

		#region project code

		/// <summary>
		/// A relative path, so the file resolves against the process's current working directory,
		/// not the executable's folder.
		/// </summary>
		private const string FileName = "MonitorWebServiceAlen.xml";
		/// <summary>
		/// Created in Load and reused by SaveEntityObject for the Save call.
		/// </summary>
		CLS_gConfiguracionWS_BAL gConfiguracionWSBAL;
		/// <summary>
		/// The loaded configuration entity. SaveEntityObject updates it in place and both
		/// connection handlers read URL and credentials from it; it stays null if the business
		/// layer returns none.
		/// </summary>
		CLS_gConfiguracionWS_Info gConfiguracionWSInfo;
		/// <summary>
		/// Load handler. It fills the Web Service tab from the stored entity, then the Monitor tab
		/// from the XML file, or defaults both dates to now when the file is absent.
		/// </summary>
		private void xGDC320010_Load(object sender, EventArgs e)
		{
			gConfiguracionWSBAL = new CLS_gConfiguracionWS_BAL();
			// A null result leaves the text boxes empty, and later makes SaveEntityObject return
			// 0.
			gConfiguracionWSInfo = gConfiguracionWSBAL.GetEntityObject();
			if (gConfiguracionWSInfo != null)
			{
				var gConfiguracionLocal = gConfiguracionWSInfo;
				URLTextEdit.Text = gConfiguracionLocal.URL;
				UserNameTextEdit.Text = gConfiguracionLocal.UserName;
				PasswordTextEdit.Text = gConfiguracionLocal.Password;
				SINGTextEdit.Text = gConfiguracionLocal.wsSing;
				OptionTextEdit.Text = gConfiguracionLocal.wsOption;
			}

			// The file read here is the one the save button writes. Its Monitor/Configuracion
			// layout becomes a DataSet table whose columns are Dias, Hora, FechaInicio, FechaFin
			// and Automatico.
			if (System.IO.File.Exists(FileName))
			{
				var dsXML = new DataSet();
				dsXML.ReadXml(FileName);
				// Only the first row of the first table is used, matching the single Configuracion
				// element the save writes.
				if (dsXML.Tables != null & dsXML.Tables[0].Rows.Count > 0)
				{
					// Dates and times are parsed with the current culture, the same culture the
					// save used to format them, so both steps have to run under the same regional
					// settings.
					DiasSpinEdit.EditValue = int.Parse(dsXML.Tables[0].Rows[0]["Dias"].ToString());
					HoraTimeEdit.EditValue = DateTime.Parse(dsXML.Tables[0].Rows[0]["Hora"].ToString());
					StartDateDateEdit.EditValue = DateTime.Parse(dsXML.Tables[0].Rows[0]["FechaInicio"].ToString());
					EndDateDateEdit.EditValue = DateTime.Parse(dsXML.Tables[0].Rows[0]["FechaFin"].ToString());
					// Automatico was written as a Boolean's ToString, so "True" or "False"
					// converts back here.
					AutomaticoCheckEdit.EditValue = Convert.ToBoolean(dsXML.Tables[0].Rows[0]["Automatico"].ToString());
				}
			}
			else
			{
				// Without a saved file only the dates get defaults; days keeps the designer's 0
				// and the time keeps its designer value.
				StartDateDateEdit.EditValue = DateTime.Now;
				EndDateDateEdit.EditValue = DateTime.Now;
			}
		}

		/// <summary>
		/// Save handler: check required monitor values, validate the credential fields, rewrite the
		/// XML file, save the entity, report the result and close the form. Any exception leaves
		/// the form open with the message.
		/// </summary>
		private void GuardarBarButtonItem_ItemClick(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{

				// Convert.ToString(null) returns an empty string, so a cleared time or days editor
				// fails this test and shows the request for information.
				if (!string.IsNullOrEmpty(Convert.ToString(HoraTimeEdit.EditValue)) && !string.IsNullOrEmpty(Convert.ToString(DiasSpinEdit.EditValue)))
				{

					// FormValidate shows its own message on failure, so nothing else happens here
					// when it returns false.
					if (this.FormValidate())
					{
						var writerSettings = new XmlWriterSettings()
						{
							Indent = true
						};

						// Errors during the delete are swallowed; the following XmlWriter.Create
						// then reports any file problem through the outer catch.
						if (System.IO.File.Exists(FileName))
						{
							try
							{
								System.IO.File.Delete(FileName);
							}
							catch (Exception ex)
							{
							}
						}

						// The using block flushes and closes the file before the File.Exists check
						// below reads it.
						using (var writer = XmlWriter.Create(FileName, writerSettings))
						{
							writer.WriteStartDocument();
							writer.WriteStartElement("Monitor");
							writer.WriteStartElement("Configuracion");
							// The absolute value is stored, so a days value of -3 is saved as 3.
							writer.WriteElementString("Dias", Math.Abs(Convert.ToDecimal(DiasSpinEdit.EditValue)).ToString());
							// Only the long time string of the time editor is kept; on reload
							// DateTime.Parse attaches that time to the current date.
							writer.WriteElementString("Hora", DateTime.Parse(HoraTimeEdit.EditValue.ToString()).ToLongTimeString());
							writer.WriteElementString("Automatico", AutomaticoCheckEdit.EditValue.ToString());
							// An empty editor text writes an empty element instead of a date.
							writer.WriteElementString("FechaInicio", !string.IsNullOrEmpty(StartDateDateEdit.Text) ? DateTime.Parse(StartDateDateEdit.EditValue.ToString()).ToShortDateString() : string.Empty);
							writer.WriteElementString("FechaFin", !string.IsNullOrEmpty(EndDateDateEdit.Text) ? DateTime.Parse(EndDateDateEdit.EditValue.ToString()).ToShortDateString() : string.Empty);
							writer.WriteEndElement();
							writer.WriteEndDocument();
						}
						// The XML file is already written before the entity save. If
						// SaveEntityObject returns null after an exception, Convert.ToInt32 yields
						// 0 and the error message is shown.
						if (System.IO.File.Exists(FileName) && Convert.ToInt32(SaveEntityObject()) > 0)
						{
							MessageBox.Show("Se ha guardado la información correctamente", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
						else
						{
							MessageBox.Show("No se ha guardado la información correctamente", "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						// The form closes after a passed validation whether the save succeeded or
						// not.
						this.Close();
					}
				}
				else
				{
					MessageBox.Show("Por favor, especifique la información solicitada", "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}


			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("GuardarBarButtonItem_ItemClick: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// In automatic mode, checked, the start and end date editors are disabled and the days
		/// editor is enabled; unchecked reverses all three.
		/// </summary>
		private void AutomaticoCheckEdit_CheckedChanged(object sender, EventArgs e)
		{
			var CheckEditLocalSender = (DevExpress.XtraEditors.CheckEdit)sender;
            // IIf maps true to false and false to true, so this is the negation of the check
            // value.
            StartDateDateEdit.Enabled = Convert.ToBoolean(Interaction.IIf(Convert.ToBoolean(CheckEditLocalSender.EditValue), false, true));
            EndDateDateEdit.Enabled = Convert.ToBoolean(Interaction.IIf(Convert.ToBoolean(CheckEditLocalSender.EditValue), false, true));
            DiasSpinEdit.Enabled = Convert.ToBoolean(CheckEditLocalSender.EditValue);
		}

		/// <summary>
		/// Checks user, password, SING and OPTION in that order. The first empty one is reported in
		/// a message box and the method returns false; the URL is not checked.
		/// </summary>
		public bool FormValidate()
		{
			bool retorno = default;
			try
			{

				// Each failed check throws to the catch below, which turns the message into a
				// dialog and leaves retorno false.
				if (string.IsNullOrEmpty(UserNameTextEdit.Text))
				{
					throw new Exception("Debe ingresar el Usuario");
				}

				if (string.IsNullOrEmpty(PasswordTextEdit.Text))
				{
					throw new Exception("Debe ingresar la Contraseña");
				}

				if (string.IsNullOrEmpty(SINGTextEdit.Text))
				{
					throw new Exception("Debe ingresar el parámetro SING");
				}

				if (string.IsNullOrEmpty(OptionTextEdit.Text))
				{
					throw new Exception("Debe ingresar el parámetro OPTION");
				}

				retorno = true;

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return retorno;
		}

		/// <summary>
		/// Copies the five Web Service text boxes into the loaded entity and returns whatever the
		/// business layer's Save returns. It returns 0 when no entity was loaded, and null after a
		/// caught exception.
		/// </summary>
		public object SaveEntityObject()
		{
			object retorno = default;
			try
			{
				// The entity is changed in place, so the connection handlers see the new values
				// even if Save later fails.
				if (gConfiguracionWSInfo != null)
				{
					var configuracionWSLocal = gConfiguracionWSInfo;
					configuracionWSLocal.UserName = UserNameTextEdit.Text;
					configuracionWSLocal.URL = URLTextEdit.Text;
					configuracionWSLocal.Password = PasswordTextEdit.Text;
					configuracionWSLocal.wsSing = SINGTextEdit.Text;
					configuracionWSLocal.wsOption = OptionTextEdit.Text;
					retorno = gConfiguracionWSBAL.Save(gConfiguracionWSInfo);
				}
				else
				{
					retorno = 0;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("SaveEntityObject: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return retorno;
		}

		#endregion

        /// <summary>
        /// Tests the service through a ChannelFactory. It loads the company record for its Rfc,
        /// opens a channel with the saved URL and credentials, then calls the list operation for
        /// each document type and stops at the first type that returns data.
        /// </summary>
        private void ConexionSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The finally block closes this wait form on every exit path, including the early
                // returns.
                MessageSplashScreenManager.ShowWaitForm();
                MessageSplashScreenManager.SetWaitFormCaption("Verificando conexión");
                var companiasBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL();
                var companiaInfo = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_CompaniaInfo();
                // Only the Rfc of this record is used, as IM_RFC in each request.
                companiaInfo = companiasBAL.GetCompaniaInfo();

                BasicHttpBinding myBind = new BasicHttpBinding();
                // TransportCredentialOnly with Basic sends the saved user name and password as
                // HTTP Basic credentials without message-level security.
                myBind.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
                myBind.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;
                myBind.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.Basic;
                // 2147483647 is int.MaxValue, so every size and reader quota below is raised to
                // the largest value an int allows.
                int maxSize = 2147483647;
                var timeOut = TimeSpan.FromMinutes(30);

                myBind.CloseTimeout = timeOut;
                myBind.OpenTimeout = timeOut;
                myBind.ReceiveTimeout = timeOut;
                myBind.SendTimeout = timeOut;
                myBind.MaxBufferSize = maxSize;
                myBind.MaxReceivedMessageSize = maxSize;
                myBind.MaxBufferPoolSize = maxSize;
                myBind.ReaderQuotas.MaxDepth = maxSize;
                myBind.ReaderQuotas.MaxStringContentLength = maxSize;
                myBind.ReaderQuotas.MaxArrayLength = maxSize;
                myBind.ReaderQuotas.MaxBytesPerRead = maxSize;
                myBind.ReaderQuotas.MaxNameTableCharCount = maxSize;

                // Uses the URL saved in the entity; when Load found no entity, this access throws
                // and the outer catch shows the message.
                EndpointAddress EndPointAddr = new EndpointAddress(gConfiguracionWSInfo.URL);

                var listaFactory = new ChannelFactory<SI_ListaXML_OBChannel>(myBind, EndPointAddr);
                listaFactory.Credentials.UserName.UserName = gConfiguracionWSInfo.UserName;
                listaFactory.Credentials.UserName.Password = gConfiguracionWSInfo.Password;
                // The channel is opened once and reused for every document type in the loop.
                var listaChannel = listaFactory.CreateChannel();
                listaChannel.Open();

                // A single selection range whose LOW and HIGH are both today's date, so the query
                // covers one day.
                List<RSDSSELOPT> rsds = new List<RSDSSELOPT>();
                rsds.Add(new RSDSSELOPT
                {
                    SIGN = gConfiguracionWSInfo.wsSing,
                    OPTION = gConfiguracionWSInfo.wsOption,
                    LOW = DateTime.Now.ToString("yyyMMdd"),
                    HIGH = DateTime.Now.ToString("yyyMMdd"),
                });

                var cls_Book = new CLS_Book();

                CLS_BookDataset classTypeDocs = null;
                // The document types come from the gTipoDocumentos book, limited to rows with
                // NUM_DOC greater than 0.
                if (cls_Book.ChkifBookExists("gTipoDocumentos"))
                    classTypeDocs = new CLS_BookDataset("gTipoDocumentos", "NUM_DOC > 0");

                // Each type is tried inside its own try, so one failing call shows an error and
                // the loop goes on to the next type.
                foreach (DataRow typeDocRow in classTypeDocs.HeaderTable.Rows)
                {
                    try
                    {
                        // The ALL row is skipped; every other TypeDocument value becomes one
                        // request.
                        if (!typeDocRow["TypeDocument"].Equals("ALL"))
                        {
                            var listaRequest = new SI_ListaXML_OBRequest();
                            listaRequest.IM_BELNR = string.Empty;
                            listaRequest.IM_REFDOCDT = rsds.ToArray();
                            listaRequest.IM_RFC = companiaInfo.Rfc;
                            listaRequest.IM_TYPE_DOC = typeDocRow["TypeDocument"].ToString();
                            MessageSplashScreenManager.SetWaitFormDescription($"{typeDocRow["Description"]}-[{typeDocRow["TypeDocument"]}]");

                            // EX_LIST_XML holds the returned items; the raw XML bytes of the first
                            // one are decoded as UTF-8 for display.
                            var xmlResponses = listaChannel.SI_ListaXML_OB(listaRequest).EX_LIST_XML;
                            if (xmlResponses != null && xmlResponses.Count() > 0)
                            {
                                MessageBox.Show(new System.Text.UTF8Encoding().GetString(xmlResponses.First().XML));
                                // Stops after the first type with results; types with no results
                                // each show their own message before it.
                                break;
                            }
                            else
                            {
                                MessageBox.Show("No se encontro resultados");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show($"ERROR: {ex.Message}");
                    }
                }

                
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"ConnectSimpleButton_Click: {ex.Message}");
                return;
            }
            finally
            {
                // Runs after both return statements, so the wait form shown at the start is always
                // closed.
                MessageSplashScreenManager.CloseWaitForm();
            }

        }

        /// <summary>
        /// Same test as ConexionSimpleButton_Click, but through the generated client class. Sizes
        /// and timeout come from app settings, and it does not stop after the first type that
        /// returns data.
        /// </summary>
        private void WindowConSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                MessageSplashScreenManager.ShowWaitForm();
                MessageSplashScreenManager.SetWaitFormCaption("Verificando conexión");
                var companiasBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL();
                var companiaInfo = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_CompaniaInfo();
                companiaInfo = companiasBAL.GetCompaniaInfo();

                BasicHttpBinding myBind = new BasicHttpBinding();
                myBind.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
                myBind.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;
                myBind.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.Basic;
                // The maxSize app setting must be present and parse as an int, or the outer catch
                // reports the error before any call.
                int maxSize = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxSize"].ToString());
                // The timeOut setting is read as minutes, so "30" gives a 30-minute open, close,
                // send and receive timeout.
                var timeOut = TimeSpan.FromMinutes(int.Parse(System.Configuration.ConfigurationManager.AppSettings["timeOut"].ToString()));

                myBind.CloseTimeout = timeOut;
                myBind.OpenTimeout = timeOut;
                myBind.ReceiveTimeout = timeOut;
                myBind.SendTimeout = timeOut;
                myBind.MaxBufferSize = maxSize;
                myBind.MaxReceivedMessageSize = maxSize;
                myBind.MaxBufferPoolSize = maxSize;
                myBind.ReaderQuotas.MaxDepth = maxSize;
                myBind.ReaderQuotas.MaxStringContentLength = maxSize;
                myBind.ReaderQuotas.MaxArrayLength = maxSize;
                myBind.ReaderQuotas.MaxBytesPerRead = maxSize;
                myBind.ReaderQuotas.MaxNameTableCharCount = maxSize;

                EndpointAddress EndPointAddr = new EndpointAddress(gConfiguracionWSInfo.URL);
                // The client is built directly on the binding and endpoint, and the saved
                // credentials go on its ClientCredentials before Open.
                var listaClient = new SI_ListaXML_OBClient(myBind, EndPointAddr);
                listaClient.ClientCredentials.UserName.UserName = gConfiguracionWSInfo.UserName;
                listaClient.ClientCredentials.UserName.Password = gConfiguracionWSInfo.Password;
                listaClient.Open();
                List<RSDSSELOPT> rsds = new List<RSDSSELOPT>();
                rsds.Add(new RSDSSELOPT
                {
                    SIGN = gConfiguracionWSInfo.wsSing,
                    OPTION = gConfiguracionWSInfo.wsOption,
                    LOW = DateTime.Now.ToString("yyyMMdd"),
                    HIGH = DateTime.Now.ToString("yyyMMdd"),
                });

                var cls_Book = new CLS_Book();

                CLS_BookDataset classTypeDocs = null;
                if (cls_Book.ChkifBookExists("gTipoDocumentos"))
                    classTypeDocs = new CLS_BookDataset("gTipoDocumentos", "NUM_DOC > 0");

                foreach (DataRow typeDocRow in classTypeDocs.HeaderTable.Rows)
                {
                    try
                    {
                        if (!typeDocRow["TypeDocument"].Equals("ALL"))
                        {
                            MessageSplashScreenManager.SetWaitFormDescription($"{typeDocRow["Description"]}-[{typeDocRow["TypeDocument"]}]");
                            // Takes the same values the ChannelFactory path places in
                            // SI_ListaXML_OBRequest: an empty document number, the one-day range,
                            // the company Rfc and the document type.
                            var xmlResponses = listaClient.SI_ListaXML_OB("", rsds.ToArray(), companiaInfo.Rfc, typeDocRow["TypeDocument"].ToString());
                            if (xmlResponses != null && xmlResponses.Count() > 0)
                            {
                                // No break follows, so every document type that returns data shows
                                // its own message box.
                                MessageBox.Show(new System.Text.UTF8Encoding().GetString(xmlResponses.First().XML));
                            }
                            else
                            {
                                MessageBox.Show("No se encontro resultados");
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show($"ERROR: {ex.Message}");
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"ConnectSimpleButton_Click: {ex.Message}");
                return;
            }
            finally
            {
                // Closes the wait form on both the normal and the error path.
                MessageSplashScreenManager.CloseWaitForm();
            }
        }
    }
}
