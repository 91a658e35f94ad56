// Stands in for DevExpress (DevExpress.XtraSplashScreen.SplashFormStartPosition): where a wait form
// opens; the stand-in's wait form opens centred on the screen.
namespace DevExpress.XtraSplashScreen
{
    public enum SplashFormStartPosition
    {
        Default,
        CenterScreen,
        CenterParent,
        Manual
    }
}
