// Stands in for Crystal Reports (CrystalDecisions.Shared.ExportDestinationType): where Export writes
// the report; the stand-in writes to a disk file.
namespace CrystalDecisions.Shared
{
    public enum ExportDestinationType
    {
        NoDestination = 0,
        DiskFile = 1
    }
}
