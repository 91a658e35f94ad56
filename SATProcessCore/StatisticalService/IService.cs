#pragma warning disable 1591

namespace SATProcessCore.StatisticalService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="StatisticalService.IService")]
    public interface IService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/SubmitCheck", ReplyAction="http://tempuri.org/IService/SubmitCheckResponse")]
        int SubmitCheck(CLS_ProductCheck_Info check);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/SubmitCheck", ReplyAction="http://tempuri.org/IService/SubmitCheckResponse")]
        System.Threading.Tasks.Task<int> SubmitCheckAsync(CLS_ProductCheck_Info check);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/GetLastProductVerification", ReplyAction="http://tempuri.org/IService/GetLastProductVerificationResponse")]
        System.DateTime GetLastProductVerification(string product_name, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/GetLastProductVerification", ReplyAction="http://tempuri.org/IService/GetLastProductVerificationResponse")]
        System.Threading.Tasks.Task<System.DateTime> GetLastProductVerificationAsync(string product_name, string hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/SaveStatistics", ReplyAction="http://tempuri.org/IService/SaveStatisticsResponse")]
        int[] SaveStatistics(string datos);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/SaveStatistics", ReplyAction="http://tempuri.org/IService/SaveStatisticsResponse")]
        System.Threading.Tasks.Task<int[]> SaveStatisticsAsync(string datos);
    }
}
