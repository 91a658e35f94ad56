/*
 * Computes a project's average invoices per day and checks whether each of the last three full
 * months has data, reading the SAT_CFDI_Diario header table in the project's ebook database. The
 * constructor takes the connection string from the project's permissions and the header table name
 * from that database, and throws if either is missing. The four public methods only choose issued
 * or received and pass it to one of two private queries.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.EntityObjects.SATWSProcess;

namespace SATProcessCore.DataLayer.SatCFDIDiario
{
    /// <summary>
    /// Promedios del volumen diario de comprobantes de un proyecto, leídos del book SAT_CFDI_Diario
    /// de la base del proyecto.
    /// </summary>
    public class CLS_SatCFDIDiario_DAL : ISatCFDIDiario
    {
        public const string BookName = "SAT_CFDI_Diario";

        private readonly string ConnectionString;
        private readonly string HeaderTableName;

        public CLS_SatCFDIDiario_DAL(int projectId)
        {
            Project project = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance().GetProjectById(projectId, "");
            if (project == null)
                throw new Exception($"No se encontró el proyecto {projectId} en los permisos.");

            ConnectionString = project.EbookConnectionString;
            // The header table is looked up by book name on the project's own connection, so
            // ConnectionString must be set first.
            HeaderTableName = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrEmpty(HeaderTableName))
                throw new Exception("No encontré la tabla de encabezado del book [" + BookName + "].");
        }

        public double averageVolumeEmitted(DateTime startDate, DateTime endDate)
        {
            return AverageVolume(CLS_SatCfdiDiarioInfo.Tipo.Emitidos, startDate, endDate);
        }

        public double averageVolumeReceived(DateTime startDate, DateTime endDate)
        {
            return AverageVolume(CLS_SatCfdiDiarioInfo.Tipo.Recibidos, startDate, endDate);
        }

        public bool findLast3MonthIssued()
        {
            return HasLast3Months(CLS_SatCfdiDiarioInfo.Tipo.Emitidos);
        }

        public bool findLast3MonthReceived()
        {
            return HasLast3Months(CLS_SatCfdiDiarioInfo.Tipo.Recibidos);
        }

        /// <summary>
        /// Comprobantes del periodo entre los días naturales del periodo (ambos extremos incluidos).
        /// </summary>
        private double AverageVolume(CLS_SatCfdiDiarioInfo.Tipo tipo, DateTime startDate, DateTime endDate)
        {
            // Both dates are cut to DATE, so times of day are ignored and both ends are included;
            // ISNULL turns an empty match into 0 instead of a null sum.
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters(
                $"SELECT ISNULL(SUM(Cantidad), 0) FROM {HeaderTableName} WHERE NUM_DOC > 0 AND TipoComprobante = @Tipo AND CONVERT(DATE, Fecha) BETWEEN @Inicio AND @Fin",
                ConnectionString,
                new SqlParameter("@Tipo", (int)tipo), new SqlParameter("@Inicio", startDate.Date), new SqlParameter("@Fin", endDate.Date));

            double total = Convert.ToDouble(dt.Rows[0][0]);
            // Days counts both ends: 1 to 31 January gives 30 + 1 = 31 days, and a total of 310
            // gives 10.00; an end before the start gives zero or fewer days and returns 0.
            int days = (endDate.Date - startDate.Date).Days + 1;
            return days > 0 ? Math.Round(total / days, 2) : 0;
        }

        /// <summary>
        /// True cuando hay volumen registrado en cada uno de los tres meses completos anteriores.
        /// </summary>
        private bool HasLast3Months(CLS_SatCfdiDiarioInfo.Tipo tipo)
        {
            // With today as 15 March, the window runs from 1 December up to, but not including, 1
            // March, which covers December, January and February.
            DateTime firstDayMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // Year*100+month, for example 202412, keeps the same month of different years apart; a
            // month counts if it has any row with a non-null Cantidad, even a zero.
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters(
                $"SELECT COUNT(DISTINCT YEAR(Fecha) * 100 + MONTH(Fecha)) FROM {HeaderTableName} WHERE NUM_DOC > 0 AND TipoComprobante = @Tipo AND Cantidad IS NOT NULL AND Fecha >= @Inicio AND Fecha < @Fin",
                ConnectionString,
                new SqlParameter("@Tipo", (int)tipo), new SqlParameter("@Inicio", firstDayMonth.AddMonths(-3)), new SqlParameter("@Fin", firstDayMonth));

            return Convert.ToInt32(dt.Rows[0][0]) == 3;
        }
    }
}
