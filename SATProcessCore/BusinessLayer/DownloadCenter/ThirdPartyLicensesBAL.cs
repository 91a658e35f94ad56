using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace SATProcessCore.BusinessLayer.DownloadCenter
{
    /// <summary>
    /// The third-party licences the download center works with (book SPThirdPartyLicenses): their order, article, access data, key, version, validity and last check.
    /// </summary>
    public class ThirdPartyLicensesBAL
    {
        public const string BookName = "SPThirdPartyLicenses";
        private const string TemplateVersion = "1.0.0";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, BookName, TemplateVersion,
                "FHA_INICIOVIGENCIA|Inicio de vigencia|FECHA",
                "FHA_FINVIGENCIA|Fin de vigencia|FECHA",
                "FHA_PEDIDO|Fecha del pedido|FECHA",
                "NUM_ORDEN|Número de pedido",
                "ARTICULO|Artículo",
                "_USUARIO|Usuario",
                "_CONTRASENIA|Contraseña",
                "LICENCIA|Clave de la licencia",
                "VERSION|Versión",
                "FHA_VERIFICACION|Última verificación|FECHA");
        }
    }
}
