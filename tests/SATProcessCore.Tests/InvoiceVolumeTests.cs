using System.Linq;
using ConnectorSATCore.Tests;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.BusinessLayer.Configuration.InvoiceVolume;
using SATProcessCore.BusinessLayer.Configuration.InvoiceVolume.Services;
using SATProcessCore.DataLayer.Customers;
using SATProcessCore.EntityObjects.Customers;
using Tests.Common;
using Xunit;

namespace SATProcessCore.Tests
{
    /// <summary>
    /// The clients of the invoice volume (book Customers, installed by ChkSATProcess) and their
    /// averages, on SQL Server's replacement, with the service user signed in as the service does it.
    /// </summary>
    [Collection(CLS_SqlServerCollection.Name)]
    public class InvoiceVolumeTests
    {
        private readonly CLS_SqlServerFixture Sql;

        public InvoiceVolumeTests(CLS_SqlServerFixture Sql)
        {
            this.Sql = Sql;
        }

        /// <summary>
        /// Averages set by hand for project 1 go to that project's client, not to the client whose
        /// record id is 1 (here the client of project 2, added first).
        /// </summary>
        [Fact]
        public void Update_SetsTheConfiguredAveragesOfEachProjectsClient()
        {
            MonitorTasksTests.Run(Sql, initializer =>
            {
                SqlHelper.ExecuteNonQuery("DELETE FROM " + CLS_Customer_DAL.BookName, GLOBAL.CONFIG.SystemConnectionString);
                try
                {
                    var customers = new CLS_Customer_DAL();
                    customers.create(new CustomerInfo { ProjectId = 2, Rfc = "BBB010101BBB", Nombre = "Otra empresa" });
                    customers.create(new CustomerInfo { ProjectId = 1, Rfc = SATFixture.Rfc, Nombre = "Pruebas" });

                    new CLS_Customers_BAL(new CustomersService(customers)).update(new[] { 1 }, 12, 34);

                    Assert.Equal(new[] { "1|12|34|2", "2|||" }, customers.find().OrderBy(x => x.ProjectId)
                        .Select(x => string.Format("{0}|{1}|{2}|{3}", x.ProjectId, x.PromedioConfiguradoEmitido, x.PromedioConfiguradoRecibido, x.TipoPromedio)));
                }
                finally
                {
                    SqlHelper.ExecuteNonQuery("DELETE FROM " + CLS_Customer_DAL.BookName, GLOBAL.CONFIG.SystemConnectionString);
                }
            });
        }
    }
}
