/*
 * Thin pass-through over ICustomerDAL that the business classes use to list, look up, count,
 * create and update customers. It adds no validation of its own.
 */
using SATProcessCore.DataLayer.Customers;
using SATProcessCore.EntityObjects.Customers;
using SATProcessCore.Exceptions.Errors;
using SATProcessCore.Infraestructure.Logger;
using System;
using System.Collections.Generic;


namespace SATProcessCore.BusinessLayer.Configuration.InvoiceVolume.Services
{
    public class CustomersService
    {
        private ICustomerDAL customer;

        private readonly CustomLogger Logger = CustomLogger.Instance;
        public CustomersService(ICustomerDAL customer)
        {
            this.customer = customer;
        }

        /// <summary>
        /// Builds a customer with only project, RFC and name; its averages are left for later
        /// updates.
        /// </summary>
        public void create(int projectId, string rfc, string name) {
            ICustomer customer = new CustomerInfo() { ProjectId = projectId, Rfc = rfc, Nombre = name };
            this.customer.create(customer);
        }

        public List<ICustomerWithAverage> find()
        {
            return customer.find();
        }

        public ICustomerWithAverage findByRfc(String rfc)
        {
            return customer.findByRfc(rfc);
        }

        public ICustomerWithAverage findByProject(int projectId)
        {
            return customer.findByProject(projectId);
        }

        public void update(int id, IAverage average) {
            customer.update(id, average);
        }

        public int total()
        {
            return customer.total();
        }
     
    }
}
