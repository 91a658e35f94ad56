namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks
{
    /// <summary>
    /// A configuration of the integrator (dbIntegradorConfig): the book whose companies (clients,
    /// suppliers, employees) it follows, by name.
    /// </summary>
    public class CLS_IntegradorConfigInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string BookName { get; set; }
    }
}
