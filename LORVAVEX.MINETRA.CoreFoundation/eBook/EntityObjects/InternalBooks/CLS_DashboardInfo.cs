namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks
{
    /// <summary>
    /// A dashboard design kept in the eBook database (dbDashboards): its name and the XML of its layout.
    /// </summary>
    public class CLS_DashboardInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string XMLContent { get; set; }
    }
}
