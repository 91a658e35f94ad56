namespace SATProcessCore.EntityObjects.Customers
{
    /// <summary>
    /// Identidad de un cliente dentro de un proyecto.
    /// </summary>
    public interface ICustomer
    {
        int ProjectId { get; set; }
        string Rfc { get; set; }
        string Nombre { get; set; }
    }
}
