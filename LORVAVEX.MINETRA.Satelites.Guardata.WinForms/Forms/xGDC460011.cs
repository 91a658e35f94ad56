namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The configuration of the import from an external table, version 2 (option GKA of
    /// Guardata.exe): the same configuration as xGDC460010.
    /// </summary>
    public class xGDC460011 : xGDC460010
    {
        public xGDC460011()
        {
            Name = "xGDC460011";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
