using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public partial class CLS_gMaestraDAL
    {
        /// <summary>
        /// The batch that carries the documents of the FenreVik load table (TablaActiva) into the
        /// master book: a document whose UUID the book already holds is marked EXISTENTE, the rest
        /// are inserted under the next folios of the book (Origen Proveedores for suppliers and
        /// creditors, Clientes for customers) and marked INSERTADO. All of it runs in one
        /// transaction; the batch answers one row whose ErrorMessage is empty on success and holds
        /// SQL Server's message otherwise.
        /// </summary>
        public string insertRegistrosFenreVik(string TablaActiva, string Origen, string ConnectionString, string RFC_Empresa)
        {
            string header = new CLS_MAESTRA() { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            string tabla = "[dbo]." + CitarIdentificadorTabla(TablaActiva);
            string origenMaestra = (Origen == CLS_gMaestraInfo.TipoComprobanteFenreVik.CLIENTE.ToString()) ? "Clientes" : "Proveedores";
            string rfcColumna = (origenMaestra == "Clientes") ? "rfcEmisor" : "rfcReceptor";

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("DECLARE @Origen nvarchar(100) = {0}, @RFC nvarchar(50) = {1}, @Book nvarchar(100) = {2};", Literal(origenMaestra), Literal(RFC_Empresa), Literal(BookName)));
            sb.AppendLine("DECLARE @Folio int, @Insertados int;");
            sb.AppendLine("BEGIN TRY");
            sb.AppendLine("BEGIN TRANSACTION;");
            sb.AppendLine(string.Format("UPDATE t SET Accion = 'EXISTENTE', FHA_CAMBIO = GETDATE() FROM {0} t WHERE EXISTS (SELECT 1 FROM {1} m WHERE m.UUID = t.documento AND m.NUM_DOC > 0);", tabla, header));
            sb.AppendLine("SELECT @Folio = FOL_ACT FROM dbCONF_BLOQ WITH (UPDLOCK) WHERE DES_BLOQ = @Book AND Estatus = 'A';");
            sb.AppendLine(string.Format("INSERT INTO {0} (NUM_DOC, UUID, Serie, Folio, Origen, TipoComprobante, FechaFacturacion, FechaTimbrado, RFCEmisor, RazonSocialEmisor, RFCReceptor, RazonSocialReceptor, Total, Anio, Mes)", header));
            sb.AppendLine("SELECT @Folio + ROW_NUMBER() OVER (ORDER BY t.documento) - 1, t.documento, t.serie, t.folio, @Origen, t.tipoComprobante,");
            sb.AppendLine("TRY_CONVERT(datetime, t.fechaEmision), TRY_CONVERT(datetime, t.fechaTimbrado), t.rfcEmisor, t.razonsocialEmisor, t.rfcReceptor, t.razonsocialReceptor,");
            sb.AppendLine("TRY_CONVERT(float, t.total), YEAR(TRY_CONVERT(datetime, t.fechaEmision)),");
            sb.AppendLine("CHOOSE(MONTH(TRY_CONVERT(datetime, t.fechaEmision)), 'Enero', 'Febrero', 'Marzo', 'Abril', 'Mayo', 'Junio', 'Julio', 'Agosto', 'Septiembre', 'Octubre', 'Noviembre', 'Diciembre')");
            sb.AppendLine(string.Format("FROM {0} t WHERE t.Accion = '' AND t.{1} = @RFC;", tabla, rfcColumna));
            sb.AppendLine("SET @Insertados = @@ROWCOUNT;");
            sb.AppendLine("UPDATE dbCONF_BLOQ SET FOL_ACT = @Folio + @Insertados WHERE DES_BLOQ = @Book AND Estatus = 'A';");
            sb.AppendLine(string.Format("UPDATE {0} SET Accion = 'INSERTADO', FHA_CAMBIO = GETDATE() WHERE Accion = '' AND {1} = @RFC;", tabla, rfcColumna));
            sb.AppendLine("COMMIT TRANSACTION;");
            sb.AppendLine("SELECT '' AS ErrorMessage, @Insertados AS Insertados;");
            sb.AppendLine("END TRY");
            sb.AppendLine("BEGIN CATCH");
            sb.AppendLine("IF @@TRANCOUNT > 0 ROLLBACK TRANSACTION;");
            sb.AppendLine("SELECT ERROR_MESSAGE() AS ErrorMessage, 0 AS Insertados;");
            sb.AppendLine("END CATCH");
            return sb.ToString();
        }

        /// <summary>
        /// A T-SQL unicode literal with its quotes doubled (NULL for null).
        /// </summary>
        private static string Literal(string value)
        {
            return value == null ? "NULL" : "N'" + value.Replace("'", "''") + "'";
        }
    }
}
