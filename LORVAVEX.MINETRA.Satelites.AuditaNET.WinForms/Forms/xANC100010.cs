namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// El navegador del programa (opción ANAA): el navegador del portal del SAT de xANC490010, la
    /// versión posterior de esta pantalla (su Load aún lleva el nombre xANC100010_Load y al
    /// mostrarse pone en la barra el nombre de la clase que se abrió).
    /// </summary>
    public class xANC100010 : xANC490010
    {
        public xANC100010()
        {
            Name = "xANC100010";
            Text = "Navegador";
        }
    }
}
