using System.Configuration;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties
{
    /// <summary>
    /// Settings of the module, read from the program's configuration
    /// (applicationSettings/LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Settings); each
    /// keeps its default when the configuration has none.
    /// </summary>
    internal sealed class Settings
    {
        public static Settings Default { get; } = new Settings();

        /// <summary>
        /// Web folder the SAT catalogue workbooks are downloaded from (CLS_CFDIUsoCfdiDAL).
        /// </summary>
        public string CatalogosSATWebFolder => this["CatalogosSATWebFolder", "http://catalogos.example/catalogosSAT/"];

        /// <summary>
        /// Address of the maker's Facturak service (the lists of article 69 and 69-B by RFC) and of
        /// its Dalvatix service (the whole lists and their history); none by default.
        /// </summary>
        public string FacturakService => this["FacturakService", ""];
        public string DalvatixService => this["DalvatixService", ""];

        /// <summary>
        /// Address of the maker's zip of the PHP and the scripts the conciliation tool runs
        /// (CLS_PHPScraper_BAL); none by default.
        /// </summary>
        public string PHPScraperResources => this["PHPScraperResources", ""];

        private string this[string name, string defaultValue]
        {
            get
            {
                // Read from the file: on Mono, once System.Web is used (HttpUtility in CLS_Funciones)
                // ConfigurationManager.GetSection reads the web configuration instead.
                var section = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).GetSection("applicationSettings/LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Settings") as ClientSettingsSection;
                return section?.Settings.Get(name)?.Value.ValueXml.InnerText ?? defaultValue;
            }
        }
    }
}
