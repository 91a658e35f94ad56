using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The configuration of the companies of a multi-company import (option GCM of Guardata.exe).
    /// </summary>
    public class xGDC320210 : eBookGeneralRibbonForm
    {
        public xGDC320210()
        {
            Name = "xGDC320210";
            Text = "Configuración multiempresa";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
