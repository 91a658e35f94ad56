// Stands in for DevExpress (DevExpress.XtraSplashScreen.SplashFormProperties): how a wait form fades
// in and out; the stand-in's wait form shows and closes at once.
namespace DevExpress.XtraSplashScreen
{
    public class SplashFormProperties
    {
        public bool UseFadeInEffect { get; set; }
        public bool UseFadeOutEffect { get; set; }
    }
}
