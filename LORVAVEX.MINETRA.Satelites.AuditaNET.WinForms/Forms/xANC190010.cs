using System.Data;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Los productos nuevos (de la empresa, de sus proveedores o conceptos de sus trabajadores)
    /// que trajeron los comprobantes descargados del portal del SAT: los muestra y los guarda en
    /// su libro como xANC180010 lo hace con los clientes.
    /// </summary>
    public class xANC190010 : xANC180010
    {
        public xANC190010()
        {
            Name = "xANC190010";
            Text = "Nuevos productos";
            FormNameBarStaticItem.Caption = Name;
        }

        public xANC190010(DataTable Source, bool AutoSave) : base(Source, AutoSave)
        {
            Name = "xANC190010";
            Text = "Nuevos productos";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
