/*
 * Pairs a CLS_ServerZeroClient request with its response and tracks the request's id separately.
 */
using LORVAVEX.PROCNASA.BusinessLayer;

using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    public class CLS_StoredRequest_Info
    {
        private CLS_ServerZeroClient.Request m_request;
        public String requestId { get; set; }
        public CLS_ServerZeroClient.Request request
        {
            get { return m_request; }
            set
            {
                // Setting request overwrites requestId with its Id, but setting requestId alone
                // leaves request unchanged.
                requestId = value.Id;
                m_request = value;
            }
        }
        public CLS_ServerZeroClient.Response response
        {
            get; set;
        }
    }
}
