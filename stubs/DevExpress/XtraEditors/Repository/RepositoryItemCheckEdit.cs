// Stands in for DevExpress (DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit): settings of a
// check box. A grid column with the UserDefined style and a picture shows the picture of its state.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public string Caption { get; set; } = "";
        public CheckStyles CheckStyle { get; set; }
        public string DisplayValueChecked { get; set; } = "";
        public string DisplayValueUnchecked { get; set; } = "";
        public HorzAlignment GlyphAlignment { get; set; }
        public StyleIndeterminate NullStyle { get; set; }
        public CheckEditImageOptions ImageOptions { get; } = new CheckEditImageOptions();

        public Image PictureChecked
        {
            get { return ImageOptions.ImageChecked; }
            set { ImageOptions.ImageChecked = value; }
        }

        public Image PictureUnchecked
        {
            get { return ImageOptions.ImageUnchecked; }
            set { ImageOptions.ImageUnchecked = value; }
        }

        private bool ShowsPictures
        {
            get { return CheckStyle == CheckStyles.UserDefined && (PictureChecked != null || PictureUnchecked != null); }
        }

        public override DataGridViewColumn CreateGridColumn()
        {
            return ShowsPictures ? (DataGridViewColumn)new DataGridViewImageColumn { ImageLayout = DataGridViewImageCellLayout.Normal } : new DataGridViewCheckBoxColumn();
        }

        /// <summary>
        /// The picture a cell shows for a value: PictureChecked for a true one ("True", "1"),
        /// PictureUnchecked for the rest.
        /// </summary>
        public Image GetPicture(object Value)
        {
            string text = Value == null || Value == DBNull.Value ? "" : Value.ToString();
            bool isChecked = text == "1" || string.Equals(text, bool.TrueString, StringComparison.OrdinalIgnoreCase);
            return isChecked ? PictureChecked : PictureUnchecked;
        }
    }
}
