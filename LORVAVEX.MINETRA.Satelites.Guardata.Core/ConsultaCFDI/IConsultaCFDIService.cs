namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.ConsultaCFDI
{
    /// <summary>
    /// Contract of SAT's CFDI status service (ConsultaCFDIService.svc): Consulta takes the printed
    /// expression of an invoice (?re=RFC emisor&amp;rr=RFC receptor&amp;tt=total&amp;id=UUID) and
    /// answers its Acuse.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://tempuri.org/", ConfigurationName = "ConsultaCFDI.IConsultaCFDIService")]
    public interface IConsultaCFDIService
    {
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IConsultaCFDIService/Consulta", ReplyAction = "http://tempuri.org/IConsultaCFDIService/ConsultaResponse")]
        Acuse Consulta(string expresionImpresa);

        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IConsultaCFDIService/Consulta", ReplyAction = "http://tempuri.org/IConsultaCFDIService/ConsultaResponse")]
        System.Threading.Tasks.Task<Acuse> ConsultaAsync(string expresionImpresa);
    }
}
