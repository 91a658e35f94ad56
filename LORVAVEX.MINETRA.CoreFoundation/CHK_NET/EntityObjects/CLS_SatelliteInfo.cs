namespace LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects
{
    /// <summary>
    /// A satellite (module) installed in a project (table DBSATELLITES): its name, the version
    /// installed and the serial key of its licence.
    /// </summary>
    public class CLS_SatelliteInfo
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public string SerialKey { get; set; }
    }
}
