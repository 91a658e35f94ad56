using LORVAVEX.MINETRA.WinForms;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// El envío de solicitudes de descarga al SAT (opción ANCM); automático con los parámetros que se le entregan.
    /// </summary>
    public class xANC340010 : eBookGeneralRibbonForm
    {
        public xANC340010()
        {
            Name = "xANC340010";
            Text = "Envío de Solicitudes SAT";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC340010_Load;
        }

        public bool IsAuto { get; set; }

        public List<string> ParameterList { get; set; }

        private void xANC340010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("IsAuto: {0}; ParameterList: {1}", IsAuto, ParameterList == null ? "" : string.Join(" ", ParameterList)));
        }
    }
}
