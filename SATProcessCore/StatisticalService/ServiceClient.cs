namespace SATProcessCore.StatisticalService
{
    /// <summary>
    /// WCF client of the statistics service (contract IService).
    /// </summary>
    public class ServiceClient : System.ServiceModel.ClientBase<IService>, IService
    {
        /// <summary>
        /// Binding and address come from the caller, so no endpoint is read from the configuration
        /// file.
        /// </summary>
        public ServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public int SubmitCheck(CLS_ProductCheck_Info check)
        {
            // Every call goes through one shared channel; once it faults it cannot be used again
            // and a new client is needed.
            return base.Channel.SubmitCheck(check);
        }

        public System.Threading.Tasks.Task<int> SubmitCheckAsync(CLS_ProductCheck_Info check)
        {
            return base.Channel.SubmitCheckAsync(check);
        }

        public System.DateTime GetLastProductVerification(string product_name, string hash)
        {
            return base.Channel.GetLastProductVerification(product_name, hash);
        }

        public System.Threading.Tasks.Task<System.DateTime> GetLastProductVerificationAsync(string product_name, string hash)
        {
            return base.Channel.GetLastProductVerificationAsync(product_name, hash);
        }

        public int[] SaveStatistics(string datos)
        {
            return base.Channel.SaveStatistics(datos);
        }

        public System.Threading.Tasks.Task<int[]> SaveStatisticsAsync(string datos)
        {
            return base.Channel.SaveStatisticsAsync(datos);
        }
    }
}
