using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de las opciones ANRK y ANDK.
    /// </summary>
    public class xANC510010 : eBookGeneralRibbonForm
    {
        public xANC510010()
        {
            Name = "xANC510010";
            Text = "xANC510010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
