/*
 * Declares the state of a partial execute class: a parameter flag, splash and callback holders, a
 * named pipe client and a parent form, with an empty constructor.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    public partial class CLS_Execute : LORVAVEX.MINETRA.Satelites.Guardata.WinForms.CLS_BaseWinFormsExecute
    {
        public bool ExistParam;
        private LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack CallBack;
        private LORVAVEX.PROCNASA.Controls.CTRL_LoadingSplash LoadingSplash;
        private DevExpress.XtraSplashScreen.SplashScreenManager splash;
        /// <summary>
        /// Static, so every instance shares one pipe client.
        /// </summary>
        private static System.IO.Pipes.NamedPipeClientStream ClientStream;
        public System.Windows.Forms.Form ParentForm { get; set; }
        public const string Server = "ConnectionServer";
        public CLS_Execute() { }
    }
}
