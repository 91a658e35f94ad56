// Stands in for DevExpress (DevExpress.Data.CustomSummaryProcess): the step of a custom summary.
namespace DevExpress.Data
{
    public enum CustomSummaryProcess
    {
        Start,
        Calculate,
        Finalize
    }
}
