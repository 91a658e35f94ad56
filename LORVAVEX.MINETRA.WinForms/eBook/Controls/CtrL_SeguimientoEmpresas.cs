using System.Windows.Forms;

namespace LORVAVEX.MINETRA.WinForms.eBook.Controls
{
    /// <summary>
    /// The follow-up of the companies an integrator configuration (idConfigIntegrador) generated.
    /// </summary>
    public class CtrL_SeguimientoEmpresas : UserControl
    {
        private readonly Label ConfigLabel = new Label { Name = "ConfigLabel", Dock = DockStyle.Top, AutoSize = false, Height = 24 };
        private int m_idConfigIntegrador;

        public CtrL_SeguimientoEmpresas()
        {
            Name = "CtrL_SeguimientoEmpresas";
            Controls.Add(ConfigLabel);
        }

        /// <summary>
        /// Key of the integrator configuration the control follows.
        /// </summary>
        public int idConfigIntegrador
        {
            get { return m_idConfigIntegrador; }
            set
            {
                m_idConfigIntegrador = value;
                ConfigLabel.Text = string.Format("Configuración del integrador: {0}", value);
            }
        }
    }
}
