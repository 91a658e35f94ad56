using LORVAVEX.MINETRA.WinForms;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// El envío de solicitudes de descarga masiva al SAT (opciones ANFA y ANFA2); automático con los parámetros que se le entregan.
    /// </summary>
    public class xANC340012 : eBookGeneralRibbonForm
    {
        public xANC340012()
        {
            Name = "xANC340012";
            Text = "Envío de Solicitudes SAT (WS)";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC340012_Load;
        }

        public bool IsAuto { get; set; }

        public List<string> ParameterList { get; set; }

        private void xANC340012_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("IsAuto: {0}; ParameterList: {1}", IsAuto, ParameterList == null ? "" : string.Join(" ", ParameterList)));
        }
    }
}
