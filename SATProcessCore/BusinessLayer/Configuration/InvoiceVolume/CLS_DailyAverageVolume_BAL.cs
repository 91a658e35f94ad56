/*
 * Computes and stores the calculated daily invoice average for the customer of one project, for
 * either issued or received invoices. Each method resolves the project's customer to its RFC and
 * asks CustomersByProjects whether the last three months hold data. It then computes the project's
 * average for those months and writes it through CustomersService with TipoPromedio set to
 * CALCULATED. The returned string is "OK" after a write. Otherwise it is a Spanish message, also
 * logged as a warning, saying why nothing was stored. Both methods follow the same steps and
 * differ only in which field they fill.
 */
using SATProcessCore.BusinessLayer.Configuration.InvoiceVolume.Services;
using SATProcessCore.EntityObjects.Customers;
using SATProcessCore.Infraestructure.Logger;
using System;

namespace SATProcessCore.BusinessLayer.Configuration.InvoiceVolume
{
    public class CLS_DailyAverageVolume_BAL
    {

        private CustomersService customersService;
        private CustomersByProjects customersByprojects;
        
        private readonly CustomLogger Logger = CustomLogger.Instance;

        public CLS_DailyAverageVolume_BAL(CustomersService customersService, CustomersByProjects customersByprojects)
        {
            this.customersService = customersService;
            this.customersByprojects = customersByprojects;
        }

        /// <summary>
        /// The data check goes through the ProjectId of the record found by RFC, while the average
        /// itself is computed for the projectId passed in.
        /// </summary>
        public String dailyAverageVolumeIssued(int projectId)
        {
            try
            {
                Logger.Info("Inicio - dailyAverageVolumeIssued");
                String response;
                String rfc = customersService.findByProject(projectId).Rfc;
                
                if (customersByprojects.hasAverageVolumeIssued(rfc))
                {
                    double averageVolumeProjectIssued = customersByprojects.averageVolumeEmitted(rfc, projectId);
            
                    // An average of exactly 0 is not written, so the stored calculated value keeps
                    // whatever it held before.
                    if (averageVolumeProjectIssued != 0)
                    {
                        // Only the calculated emitted value and the type are set on this Average;
                        // the configured values are left unset.
                        IAverage averageUpdate = new Average() {PromedioCalculadoEmitido = averageVolumeProjectIssued, TipoPromedio = (int)AVERAGE_TYPE.CALCULATED };
                        // The customer is looked up again by RFC rather than reusing the project
                        // lookup, and that record's Id is the key for the update.
                        ICustomerWithAverage customer = customersService.findByRfc(rfc);

                        if (customer != null)
                        {
                            int id = customer.Id;
                            customersService.update(id, averageUpdate);
                            Logger.Debug(String.Format("id: {0} average emitido: {1}, tipo: {2}", id, averageUpdate.PromedioCalculadoEmitido, averageUpdate.TipoPromedio));
                            response = "OK";
                        }
                        else
                        {
                            Logger.Warn("No se encontró cliente con RFC: " + rfc);
                            response = "No se encontró cliente con RFC: " + rfc;
                        }

                    }
                    else
                    {
                        Logger.Warn("El promedio calculado para el cliente " + rfc + " es cero.");
                        response = "El promedio calculado para el cliente " + rfc + " es cero.";
                    }

                }else {
                    Logger.Warn("[Emitidos] No hay volumen suficiente para hacer el cálculo del cliente: " + rfc);
                    response = "No hay volumen suficiente para hacer el cálculo del volumen emitido, cliente: " + rfc;
                }
                Logger.Info("Fin -dailyAverageVolumeIssued");
                return response;
            }
            catch (Exception e)
            {
                Logger.Error("[CLS_DailyAverageVolume_BAL -> dailyAverageVolumeIssued]");
                Logger.Error("Error general: " + e.Message);
                // The exception is logged with a general prefix and rethrown to the caller, so no
                // status string is returned in that case.
                throw e;
            }
        }

        /// <summary>
        /// Mirrors dailyAverageVolumeIssued for received invoices, writing
        /// PromedioCalculadoRecibido instead.
        /// </summary>
        public String dailyAverageVolumeReceived(int projectId)
        {
            try
            {
                Logger.Info("Inicio - dailyAverageVolumeReceived");
                String responseString;
                ICustomerWithAverage customer = customersService.findByProject(projectId);

                String rfc = customer.Rfc;
             
                if (customersByprojects.hasAverageVolumeReceived(rfc))
                {
                    double averageVolumeProjectReceived = customersByprojects.averageVolumeReceived(rfc, projectId);

                    // Zero is treated as no result, as in the issued path, and produces a warning
                    // instead of a write.
                    if (averageVolumeProjectReceived != 0)
                    {
                        IAverage averageUpdate = new Average() { PromedioCalculadoRecibido= averageVolumeProjectReceived, TipoPromedio = (int)AVERAGE_TYPE.CALCULATED };
                        ICustomerWithAverage customerObtained = customersService.findByRfc(rfc);

                        if (customerObtained != null)
                        {
                            int id = customerObtained.Id;
                            customersService.update(id, averageUpdate);
                            Logger.Debug(String.Format("id: {0} average recibido: {1}, tipo: {2}", id, averageUpdate.PromedioCalculadoRecibido, averageUpdate.TipoPromedio));
                            responseString = "OK";

                        }
                        else
                        {
                            Logger.Warn("No se encontró cliente con RFC: " + rfc);
                            responseString = "No se encontró cliente con RFC: " + rfc;
                        }

                    }
                    else
                    {
                        Logger.Warn("El promedio calculado para el cliente " + rfc + " es cero.");
                        responseString = "El promedio calculado para el cliente " + rfc + " es cero.";
                    }

                }else {
                    Logger.Warn("[Recibidos] No hay volumen suficiente para hacer el cálculo del cliente: " + rfc);
                    responseString = "No hay volumen suficiente para hacer el cálculo del volumen recibido, cliente: " + rfc;
                }
                Logger.Info("Fin - dailyAverageVolumeReceived");
                return responseString;
            }
            catch (Exception e)
            {
                
                Logger.Error("[CLS_DailyAverageVolume_BAL -> dailyAverageVolumeReceived]");
                Logger.Error("Error general: " + e.Message);
                throw e;
            }
        }
    }
}
