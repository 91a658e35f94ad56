// Stands in for Crystal Reports (CrystalDecisions.Shared.DiskFileDestinationOptions): the file Export writes.
namespace CrystalDecisions.Shared
{
    public class DiskFileDestinationOptions
    {
        public string DiskFileName { get; set; }
    }
}
