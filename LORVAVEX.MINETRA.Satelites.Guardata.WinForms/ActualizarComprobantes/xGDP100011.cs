using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.ActualizarComprobantes
{
    /// <summary>
    /// The update of the stored CFDI (version 2) (option GJR2 of Guardata.exe).
    /// </summary>
    public class xGDP100011 : eBookGeneralRibbonForm
    {
        public xGDP100011()
        {
            Name = "xGDP100011";
            Text = "Actualización de comprobantes";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
