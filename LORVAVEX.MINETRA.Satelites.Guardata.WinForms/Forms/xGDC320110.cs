using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The configuration of the servers whose databases hold CFDI XML (option GBK of Guardata.exe).
    /// </summary>
    public class xGDC320110 : eBookGeneralRibbonForm
    {
        public xGDC320110()
        {
            Name = "xGDC320110";
            Text = "Configuración de servidores de xml";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
