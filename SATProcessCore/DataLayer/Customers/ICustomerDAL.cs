using System.Collections.Generic;
using SATProcessCore.EntityObjects.Customers;

namespace SATProcessCore.DataLayer.Customers
{
    /// <summary>
    /// Acceso a los clientes del volumen de facturación.
    /// </summary>
    public interface ICustomerDAL
    {
        void create(ICustomer customer);
        /// <summary>
        /// find and findAll both return customers together with their average; the rfc, project and
        /// removed-project lookups each return a single one.
        /// </summary>
        List<ICustomerWithAverage> find();
        List<ICustomerWithAverage> findAll();
        ICustomerWithAverage findByRfc(string rfc);
        ICustomerWithAverage findByProject(int projectId);
        ICustomerWithAverage FindByRemovedProject(int projectId);
        bool customerExists(string rfc);
        void update(int id, IAverage average);
        void delete(int id);
        int total();
    }
}
