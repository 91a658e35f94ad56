using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using Oracle.ManagedDataAccess.Client;
using System.Data.SqlClient;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// The CFDI cancelled at the SAT checked against the FenreVik ERP (an Oracle database): the
    /// cancelled CFDI of gMaestraSAT in the structure GetStructureFenreVik gives, marked with
    /// whether FenreVik's cancellation table holds them.
    /// </summary>
    public partial class CLS_gMaestraSAT_DAL
    {
        /// <summary>
        /// The empty table of the cancellations to check: one row per CFDI cancelled at the SAT.
        /// </summary>
        public DataTable GetStructureFenreVik()
        {
            DataTable Table = new DataTable("CanceladosFenreVik");
            foreach (string Column in new[] { "UUID", "Serie", "Folio", "Origen", "RFCEmisor", "RazonSocialEmisor", "RFCReceptor", "RazonSocialReceptor", "Estatus" })
                Table.Columns.Add(Column, typeof(string));
            Table.Columns.Add("FechaFacturacion", typeof(DateTime));
            Table.Columns.Add("Total", typeof(decimal));
            Table.Columns.Add("CanceladoSAT", typeof(bool));
            Table.Columns.Add("CanceladoFenreVik", typeof(bool));
            Table.PrimaryKey = new[] { Table.Columns["UUID"] };
            return Table;
        }

        /// <summary>
        /// The CFDI of gMaestraSAT cancelled at the SAT and billed from FHAINI to FHAFIN where the
        /// company (RFCEmpresa) receives them (TipoComprobante PROVEEDOR or ACREEDOR) or issues them
        /// (CLIENTE); with Verificar only those whose cancellation is not accounted yet. Read from
        /// ConexionExporacion when given. IdConf, the FenreVik configuration, names no column here.
        /// </summary>
        public DataTable GetFacturasCanceladasFenreVik(string FHAINI, string FHAFIN, bool Verificar, string TipoComprobante, string RFCEmpresa, string ConexionExporacion, int IdConf)
        {
            string Connection = string.IsNullOrWhiteSpace(ConexionExporacion) ? ConnectionString : ConexionExporacion;
            string Table = new CLS_MAESTRA { ConnectionString = Connection }.GetHeaderTableName(BookName);
            if (string.IsNullOrWhiteSpace(Table))
                throw new Exception(string.Format("No existe el libro {0}.", BookName));
            CLS_gMaestraInfo.FieldNames F = FieldName;
            string RfcEmpresa = TipoComprobante == CLS_gMaestraInfo.TipoComprobanteFenreVik.CLIENTE.ToString() ? F.RFCEmisor : F.RFCReceptor;
            DataTable Cancelados = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT UPPER([{1}]) AS UUID, [{2}] AS Serie, [{3}] AS Folio, [{4}] AS Origen, [{5}] AS RFCEmisor, [{6}] AS RazonSocialEmisor, " +
                "[{7}] AS RFCReceptor, [{8}] AS RazonSocialReceptor, [{9}] AS FechaFacturacion, [{10}] AS Total FROM [{0}] WHERE NUM_DOC > 0 AND ISNULL([{11}], 0) = 1 " +
                "AND CAST([{9}] AS DATE) BETWEEN @FechaInicial AND @FechaFinal AND UPPER([{12}]) = UPPER(@RFC) AND (@Verificar = 0 OR ISNULL([{13}], 0) = 0) ORDER BY [{9}]",
                Table, F.uuid, F.Serie, F.Folio, F.Origen, F.RFCEmisor, F.RazonSocialEmisor, F.RFCReceptor, F.RazonSocialReceptor, F.FechaFacturacion, F.Total, F.Cancelado, RfcEmpresa, F.CanceladoContabilizado),
                Connection, new SqlParameter("@FechaInicial", DateTime.Parse(FHAINI).Date), new SqlParameter("@FechaFinal", DateTime.Parse(FHAFIN).Date),
                new SqlParameter("@RFC", RFCEmpresa ?? string.Empty), new SqlParameter("@Verificar", Verificar));
            DataTable Result = GetStructureFenreVik();
            foreach (DataRow Row in Cancelados.Rows)
            {
                DataRow New = Result.NewRow();
                foreach (DataColumn Column in Cancelados.Columns)
                    Set(New, Column.ColumnName, Row[Column] is DBNull ? null : Row[Column]);
                New["CanceladoSAT"] = true;
                New["CanceladoFenreVik"] = false;
                New["Estatus"] = "Pendiente";
                Result.Rows.Add(New);
            }
            return Result;
        }

        /// <summary>
        /// Marks the rows of DT_Aud (the structure of GetStructureFenreVik) whose UUID FenreVik's
        /// cancellation table (m_database.TablaCancelaciones, column DOCUMENTO) holds, among the
        /// UUIDs of ListaUUIDs (a comma list). Oracle is reached by protocol, host, port and service
        /// name; an Oracle that does not answer throws before anything is read.
        /// </summary>
        public DataTable GetCanceladosOracle(string m_Servidor, string m_protocolo, string m_puerto, string m_Service_Name, string m_database, string m_usuario, string m_password,
            string ListaUUIDs, DataTable DT_Aud, SplashScreenManager SP, string TablaCancelaciones)
        {
            if (!Regex.IsMatch(m_database ?? string.Empty, "^[A-Za-z0-9_$#]+$") || !Regex.IsMatch(TablaCancelaciones ?? string.Empty, "^[A-Za-z0-9_$#]+$"))
                throw new Exception("El esquema o la tabla de cancelaciones de FenreVik no son válidos.");

            OracleConnectionStringBuilder Builder = new OracleConnectionStringBuilder();
            Builder.DataSource = string.Format("(DESCRIPTION=(ADDRESS=(PROTOCOL={0})(HOST={1})(PORT={2}))(CONNECT_DATA=(SERVICE_NAME={3})))", m_protocolo, m_Servidor, m_puerto, m_Service_Name);
            Builder.UserID = m_usuario;
            Builder.Password = m_password;
            Builder.ConnectionTimeout = 60;
            OracleConnection Connection = new OracleConnection(Builder.ConnectionString);
            try
            {
                if (SP != null) SP.SetWaitFormDescription("Conectando con FenreVik...");
                Connection.Open();

                string[] UUIDs = (ListaUUIDs ?? string.Empty).Split(',').Select(u => u.Trim().Trim('\'').ToUpper()).Where(u => u.Length > 0).ToArray();
                OracleCommand Command = new OracleCommand { Connection = Connection, BindByName = true };
                Command.CommandText = string.Format("SELECT UPPER(DOCUMENTO) AS DOCUMENTO FROM {0}.{1} WHERE UPPER(DOCUMENTO) IN ({2})", m_database, TablaCancelaciones,
                    string.Join(", ", UUIDs.Select((u, i) => ":p" + i)));
                for (int i = 0; i < UUIDs.Length; i++)
                    Command.Parameters.Add(new OracleParameter("p" + i, OracleDbType.Varchar2)).Value = UUIDs[i];

                if (SP != null) SP.SetWaitFormDescription("Consultando cancelaciones en FenreVik...");
                DataSet Oracle = new DataSet();
                if (UUIDs.Length > 0)
                    new OracleDataAdapter(Command).Fill(Oracle, TablaCancelaciones);

                DataTable Result = DT_Aud.Copy();
                var Cancelados = UUIDs.Length == 0 ? Enumerable.Empty<string>() : Oracle.Tables[TablaCancelaciones].Rows.Cast<DataRow>().Select(r => Convert.ToString(r["DOCUMENTO"]));
                var Encontrados = new System.Collections.Generic.HashSet<string>(Cancelados);
                foreach (DataRow Row in Result.Rows)
                {
                    bool Cancelado = Encontrados.Contains(Convert.ToString(Row["UUID"]).ToUpper());
                    Row["CanceladoFenreVik"] = Cancelado;
                    Row["Estatus"] = Cancelado ? "Cancelado en FenreVik" : "Pendiente de cancelar en FenreVik";
                }
                return Result;
            }
            finally
            {
                Connection.Close();
            }
        }

        /// <summary>
        /// The CFDI of gMaestraSAT (without its XML) of a FenreVik document, whose UUID FenreVik may
        /// keep in braces or lower case.
        /// </summary>
        public CLS_gMaestraInfo GetEntityObjectsByUUIDFenreVik(string UUID, string conn)
        {
            return GetByUUID((UUID ?? string.Empty).Trim().Trim('{', '}'), conn, "*", true);
        }
    }
}
