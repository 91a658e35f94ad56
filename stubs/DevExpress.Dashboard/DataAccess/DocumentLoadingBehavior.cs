// Stands in for DevExpress (DevExpress.DataAccess.DocumentLoadingBehavior): whether a dashboard's
// object data sources load as the document names them.
namespace DevExpress.DataAccess
{
    public enum DocumentLoadingBehavior
    {
        Prompt,
        LoadAsIs,
        LoadSafely
    }
}
