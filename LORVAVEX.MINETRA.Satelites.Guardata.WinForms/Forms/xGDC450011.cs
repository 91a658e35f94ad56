using System;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The import from an external table, version 2 (option GJZ of Guardata.exe): the import of
    /// xGDC450010, for several companies when Multiempresa.
    /// </summary>
    public class xGDC450011 : xGDC450010
    {
        public xGDC450011()
        {
            Name = "xGDC450011";
            FormNameBarStaticItem.Caption = Name;
            Load += xGDC450011_Load;
        }

        public bool Multiempresa { get; set; }

        private void xGDC450011_Load(object sender, EventArgs e)
        {
            if (Multiempresa)
                SetProgramMessage("Multiempresa");
        }
    }
}
