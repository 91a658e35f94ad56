/*
 * Tracks stored request entries in a list owned by each instance, so separate instances keep
 * separate sets. Every member locks that list before reading or changing it. Entries are added
 * without any duplicate check, and are removed or looked up by the Id of their request.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    internal class CLS_StoredRequests_BAL
    {
        private List<CLS_StoredRequest_Info> StoredRequests = new List<CLS_StoredRequest_Info>();

        public void StoredRequestAdd(CLS_StoredRequest_Info StoredRequestInfo)
        {
            lock (StoredRequests)
            {
                if (StoredRequests == null)
                {
                    StoredRequests = new List<CLS_StoredRequest_Info>();
                }

                // With no duplicate check, the same entry can be stored twice, and
                // StoredRequestRemove(entry) then takes out only one copy.
                StoredRequests.Add(StoredRequestInfo);
            }
        }

        public void StoredRequestRemove(CLS_StoredRequest_Info storedRequestInfo)
        {
            lock (StoredRequests)
            {
                if (StoredRequests != null && StoredRequests.Count > 0 && StoredRequests.Contains(storedRequestInfo))
                {
                    StoredRequests.Remove(storedRequestInfo);
                }
            }
        }

        public void StoredRequestRemove(string RequestId)
        {
            lock (StoredRequests)
            {
                if (StoredRequests != null && StoredRequests.Count > 0)
                {
                    // Entries with a null request or a blank request Id are skipped; the
                    // comparison is case-sensitive, and only the first match is removed.
                    var Request = StoredRequests.Find(x => x.request != null && !string.IsNullOrWhiteSpace(x.request.Id) && x.request.Id == RequestId);
                    if (Request != null)
                    {
                        StoredRequests.Remove(Request);
                    }
                }
            }
        }

        public CLS_StoredRequest_Info FindStoredRequestInfo(string RequestId)
        {
            lock (StoredRequests)
            {
                if (StoredRequests != null && StoredRequests.Count > 0)
                {
                    return StoredRequests.Find(x => x.request != null && !string.IsNullOrWhiteSpace(x.request.Id) && x.request.Id == RequestId);
                }
            }

            // Reached only when the list is empty; a non-empty list with no match returns null
            // from Find above.
            return null;
        }
    }
}
