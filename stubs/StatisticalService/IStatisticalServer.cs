// Stands for the server side of the maker's statistics service: the operations of IService with
// the program's names and actions, answered by CLS_StatisticalServer.
using System;
using System.ServiceModel;
using SATProcessCore.StatisticalService;

namespace StatisticalService
{
    [ServiceContract(Name = "IService", Namespace = "http://tempuri.org/")]
    public interface IStatisticalServer
    {
        [OperationContract(Action = "http://tempuri.org/IService/SubmitCheck", ReplyAction = "http://tempuri.org/IService/SubmitCheckResponse")]
        int SubmitCheck(CLS_ProductCheck_Info check);

        [OperationContract(Action = "http://tempuri.org/IService/GetLastProductVerification", ReplyAction = "http://tempuri.org/IService/GetLastProductVerificationResponse")]
        DateTime GetLastProductVerification(string product_name, string hash);

        [OperationContract(Action = "http://tempuri.org/IService/SaveStatistics", ReplyAction = "http://tempuri.org/IService/SaveStatisticsResponse")]
        int[] SaveStatistics(string datos);
    }
}
