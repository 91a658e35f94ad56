namespace SATProcessCore.Properties
{
    /// <summary>
    /// The SAT addresses whose availability the service checks (CLS_VerifyResources); SAT's by
    /// default, pointed elsewhere in the program's configuration.
    /// </summary>
    public sealed partial class Settings
    {
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://cfdidescargamasivasolicitud.clouda.sat.gob.mx/SolicitaDescargaService.svc")]
        public string SolicitaDescargaServiceUrl
        {
            get
            {
                return ((string)(this["SolicitaDescargaServiceUrl"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://portalcfdi.facturaelectronica.sat.gob.mx/")]
        public string PortalSATUrl
        {
            get
            {
                return ((string)(this["PortalSATUrl"]));
            }
        }
    }
}
