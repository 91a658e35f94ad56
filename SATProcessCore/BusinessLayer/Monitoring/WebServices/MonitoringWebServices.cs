using System;
using System.Configuration;
using System.Net;

namespace SATProcessCore.BusinessLayer.Monitoring.WebServices
{
    /// <summary>
    /// Checks that the maker's web services answer. Each service is named by the application
    /// setting that holds its address (URL_WS_CONSOFT, URL_WS_AUDITANET...).
    /// </summary>
    public class MonitoringWebServices
    {
        public int TimeoutMilliseconds { get; set; } = 15000;

        /// <summary>
        /// The HTTP status the service's address answers with; 0 when nothing answers (no
        /// connection, name not resolved, blocked).
        /// </summary>
        public int VerifyServiceStatus(string webServiceSetting)
        {
            string url = ConfigurationManager.AppSettings[webServiceSetting];
            if (string.IsNullOrWhiteSpace(url))
            {
                throw new Exception(string.Format("No está configurada la dirección del servicio web {0}", webServiceSetting));
            }

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(url));
            request.Timeout = TimeoutMilliseconds;
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return (int)response.StatusCode;
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                {
                    return (int)response.StatusCode;
                }
            }
            catch (WebException)
            {
                return 0;
            }
        }
    }
}
