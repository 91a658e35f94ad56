/*
 * Reads and writes per-customer invoice volume averages through CustomersService.
 * averageCustomerList turns stored records into CLS_Customer_Info objects with every null average
 * filled in. update stamps one configured average onto the customers of several projects.
 * haveConfiguredAverageVolume reports whether every customer already carries a usable pair of
 * averages. Each method logs its own name and the exception message before rethrowing, so callers
 * still receive the exception.
 */
using SATProcessCore.BusinessLayer.Configuration.InvoiceVolume.Services;
using SATProcessCore.EntityObjects.Customers;
using SATProcessCore.Exceptions.Errors;
using SATProcessCore.Infraestructure.Logger;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SATProcessCore.BusinessLayer.Configuration.InvoiceVolume
{
    public class CLS_Customers_BAL
    {
        private CustomersService customersService;
        private readonly CustomLogger Logger = CustomLogger.Instance;

        public CLS_Customers_BAL(CustomersService customersService)
        {
            this.customersService = customersService;
        }

        /// <summary>
        /// Returns null when the service returns null and an empty list when it returns an empty
        /// one. Otherwise it returns one CLS_Customer_Info per record, in the service's order.
        /// </summary>
        public List<ICustomerWithAverage> averageCustomerList()
        {
            try {
                List<ICustomerWithAverage> customers = customersService.find();
                if(customers != null)
                {
                    List<ICustomerWithAverage> listCustomers = new List<ICustomerWithAverage>();

                    foreach(ICustomerWithAverage customerItem in customers){

                        // Missing averages become 0, so a customer with no stored configured
                        // emitted value shows 0 rather than null.
                        double averageConfiguredEmitted = customerItem.PromedioConfiguradoEmitido ?? 0;
                        double averageConfiguredReceived = customerItem.PromedioConfiguradoRecibido ?? 0;
                        double averageCalculatedEmitted = customerItem.PromedioCalculadoEmitido ?? 0;
                        double averageCalculatedReceived = customerItem.PromedioCalculadoRecibido ?? 0;
                        // A record with no average type is reported as CALCULATED.
                        int averageType = customerItem.TipoPromedio ?? (int)AVERAGE_TYPE.CALCULATED;

                        CLS_Customer_Info customerInfo = new CLS_Customer_Info()
                        {
                            Id = customerItem.Id,
                            ProjectId = customerItem.ProjectId,
                            Nombre = customerItem.Nombre,
                            Rfc = customerItem.Rfc,
                            PromedioConfiguradoEmitido = averageConfiguredEmitted,
                            PromedioCalculadoEmitido = averageCalculatedEmitted,
                            PromedioConfiguradoRecibido = averageConfiguredReceived,
                            PromedioCalculadoRecibido = averageCalculatedReceived,
                            TipoPromedio = averageType
                        };

                        listCustomers.Add(customerInfo);
                    }
                    return listCustomers;
                }

                return null;

            }catch(Exception e)
            {
                Logger.Error("[CLS_Customers_BAL -> averageCustomerList]");
                Logger.Error(e.Message);
                throw e;
            }
        }
        
        /// <summary>
        /// Both averages must be zero or more, and zero itself is accepted. Validation errors also
        /// pass through the catch below, so they are logged before reaching the caller.
        /// </summary>
        public void update(int[] projectIds, double ConfiguredAverageIssued, double ConfiguredAverageReceived) {
            try
            {
                if (projectIds == null || projectIds.Length == 0)
                {

                    throw new ValidationError("No se encontraron los identificadores", 100);
                }

                if(ConfiguredAverageIssued < 0 || ConfiguredAverageReceived < 0)
                {
                    throw new ValidationError("Está ingresando valores inválidos", 100);
                }

                Logger.Info("Ejecutando los cambios del promedio configurado");
                // One Average instance, marked CONFIGURED, is built once and passed for every
                // customer. Repeated project ids update the same customer again with the same
                // values.
                IAverage average = new Average() { PromedioConfiguradoEmitido = ConfiguredAverageIssued, PromedioConfiguradoRecibido= ConfiguredAverageReceived, TipoPromedio = (int)AVERAGE_TYPE.CONFIGURED };

                foreach(var projectId in projectIds)
                {
                    // The update takes the client's id: the client of each project is looked up,
                    // and a project without a client is skipped.
                    ICustomerWithAverage customer = customersService.findByProject(projectId);
                    if (customer != null)
                    {
                        customersService.update(customer.Id, average);
                    }
                }
                Logger.Info("Finalizando");
            }catch(Exception e) {
                Logger.Error("[CLS_Customers_BAL -> update]");
                Logger.Error(e.Message);
                throw e;
            }
         }

        /// <summary>
        /// An empty list passes the first All check vacuously and yields false, the same as a list
        /// where no record has any average.
        /// </summary>
        public Boolean haveConfiguredAverageVolume()
        {
            try
            {
                List<ICustomerWithAverage> customers = customersService.find();
                if(customers == null)
                {
                    return false;
                }
                
                if (customers.All(customerItem => customerItem.PromedioConfiguradoEmitido == null && 
                                            customerItem.PromedioConfiguradoRecibido == null &&
                                            customerItem.PromedioCalculadoEmitido == null
                                            && customerItem.PromedioCalculadoRecibido == null
                                            && customerItem.TipoPromedio == null)) {
                        return false;
                    
                }

                // Each customer needs both configured values or both calculated values; one of
                // each does not count. For example, a record with only PromedioConfiguradoEmitido
                // and PromedioCalculadoRecibido set makes the whole result false.
                return customers.All(customerItem => (customerItem.PromedioConfiguradoEmitido != null && customerItem.PromedioConfiguradoRecibido != null)
                        || (customerItem.PromedioCalculadoEmitido != null && customerItem.PromedioCalculadoRecibido != null));
            }catch(Exception e)
            {
                Logger.Error("[CLS_Customers_BAL -> haveConfiguredAverageVolume]");
                Logger.Error(e.Message);
                throw e;
            }
        }
    }
}
