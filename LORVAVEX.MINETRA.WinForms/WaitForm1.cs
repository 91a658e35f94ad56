using DevExpress.XtraWaitForm;

namespace LORVAVEX.MINETRA.WinForms
{
    /// <summary>
    /// The suite's wait form, shown through SplashScreenManager while a long process runs; it
    /// opens asking the user to wait until the process gives its own caption and description.
    /// </summary>
    public class WaitForm1 : WaitForm
    {
        public WaitForm1()
        {
            SetCaption("Por favor espere");
            SetDescription("Cargando...");
        }
    }
}
