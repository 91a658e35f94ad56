namespace SATProcessCore.EntityObjects.Customers
{
    /// <summary>
    /// Registro de un cliente con sus promedios.
    /// </summary>
    public interface ICustomerWithAverage : ICustomer, IAverage
    {
        int Id { get; set; }
    }
}
