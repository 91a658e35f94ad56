using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La validación de la conciliación (opción ANRR).
    /// </summary>
    public class xANC720010 : eBookGeneralRibbonForm
    {
        public xANC720010()
        {
            Name = "xANC720010";
            Text = "Validación de la Conciliación";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
