/*
 * Minimal customer record: the project it belongs to, its Rfc and its Nombre.
 */
namespace SATProcessCore.EntityObjects.Customers
{
    public class CustomerInfo : ICustomer
    {
        public int ProjectId { get; set; }
        public string Rfc { get; set; }
        public string Nombre { get; set; }
    }
}
