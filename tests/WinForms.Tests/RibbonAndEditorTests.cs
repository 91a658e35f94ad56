using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using Xunit;

namespace WinForms.Tests
{
    public class RibbonAndEditorTests
    {
        /// <summary>
        /// A ribbon button raises its item's ItemClick; a disabled one does not.
        /// </summary>
        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 0)]
        public void RibbonButtonRaisesItemClick(bool Enabled, int Clicks)
        {
            BarButtonItem item = new BarButtonItem { Caption = "Importar" };
            int clicks = 0;
            item.ItemClick += (sender, e) => clicks += e.Item == item ? 1 : 0;
            RibbonPageGroup group = new RibbonPageGroup { Text = "Herramientas" };
            group.ItemLinks.Add(item);
            RibbonPage page = new RibbonPage { Text = "General" };
            page.Groups.Add(group);
            RibbonControl ribbon = new RibbonControl();
            ribbon.Pages.Add(page);
            item.Enabled = Enabled;

            ToolStripButton button = ribbon.Controls.OfType<TabControl>().Single().TabPages[0].Controls.OfType<ToolStrip>().Single()
                .Items.OfType<ToolStripButton>().Single(b => b.Text == "Importar");
            button.PerformClick();
            item.PerformClick();

            Assert.Equal(Clicks * 2, clicks);
        }

        /// <summary>
        /// A date editor's text reads back as its date; with no date its value is null and its
        /// text empty (the screens check one or the other before reading a range).
        /// </summary>
        [Fact]
        public void DateEditTextReadsBackAsItsDate()
        {
            DateEdit edit = new DateEdit();
            Assert.Null(edit.EditValue);
            Assert.Equal("", edit.Text);

            edit.EditValue = new DateTime(2021, 3, 15);
            Assert.Equal(new DateTime(2021, 3, 15), DateTime.Parse(edit.Text));
            Assert.Equal(new DateTime(2021, 3, 15), edit.DateTime);
        }
    }
}
