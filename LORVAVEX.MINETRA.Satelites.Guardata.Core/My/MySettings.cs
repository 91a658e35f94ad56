namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.My
{
    /// <summary>
    /// Guardata.Core's settings (section LORVAVEX.MINETRA.Satelites.Guardata.Core.My.MySettings of
    /// the host's configuration, see app.config): the addresses of the web services it calls.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class MySettings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// A synchronized wrapper, so one shared instance can be read from any thread.
        /// </summary>
        private static MySettings defaultInstance = ((MySettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new MySettings())));

        public static MySettings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// SAT's CFDI status service.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://consultaqr.facturaelectronica.sat.gob.mx/ConsultaCFDIService.svc")]
        public string ConsultaCFDIService
        {
            get
            {
                return ((string)(this["ConsultaCFDIService"]));
            }
        }

        /// <summary>
        /// Application-scoped, so the value is read-only at run time. With an empty default, the
        /// address has to come from the host's configuration.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FacturakMxService_Service1
        {
            get
            {
                return ((string)(this["FacturakMxService_Service1"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FacturakService_Service1
        {
            get
            {
                return ((string)(this["FacturakService_Service1"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FacturakCFDIService_Service
        {
            get
            {
                return ((string)(this["FacturakCFDIService_Service"]));
            }
        }
    }
}
