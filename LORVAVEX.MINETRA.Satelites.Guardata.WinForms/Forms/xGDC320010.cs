using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The configuration of the servers CFDI are imported from (option GBI of Guardata.exe).
    /// </summary>
    public class xGDC320010 : eBookGeneralRibbonForm
    {
        public xGDC320010()
        {
            Name = "xGDC320010";
            Text = "Configuración de servidores";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
