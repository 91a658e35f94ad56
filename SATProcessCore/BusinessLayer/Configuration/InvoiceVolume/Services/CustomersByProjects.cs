/*
 * Keeps the local customer table in line with the project list and gives per-project access to
 * daily invoice data. sync compares how many projects and customers exist and picks one of three
 * branches. It either adds or restores customers, removes customers whose project is gone, or,
 * when the counts match, does both by comparing identities. The average and has-data methods open
 * a CLS_SatCFDIDiario_DAL for one project and ask it about the three full calendar months that
 * lastTreeMonth computes.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using SATProcessCore.DataLayer.Customers;
using SATProcessCore.DataLayer.CustomerProjects;
using SATProcessCore.DataLayer.SatCFDIDiario;
using SATProcessCore.EntityObjects.Customers;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.Infraestructure.Logger;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SATProcessCore.BusinessLayer.Configuration.InvoiceVolume.Services
{
    public class CustomersByProjects
    {
        private ICustomerDAL customerDal;
        private ICustomerProjects customerProjectsDal;
 
        private readonly CustomLogger Logger = CustomLogger.Instance;

        public CustomersByProjects(ICustomerDAL customerDal, ICustomerProjects customerProjectsDal)
        {
            this.customerDal = customerDal;
            this.customerProjectsDal = customerProjectsDal;
        }

        /// <summary>
        /// With 3 projects and 2 customers sync takes the add branch, with 2 and 3 the removal
        /// branch, and with 2 and 2 the full comparison. When there are customers but no projects,
        /// no branch runs, because removal requires at least one project.
        /// </summary>
        public void sync() {
            try
            {
                Logger.Info("Iniciando sincronización");
                List<Project> projects = customerProjectsDal.findProjects();
                List<ICustomerWithAverage> customers = customerDal.findAll();

                var projectsCount = projects?.Count ?? 0;
                var customersCount = customers?.Count ?? 0;

                // Only customers missing by RFC are added. A new customer's name here is the
                // project name, not the company's RazonSocial.
                if (projectsCount > customersCount)
                {
                    foreach (Project project in projects)
                    {
                        int projectId = project.Id;
                        // Projects with no company behind them are skipped.
                        CLS_CompaniaInfo companyInfo = customerProjectsDal.findCustomerByProject(projectId);
                        if (companyInfo == null)
                        {
                            continue;
                        }
                        String companyRfc = companyInfo.Rfc;
                        String companyName = companyInfo.RazonSocial;

                        if (!customerDal.customerExists(companyRfc))
                        {
                            ICustomerWithAverage customer = customerDal.FindByRemovedProject(projectId);

                            // If a record exists for a removed project, delete on its negated id
                            // restores it, and nothing is created in this pass.
                            if (customer != null)
                            {
                                Logger.Info("agregar cliente configurado: " + companyRfc + ", " + companyName);
                                customerDal.delete(customer.Id);
                            }
                            else
                            {
                                Logger.Info("crear nuevo cliente: " + companyRfc + ", " + companyName);
                                ICustomer customerInfo = new CustomerInfo() { ProjectId = projectId, Rfc = companyRfc, Nombre = project.Name };
                                customerDal.create(customerInfo);
                            }
                        }
                    }
                }
                else if (projectsCount < customersCount && projectsCount != 0)
                {
                    // A customer is removed when its ProjectId matches no project's Id. It is
                    // fetched again by project and deleted by the Id that lookup returns.
                    var customersToRemove = customers?.Where(c => !projects.Any(a => a.Id == c.ProjectId));
                    foreach (ICustomerWithAverage customerToRemove in customersToRemove)
                    {
                        ICustomerWithAverage customerObtained = customerDal.findByProject(customerToRemove.ProjectId);

                        if (customerObtained != null)
                        {
                            customerDal.delete(customerObtained.Id);
                            Logger.Info("se elimina el cliente de forma local: " + customerObtained.Rfc + ", " + customerObtained.Nombre);
                        }
                    }
                }
                else if (projectsCount == customersCount)
                {
                    // Collects, per project, its id with the company RFC and RazonSocial (null
                    // when the project has no company), plus the company objects in the same
                    // order.
                    List<(int id, string rfc, string name)> projectIdentifiers = new List<(int id, string rfc, string name)>();
                    List<CLS_CompaniaInfo> companies = new List<CLS_CompaniaInfo>();

                    projects.ForEach(p => {
                        var customerInfo = customerProjectsDal.findCustomerByProject(p.Id);
                        projectIdentifiers.Add((p.Id, customerInfo?.Rfc, customerInfo?.RazonSocial));
                        companies.Add(customerInfo);
                    });

                    // A customer is kept if its (ProjectId, Rfc, Nombre) matches a project tuple
                    // exactly, or if its RFC matches any company ignoring case. Only customers
                    // failing both tests are deleted.
                    var customersToRemove =  customers != null ? customers.Where(c => !projectIdentifiers.Contains((c.ProjectId, c.Rfc, c.Nombre))
                                            && !companies.Any(company => company != null && string.Equals(company.Rfc, c.Rfc, StringComparison.OrdinalIgnoreCase)))
                                            .ToList() : null;
                    
                    if (customersToRemove.Count > 0)
                    {
                        foreach (ICustomerWithAverage customerToRemove in customersToRemove)
                        {
                            customerDal.delete(customerToRemove.Id);
                            Logger.Info("Se elimina el cliente de forma local: " + customerToRemove.Rfc + ", " + customerToRemove.Nombre);
                        }
                    }
                    
                    if (projectIdentifiers != null)
                    {
                        // The existence check below uses the customer list loaded at the start of
                        // sync, so the deletions made above are not reflected in it.
                        foreach ((int id, string rfc, string name) project in projectIdentifiers)
                        {
                            int projectId = project.id;
                            // The company is found by the project's RFC ignoring case; projects
                            // whose company is missing or has no RFC are skipped.
                            CLS_CompaniaInfo customer = companies?.Find(x => x?.Rfc != null && x.Rfc.Equals(project.rfc, StringComparison.OrdinalIgnoreCase));
                            if (customer == null)
                            {
                                continue;
                            }
                            String companyRfc = customer.Rfc;
                            String companyName = customer.RazonSocial;

                            if (!(customers?.Exists(x => x.Rfc.Equals(companyRfc, StringComparison.OrdinalIgnoreCase)) ?? false))
                            {
                                ICustomerWithAverage customerObtained = customerDal.FindByRemovedProject(projectId);

                                if (customerObtained != null)
                                {
                                    Logger.Info("agregar cliente configurado: " + companyRfc + ", " + companyName);
                                    customerDal.delete(customerObtained.Id);
                                }
                                else
                                {
                                    Logger.Info("crear nuevo cliente: " + companyRfc + ", " + companyName);
                                    // Here the new customer's name is the company RazonSocial
                                    // taken from the tuple, unlike the add branch above, which
                                    // uses the project name.
                                    ICustomer customerInfo = new CustomerInfo() { ProjectId = projectId, Rfc = companyRfc, Nombre = project.name };
                                    customerDal.create(customerInfo);
                                }
                            }
                        }
                    }
                }
                Logger.Info("Sincronización finalizada");
            }
            catch (Exception e)
            {
                Logger.Error("[CustomersByProjects -> sync]");
                Logger.Error(e.Message);
                throw e;
            }
        }
        
        /// <summary>
        /// Averages the given project's issued invoices over the range from lastTreeMonth; the
        /// value comes straight from the data layer.
        /// </summary>
        public double averageVolumeEmitted(String rfc, int projectId)
        {
            try {
                (DateTime startDate, DateTime endDate) = lastTreeMonth();
                ISatCFDIDiario cfdi_diario = new CLS_SatCFDIDiario_DAL(projectId);
                return cfdi_diario.averageVolumeEmitted(startDate, endDate);
            }catch(Exception e) {
                Logger.Error("[CustomersByProjects -> averageVolumeEmitted]");
                Logger.Error(e.Message);
                throw e;
            }
         }

        public double averageVolumeReceived(String rfc, int projectId)
        {
            try {
                (DateTime startDate, DateTime endDate) = lastTreeMonth();
                ISatCFDIDiario cfdi_diario = new CLS_SatCFDIDiario_DAL(projectId);
                return cfdi_diario.averageVolumeReceived(startDate, endDate);
            }catch(Exception e) {
                Logger.Error("[CustomersByProjects -> averageVolumeReceived]");
                Logger.Error(e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Looks the customer up by RFC and asks the data of that customer's own project whether
        /// issued invoices exist for the last three months.
        /// </summary>
        public Boolean hasAverageVolumeIssued(String rfc)
        {
            try
            {
                ICustomerWithAverage customer = customerDal.findByRfc(rfc);
                ISatCFDIDiario cfdi_diario = new CLS_SatCFDIDiario_DAL(customer.ProjectId);
                return cfdi_diario.findLast3MonthIssued();
            }
            catch(Exception e)
            {
                Logger.Error("[CustomersByProjects -> hasAverageVolumeIssued]");
                Logger.Error(e.Message);
                throw e;
            }

        }

        public Boolean hasAverageVolumeReceived(String rfc)
        {
            try
            {
                ICustomerWithAverage customer = customerDal.findByRfc(rfc);
                ISatCFDIDiario cfdi_diario = new CLS_SatCFDIDiario_DAL(customer.ProjectId);
                return cfdi_diario.findLast3MonthReceived();
            }
            catch(Exception e)
            {
                Logger.Error("[CustomersByProjects -> hasAverageVolumeReceived]");
                Logger.Error(e.Message);
                throw e;
            }
        }

        /// <summary>
        /// The range covers the three complete months before the current one. On any day of month M
        /// it runs from the first day of M minus three to the last day of M minus one, so the
        /// current month is never included.
        /// </summary>
        private (DateTime, DateTime) lastTreeMonth() {
            DateTime today = DateTime.Today;
            DateTime firstDayMonthActual =  new DateTime(today.Year, today.Month, 1);
            DateTime firstDayLastTreeMonth = firstDayMonthActual.AddMonths(-3);
            DateTime lastDayLastMonth = firstDayMonthActual.AddDays(-1);

            return (firstDayLastTreeMonth, lastDayLastMonth);
        }
    }
}
