using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms.Utilerias
{
    /// <summary>
    /// Guardata's utilities (option GJS of Guardata.exe).
    /// </summary>
    public class xGDU100010 : eBookGeneralRibbonForm
    {
        public xGDU100010()
        {
            Name = "xGDU100010";
            Text = "Utilerías";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
