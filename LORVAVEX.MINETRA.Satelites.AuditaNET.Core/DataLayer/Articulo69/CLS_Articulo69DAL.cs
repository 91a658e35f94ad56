using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69
{
    /// <summary>
    /// A book of the RFCs the SAT lists under article 69 or 69-B of the tax code (Articulo69,
    /// Articulo69B) that are among the company's clients and suppliers, and the company's CFDI with
    /// them (gMaestraSAT). Origen is where the company has the RFC: Clientes, Proveedores or both.
    /// </summary>
    public class CLS_Articulo69DAL
    {
        public string BookName { get; private set; }
        public string[] Columns { get; private set; }
        public string ConnectionString { get; set; }

        public CLS_Articulo69DAL(string BookName, string[] Columns)
        {
            this.BookName = BookName;
            this.Columns = Columns;
            if (CONFIG != null) ConnectionString = CONFIG.SystemConnectionString;
        }

        private string Table(string Book)
        {
            string Name = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(Book);
            if (string.IsNullOrWhiteSpace(Name))
                throw new Exception(string.Format("No existe el libro {0}.", Book));
            return "[" + Name + "]";
        }

        /// <summary>
        /// The values of a list given as the screens write it, quoted or not ('A','B' or 3,7).
        /// </summary>
        public static List<string> SplitList(string List)
        {
            return (List ?? string.Empty).Split(',').Select(x => x.Trim()).Select(x => x.Length > 1 && x.StartsWith("'") && x.EndsWith("'") ? x.Substring(1, x.Length - 2).Replace("''", "'") : x)
                .Where(x => x.Length > 0).Distinct().ToList();
        }

        private static string InList(string Column, List<string> Values, List<SqlParameter> Parameters, string Prefix)
        {
            if (Values.Count == 0)
                return "1 = 0";
            List<string> Names = new List<string>();
            foreach (string Value in Values)
            {
                string Name = string.Format("@{0}{1}", Prefix, Parameters.Count);
                Parameters.Add(new SqlParameter(Name, Value));
                Names.Add(Name);
            }
            return string.Format("{0} IN ({1})", Column, string.Join(", ", Names));
        }

        /// <summary>
        /// The listed RFCs that meet the condition, with a Marcar column for the screens.
        /// </summary>
        public DataTable Select(string Where, List<SqlParameter> Parameters)
        {
            DataTable Result = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT NUM_DOC AS ID, CAST(0 AS BIT) AS Marcar, [{0}], FHA_ALTA FROM {1} WHERE NUM_DOC > 0 AND ({2}) ORDER BY RFC",
                string.Join("], [", Columns), Table(BookName), Where), ConnectionString, (Parameters ?? new List<SqlParameter>()).ToArray());
            Result.Columns["Marcar"].ReadOnly = false;
            return Result;
        }

        public DataTable SelectByRFCs(List<string> RFCs)
        {
            List<SqlParameter> Parameters = new List<SqlParameter>();
            return Select(InList("RFC", RFCs, Parameters, "R"), Parameters);
        }

        public DataTable SelectByIds(List<string> Ids)
        {
            List<SqlParameter> Parameters = new List<SqlParameter>();
            return Select(InList("NUM_DOC", Ids.Select(x => (string)x).ToList(), Parameters, "I"), Parameters);
        }

        /// <summary>
        /// The listed RFCs of the SAT's list dates (FechaListaSAT) between the two days, of that
        /// type and origin ("Todos" or empty: any), among the RFCs given (none: all).
        /// </summary>
        public DataTable SelectByFilters(DateTime FechaInicial, DateTime FechaFinal, string Tipo, string Origen, List<string> RFCs)
        {
            List<SqlParameter> Parameters = new List<SqlParameter> { new SqlParameter("@FechaInicial", FechaInicial.Date), new SqlParameter("@FechaFinal", FechaFinal.Date.AddDays(1)) };
            string Where = "FechaListaSAT >= @FechaInicial AND FechaListaSAT < @FechaFinal";
            if (!string.IsNullOrWhiteSpace(Tipo) && Tipo != "Todos")
            {
                Where += " AND Tipo = @Tipo";
                Parameters.Add(new SqlParameter("@Tipo", Tipo));
            }
            if (!string.IsNullOrWhiteSpace(Origen) && Origen != "Todos")
            {
                Where += " AND Origen LIKE @Origen";
                Parameters.Add(new SqlParameter("@Origen", "%" + Origen + "%"));
            }
            if (RFCs != null && RFCs.Count > 0)
                Where += " AND " + InList("RFC", RFCs, Parameters, "R");
            return Select(Where, Parameters);
        }

        /// <summary>
        /// The NUM_DOC of the RFC of that type (and that first date of the list, when given); 0
        /// when the book lacks it.
        /// </summary>
        public int GetId(string RFC, string Tipo, DateTime? FechaInicial)
        {
            List<SqlParameter> Parameters = new List<SqlParameter> { new SqlParameter("@RFC", RFC ?? ""), new SqlParameter("@Tipo", Tipo ?? "") };
            string Where = "NUM_DOC > 0 AND RFC = @RFC AND ISNULL(Tipo, '') = @Tipo";
            if (FechaInicial.HasValue)
            {
                Where += " AND CAST(FechaInicial AS DATE) = CAST(@FechaInicial AS DATE)";
                Parameters.Add(new SqlParameter("@FechaInicial", FechaInicial.Value));
            }
            DataTable Result = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT TOP 1 NUM_DOC FROM {0} WHERE {1} ORDER BY NUM_DOC", Table(BookName), Where), ConnectionString, Parameters.ToArray());
            return Result.Rows.Count == 0 ? 0 : Convert.ToInt32(Result.Rows[0][0]);
        }

        /// <summary>
        /// The investigation status (EstatusInvestigacion) the RFC has, of that origin when given.
        /// </summary>
        public DataTable GetEstatus(string RFC, string Origen)
        {
            List<SqlParameter> Parameters = new List<SqlParameter> { new SqlParameter("@RFC", RFC ?? "") };
            string Where = "NUM_DOC > 0 AND RFC = @RFC";
            if (!string.IsNullOrEmpty(Origen))
            {
                Where += " AND Origen LIKE @Origen";
                Parameters.Add(new SqlParameter("@Origen", "%" + Origen + "%"));
            }
            return SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT EstatusInvestigacion FROM {0} WHERE {1} ORDER BY NUM_DOC", Table(BookName), Where), ConnectionString, Parameters.ToArray());
        }

        private List<CLS_FieldValues> Fields(DataRow Row)
        {
            List<CLS_FieldValues> Result = new List<CLS_FieldValues>();
            foreach (string Column in Columns.Where(c => Row.Table.Columns.Contains(c)))
            {
                object Value = Row[Column];
                ModEnums.FieldType Type = Column.StartsWith("Fecha") ? ModEnums.FieldType.Date : Column == "IsArticulo69" ? ModEnums.FieldType.Logic : ModEnums.FieldType.Text;
                if (Type == ModEnums.FieldType.Date && (Value == DBNull.Value || string.IsNullOrWhiteSpace(Convert.ToString(Value))))
                    continue;
                Result.Add(new CLS_FieldValues(Column, Value == DBNull.Value ? string.Empty : Convert.ToString(Value), Type));
            }
            return Result;
        }

        public int Insert(DataRow Row)
        {
            return Functions.InsertinBook(BookName, Fields(Row), null, ConnectionString);
        }

        /// <summary>
        /// Writes the row's values on its document (its ID).
        /// </summary>
        public int Update(DataRow Row)
        {
            return Functions.UpdateinBook(BookName, Fields(Row), null, Convert.ToInt64(Row["ID"]), ConnectionString);
        }

        public int DeleteByRFC(string RFC)
        {
            return Execute("DELETE FROM {0} WHERE NUM_DOC > 0 AND RFC = @RFC", new SqlParameter("@RFC", RFC ?? ""));
        }

        public int DeleteAll()
        {
            return Execute("DELETE FROM {0} WHERE NUM_DOC > 0");
        }

        /// <summary>
        /// Sets the investigation status of the documents given.
        /// </summary>
        public int UpdateEstatus(List<string> Ids, string Estatus)
        {
            List<SqlParameter> Parameters = new List<SqlParameter> { new SqlParameter("@Estatus", Estatus ?? "") };
            string Where = InList("NUM_DOC", Ids, Parameters, "I");
            return Execute("UPDATE {0} SET EstatusInvestigacion = @Estatus, FHA_CAMBIO = GETDATE() WHERE NUM_DOC > 0 AND " + Where, Parameters.ToArray());
        }

        private int Execute(string Sql, params SqlParameter[] Parameters)
        {
            DataTable Result = SqlHelper.ExecuteDatatableWithParameters(string.Format(Sql, Table(BookName)) + "; SELECT @@ROWCOUNT;", ConnectionString, Parameters);
            return Convert.ToInt32(Result.Rows[0][0]);
        }

        /// <summary>
        /// The company's clients (receivers of its issued CFDI) and suppliers (issuers of the
        /// received ones) in gMaestraSAT: RFC, RazonSocial and Origen, of that origin when given.
        /// </summary>
        public DataTable GetSociosComerciales(string Origen)
        {
            CLS_gMaestraSATFieldNames F = new CLS_gMaestraSATFieldNames();
            string Sql = string.Format("SELECT RFC, MAX(RazonSocial) AS RazonSocial, Origen FROM (" +
                "SELECT m.[{1}] AS RFC, m.[{2}] AS RazonSocial, 'Proveedores' AS Origen FROM {0} m WHERE m.NUM_DOC > 0 AND m.[{5}] = 'Proveedores' UNION ALL " +
                "SELECT m.[{3}], m.[{4}], 'Clientes' FROM {0} m WHERE m.NUM_DOC > 0 AND m.[{5}] = 'Clientes') s " +
                "WHERE ISNULL(RFC, '') <> '' AND (@Origen = '' OR Origen = @Origen) GROUP BY RFC, Origen ORDER BY RFC",
                Table(new CLS_gMaestraSAT_DAL { ConnectionString = ConnectionString }.BookName), F.RFCEmisor, F.RazonSocialEmisor, F.RFCReceptor, F.RazonSocialReceptor, F.Origen);
            return SqlHelper.ExecuteDatatableWithParameters(Sql, ConnectionString, new SqlParameter("@Origen", Origen ?? ""));
        }

        /// <summary>
        /// The company's CFDI with the RFCs of the book (of that origin when given), cancelled ones
        /// too when asked: the mark of the screens, their UUID, series and folio, date, the RFC of
        /// the other party and its name, origin, total and whether they are cancelled.
        /// </summary>
        public DataTable GetFacturas(string Origen, bool IncluirCancelados)
        {
            CLS_gMaestraSATFieldNames F = new CLS_gMaestraSATFieldNames();
            string Sql = string.Format("SELECT CAST(0 AS BIT) AS Marcar, m.[{2}] AS UUIDSAT, m.[{3}] AS Serie, m.[{4}] AS Folio, m.[{5}] AS FechaFacturacion, " +
                "CASE WHEN m.[{6}] = 'Clientes' THEN m.[{9}] ELSE m.[{7}] END AS RFC, CASE WHEN m.[{6}] = 'Clientes' THEN m.[{10}] ELSE m.[{8}] END AS RazonSocial, " +
                "m.[{6}] AS Origen, m.[{11}] AS TotalSAT, ISNULL(m.[{12}], 0) AS Cancelado " +
                "FROM {0} m INNER JOIN (SELECT DISTINCT RFC FROM {1} WHERE NUM_DOC > 0) l ON l.RFC = CASE WHEN m.[{6}] = 'Clientes' THEN m.[{9}] ELSE m.[{7}] END " +
                "WHERE m.NUM_DOC > 0 AND m.[{6}] IN ('Clientes', 'Proveedores') AND (@Origen = '' OR m.[{6}] = @Origen) AND (@Cancelados = 1 OR ISNULL(m.[{12}], 0) = 0) ORDER BY m.[{5}]",
                Table(new CLS_gMaestraSAT_DAL { ConnectionString = ConnectionString }.BookName), Table(BookName), F.uuid, F.Serie, F.Folio, F.FechaFacturacion, F.Origen,
                F.RFCEmisor, F.RazonSocialEmisor, F.RFCReceptor, F.RazonSocialReceptor, F.Total, F.Cancelado);
            DataTable Result = SqlHelper.ExecuteDatatableWithParameters(Sql, ConnectionString, new SqlParameter("@Origen", Origen ?? ""), new SqlParameter("@Cancelados", IncluirCancelados));
            Result.Columns["Marcar"].ReadOnly = false;
            return Result;
        }
    }
}
