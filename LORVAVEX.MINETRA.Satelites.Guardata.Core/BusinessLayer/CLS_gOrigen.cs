using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The catalog of the origins of the CFDI (book gOrigen: Nombre, Descripcion), which the
    /// reports' helps filter on (AYUDA-gOrigenFiltradoSinNomina): the three the import gives
    /// (CLS_IoXMLBAL) and the statements and resolutions the filter sets apart.
    /// </summary>
    public class CLS_gOrigen
    {
        public const string BookName = "gOrigen";

        public string ConnectionString { get; set; }

        public CLS_gOrigen()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Origen de los comprobantes", "Nombre:TEXTO:100", "Descripcion:TEXTO:255");
        }

        /// <summary>
        /// Adds the origins the catalog lacks.
        /// </summary>
        public void FillDefaulDataBase()
        {
            CLS_AdditionalComponentsDAL DAL = new CLS_AdditionalComponentsDAL { ConnectionString = ConnectionString };
            foreach (string[] Origen in new[]
            {
                new[] { CLS_IoXMLBAL.OrigenClientes, "Comprobantes emitidos a clientes" },
                new[] { CLS_IoXMLBAL.OrigenProveedores, "Comprobantes recibidos de proveedores" },
                new[] { CLS_IoXMLBAL.OrigenRecibos, "Recibos de nómina emitidos" },
                new[] { "Edo Cta Bancario", "Estados de cuenta bancarios" },
                new[] { "Edo Cta Combustibles", "Estados de cuenta de combustibles" },
                new[] { "Resolucion Miscelania", "Comprobantes de la resolución miscelánea" }
            })
                DAL.AddIfMissing(BookName, new Dictionary<string, string> { { "Nombre", Origen[0] }, { "Descripcion", Origen[1] } });
        }
    }
}
