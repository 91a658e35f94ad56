// Stands in for DevExpress (DevExpress.XtraEditors.BaseEdit): an editor that holds a value
// (EditValue) and shows it in a plain Windows Forms control.
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public abstract class BaseEdit : Control
    {
        private static readonly ToolTip SuperTips = new ToolTip();
        private object _EditValue;
        private SuperToolTip _SuperTip;

        public event EventHandler EditValueChanged;

        protected BaseEdit(RepositoryItem Properties)
        {
            this.PropertiesBase = Properties;
            Properties.OwnerEdit = this;
        }

        protected RepositoryItem PropertiesBase { get; private set; }

        /// <summary>
        /// The ribbon that gives the editor its menus.
        /// </summary>
        public object MenuManager { get; set; }

        /// <summary>
        /// The layout control that gives the editor its look.
        /// </summary>
        public object StyleController { get; set; }

        /// <summary>
        /// Shown as the editor's tool tip.
        /// </summary>
        public SuperToolTip SuperTip
        {
            get { return _SuperTip; }
            set
            {
                _SuperTip = value;
                SuperTips.SetToolTip(this, value?.ToString());
            }
        }

        public bool ReadOnly
        {
            get { return PropertiesBase.ReadOnly; }
            set
            {
                PropertiesBase.ReadOnly = value;
                ApplyProperties();
            }
        }

        public virtual object EditValue
        {
            get { return _EditValue; }
            set
            {
                if (Equals(_EditValue, value))
                {
                    return;
                }
                _EditValue = value;
                Show(value);
                OnEditValueChanged();
            }
        }

        /// <summary>
        /// The value as the editor shows it.
        /// </summary>
        public override string Text
        {
            get { return PropertiesBase.GetDisplayText(EditValue); }
            set { EditValue = value; }
        }

        /// <summary>
        /// Called by the inner control when the user changed the value.
        /// </summary>
        protected void UserChangedValue(object Value)
        {
            if (Showing || Equals(_EditValue, Value))
            {
                return;
            }
            _EditValue = Value;
            OnEditValueChanged();
        }

        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            OnTextChanged(EventArgs.Empty);
        }

        /// <summary>
        /// True while the inner control is being set from code, so its change events are not
        /// taken for the user's.
        /// </summary>
        protected bool Showing { get; private set; }

        /// <summary>
        /// Shows a value in the inner control without taking it for the user's.
        /// </summary>
        protected void Show(object Value)
        {
            Showing = true;
            try
            {
                ShowValue(Value);
            }
            finally
            {
                Showing = false;
            }
        }

        /// <summary>
        /// Shows a value set from code in the inner control.
        /// </summary>
        protected abstract void ShowValue(object Value);

        /// <summary>
        /// Puts the settings of Properties in use on the inner control.
        /// </summary>
        public abstract void ApplyProperties();

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            PropertiesBase.Appearance.ApplyTo(this);
            ApplyProperties();
        }

        /// <summary>
        /// Adds the inner control, filling the editor.
        /// </summary>
        protected void Host(Control Inner)
        {
            Inner.Dock = DockStyle.Fill;
            Controls.Add(Inner);
            Height = Inner.PreferredSize.Height;
        }
    }
}
