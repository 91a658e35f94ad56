/*
 * Wires the customer and project data layers into CLS_DailyAverageVolume_BAL and runs one
 * customer-to-project sync in the constructor. As a result, every new instance reconciles
 * customers with projects before any average is computed. issued and received forward a project id
 * and drop the status string, so a skipped update shows only in the log.
 */
using SATProcessCore.DataLayer.Customers;
using SATProcessCore.DataLayer.CustomerProjects;
using SATProcessCore.DataLayer.SatCFDIDiario;

namespace SATProcessCore.BusinessLayer.Configuration.InvoiceVolume.Services
{
    public class AutomaticDailyAverageVolume
    {
        CLS_DailyAverageVolume_BAL dailyAverage;

        public AutomaticDailyAverageVolume()
        {
            CLS_Customer_DAL customerDal = new CLS_Customer_DAL();
            ICustomerProjects customerProjectDal = new CLS_CustomerProjects_DAL();

            CustomersService customersService = new CustomersService(customerDal);
            CustomersByProjects customersByProjects = new CustomersByProjects(customerDal, customerProjectDal);
            customersByProjects.sync();
            dailyAverage = new CLS_DailyAverageVolume_BAL(customersService, customersByProjects);
          
        }

        public void issued(int projectId)
        {
            dailyAverage.dailyAverageVolumeIssued(projectId);
        }

        public void received(int projectId)
        {
            dailyAverage.dailyAverageVolumeReceived(projectId);
        }

    }
}
