using SATProcessCore.DataLayer.MissingInvoices;
using SATProcessCore.EntityObjects.MissingInvoices;
using System;
using System.Collections.Generic;

namespace SATProcessCore.BusinessLayer.MissingInvoices
{
    /// <summary>
    /// Represents the BAL for the missing invoices
    /// </summary>
    public class CLS_MissingInvoices_BAL
    {
        #region Variables

        /// <summary>
        /// Created once in the constructor and reused by every lookup; never reassigned afterwards.
        /// </summary>
        private CLS_MissingInvoices_DAL MissingDAL;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the connection string
        /// </summary>
        public string ConnectionString { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new class of the missing invoices
        /// </summary>
        public CLS_MissingInvoices_BAL(string ConnectionString = "")
        {
            // A null, empty or whitespace-only argument is normalised to an empty string so the
            // data layer receives a single form of "no connection".
            MissingDAL = string.IsNullOrWhiteSpace(ConnectionString) ? new CLS_MissingInvoices_DAL("") : new CLS_MissingInvoices_DAL(ConnectionString);
            // The property mirrors whatever connection the data layer ended up with, which may
            // differ from the argument when an empty value was passed.
            this.ConnectionString = MissingDAL.ConnectionString;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets all the missing invoices by providing the initial and end date, the company rfc and the type to check
        /// </summary>
        /// <param name="startDate">The initial date</param>
        /// <param name="endDate">The end date</param>
        /// <param name="companyRFC">The RFC of the company</param>
        /// <param name="emited">The boolean value indicating the type of invoices [Emited = true, Received = false]</param>
        public List<CLS_MissingInvoice_Info> GetMissingInvoices(DateTime startDate, DateTime endDate, string companyRFC, bool emited)
        {
            // True selects invoices issued by the company and false selects invoices it received;
            // the dates and RFC are passed through without checking, so an end date before the
            // start date reaches the data layer as given.
            if (emited)
                return MissingDAL.GetMissingIssuedInvoices(startDate, endDate, companyRFC);
            return MissingDAL.GetMissingReceivedInvoices(startDate, endDate, companyRFC);
        }
        /// <summary>
        /// Gets all the missing issued invoices by providing the initial and end date and the company rfc
        /// </summary>
        /// <param name="startDate">The initial date</param>
        /// <param name="endDate">The end date</param>
        /// <param name="companyRFC">The RFC of the company</param>
        public List<CLS_MissingInvoice_Info> GetMissingIssuedInvoices(DateTime startDate, DateTime endDate, string companyRFC)
        {
            // Same query as GetMissingInvoices with emited set to true.
            return MissingDAL.GetMissingIssuedInvoices(startDate, endDate, companyRFC);
        }
        /// <summary>
        /// Gets all the missing received invoices by providing the initial and end date and the company rfc
        /// </summary>
        /// <param name="startDate">The initial date</param>
        /// <param name="endDate">The end date</param>
        /// <param name="companyRFC">The RFC of the company</param>
        public List<CLS_MissingInvoice_Info> GetMissingReceivedInvoices(DateTime startDate, DateTime endDate, string companyRFC)
        {
            // Same query as GetMissingInvoices with emited set to false.
            return MissingDAL.GetMissingReceivedInvoices(startDate, endDate, companyRFC);
        }

        #endregion
    }
}
