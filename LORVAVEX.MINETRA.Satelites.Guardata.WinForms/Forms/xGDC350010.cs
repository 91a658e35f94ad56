using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The catalog of the virtual imports (option GIWU of Guardata.exe).
    /// </summary>
    public class xGDC350010 : eBookGeneralRibbonForm
    {
        public xGDC350010()
        {
            Name = "xGDC350010";
            Text = "Catálogo de importación virtual";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
