using System;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// Importación masiva de xml (option GBD of Guardata.exe): the import of ComprobanteImportForm2
    /// for the branch SucursalParam.
    /// </summary>
    public partial class CfdiComplementForm
    {
        public CfdiComplementForm()
        {
            Name = "CfdiComplementForm";
            Text = "Importación masiva de xml";
            Load += CfdiComplementForm_Load;
        }

        /// <summary>
        /// The branch it imports for; empty for all.
        /// </summary>
        public string SucursalParam { get; set; } = "";

        private void CfdiComplementForm_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(SucursalParam))
                SetProgramMessage(string.Format("Sucursal: {0}", SucursalParam));
        }
    }
}
