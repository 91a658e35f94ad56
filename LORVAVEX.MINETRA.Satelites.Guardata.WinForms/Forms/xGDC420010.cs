using System;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The users of the user's group (IdGrupo) (option GJI of Guardata.exe).
    /// </summary>
    public class xGDC420010 : eBookGeneralRibbonForm
    {
        public xGDC420010()
        {
            Name = "xGDC420010";
            Text = "Usuarios";
            FormNameBarStaticItem.Caption = Name;
            Load += xGDC420010_Load;
        }

        /// <summary>
        /// The group of the user who opens it.
        /// </summary>
        public int IdGrupo { get; set; }

        private void xGDC420010_Load(object sender, EventArgs e)
        {
            SetProgramMessage(string.Format("Grupo: {0}", IdGrupo));
        }
    }
}
