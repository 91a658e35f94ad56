namespace LORVAVEX.MINETRA.CoreFoundation.ABCP.EntityObjects
{
    /// <summary>
    /// A system permission of dbPERMISOS: ID, DESPERMIT, PERMISO (Index) and CVESIST (SystemId).
    /// </summary>
    public class CLS_PermissionInfo
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public int Index { get; set; }
        public int SystemId { get; set; }
    }
}
