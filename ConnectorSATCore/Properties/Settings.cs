using System.Configuration;

namespace ConnectorSATCore.Properties
{
    /// <summary>
    /// Addresses of SAT's mass-download services. The defaults are SAT's; a program points them
    /// elsewhere in its configuration (applicationSettings/ConnectorSATCore.Properties.Settings).
    /// Read through ConfigurationManager, which follows the AppDomain's configuration file (Mono's
    /// settings provider reads only the entry program's).
    /// </summary>
    internal sealed class Settings
    {
        public static Settings Default { get; } = new Settings();

        public string AutenticacionUrl => this["AutenticacionUrl", "https://cfdidescargamasivasolicitud.clouda.sat.gob.mx/Autenticacion/Autenticacion.svc"];

        public string SolicitaDescargaServiceUrl => this["SolicitaDescargaServiceUrl", "https://cfdidescargamasivasolicitud.clouda.sat.gob.mx/SolicitaDescargaService.svc?WSDL"];

        public string VerificaSolicitudDescargaServiceUrl => this["VerificaSolicitudDescargaServiceUrl", "https://cfdidescargamasivasolicitud.clouda.sat.gob.mx/VerificaSolicitudDescargaService.svc?wsdl"];

        public string DescargaMasivaServiceUrl => this["DescargaMasivaServiceUrl", "https://cfdidescargamasiva.clouda.sat.gob.mx/DescargaMasivaService.svc?wsdl"];

        private string this[string name, string defaultValue]
        {
            get
            {
                var section = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).GetSection("applicationSettings/ConnectorSATCore.Properties.Settings") as ClientSettingsSection;
                return section?.Settings.Get(name)?.Value.ValueXml.InnerText ?? defaultValue;
            }
        }
    }
}
