// Stands in for DevExpress (DevExpress.XtraSplashScreen.ParentFormState): whether the form under a
// wait form takes input while it shows; the stand-in's wait form leaves it unlocked.
namespace DevExpress.XtraSplashScreen
{
    public enum ParentFormState
    {
        Locked,
        Unlocked
    }
}
