using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.Customers;
using SATProcessCore.Exceptions.Errors;

namespace SATProcessCore.DataLayer.Customers
{
    /// <summary>
    /// Book Customers de la base del sistema: un registro por cliente (RFC de la empresa de un
    /// proyecto) con sus promedios de facturación. Borrar un cliente es lógico (NUM_DOC negativo),
    /// así que un cliente quitado conserva sus promedios configurados y se recupera volviendo a
    /// negar su NUM_DOC.
    /// </summary>
    public class CLS_Customer_DAL : ICustomerDAL
    {
        public const string BookName = "Customers";

        public string ConnectionString { get; set; }

        public CLS_Customer_DAL(string connectionString = "")
        {
            // A blank connection string falls back to the system database's.
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
        }

        public void create(ICustomer customer)
        {
            try
            {
                var fields = new List<CLS_FieldValues>
                {
                    new CLS_FieldValues(CLS_Customer_Info.FieldNames.ProjectId, customer.ProjectId.ToString(), ModEnums.FieldType.Number),
                    new CLS_FieldValues(CLS_Customer_Info.FieldNames.Rfc, customer.Rfc),
                    new CLS_FieldValues(CLS_Customer_Info.FieldNames.Nombre, customer.Nombre)
                };
                // Only ProjectId, Rfc and Nombre are written here; the averages are set later
                // through update.
                Functions.InsertinBook(BookName, fields, null, ConnectionString);
            }
            catch (SqlException ex)
            {
                // Only a SqlException becomes a ConnectionError; other exceptions pass through
                // unchanged.
                throw new ConnectionError(ex.Message);
            }
        }

        public List<ICustomerWithAverage> find()
        {
            // Lists only active customers, those with a positive NUM_DOC.
            return Select("NUM_DOC > 0");
        }

        public List<ICustomerWithAverage> findAll()
        {
            return Select("NUM_DOC > 0");
        }

        public ICustomerWithAverage findByRfc(string rfc)
        {
            // A null rfc is searched as an empty one. With several matches the first row returned
            // wins; with none the result is null.
            return Select("NUM_DOC > 0 AND Rfc = @Rfc", new SqlParameter("@Rfc", rfc ?? string.Empty)).FirstOrDefault();
        }

        public ICustomerWithAverage findByProject(int projectId)
        {
            return Select("NUM_DOC > 0 AND ProjectId = @ProjectId", new SqlParameter("@ProjectId", projectId)).FirstOrDefault();
        }

        /// <summary>
        /// El cliente que se quitó (borrado lógico) cuando el proyecto dejó de estar disponible.
        /// </summary>
        public ICustomerWithAverage FindByRemovedProject(int projectId)
        {
            // A negative NUM_DOC marks a removed customer.
            return Select("NUM_DOC < 0 AND ProjectId = @ProjectId", new SqlParameter("@ProjectId", projectId)).FirstOrDefault();
        }

        public bool customerExists(string rfc)
        {
            return findByRfc(rfc) != null;
        }

        /// <summary>
        /// Solo escribe los promedios que trae average; los nulos conservan lo guardado.
        /// </summary>
        public void update(int id, IAverage average)
        {
            // The list holds double?, so TipoPromedio is also sent as a double. Null entries are
            // dropped and keep what is stored.
            var values = new List<(string Field, double? Value)>
            {
                (CLS_Customer_Info.FieldNames.PromedioConfiguradoEmitido, average.PromedioConfiguradoEmitido),
                (CLS_Customer_Info.FieldNames.PromedioConfiguradoRecibido, average.PromedioConfiguradoRecibido),
                (CLS_Customer_Info.FieldNames.PromedioCalculadoEmitido, average.PromedioCalculadoEmitido),
                (CLS_Customer_Info.FieldNames.PromedioCalculadoRecibido, average.PromedioCalculadoRecibido),
                (CLS_Customer_Info.FieldNames.TipoPromedio, average.TipoPromedio)
            }.Where(x => x.Value.HasValue).ToList();

            // With nothing to write, no query is sent.
            if (!values.Any())
                return;

            var parameters = new List<SqlParameter> { new SqlParameter("@Id", id) };
            var sets = new List<string>();
            foreach (var value in values)
            {
                // Field names come from the FieldNames constants; only the values go as
                // parameters, each named after its field.
                sets.Add($"{value.Field} = @{value.Field}");
                parameters.Add(new SqlParameter("@" + value.Field, value.Value.Value));
            }
            // NUM_DOC > 0 means a removed customer is never updated, so its averages stay as they
            // were until it is restored.
            Execute($"UPDATE {BookName} SET {string.Join(", ", sets)} WHERE NUM_DOC > 0 AND NUM_DOC = @Id", parameters.ToArray());
        }

        /// <summary>
        /// Borrado lógico: niega el NUM_DOC, así que sobre un cliente ya quitado lo recupera.
        /// </summary>
        public void delete(int id)
        {
            // This matches on the signed value: a positive id removes the customer, and the
            // negated id restores it. For example, 12 becomes -12, and delete(-12) makes it 12
            // again.
            Execute($"UPDATE {BookName} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = @Id", new SqlParameter("@Id", id));
        }

        public int total()
        {
            DataTable dt = Execute($"SELECT COUNT(*) FROM {BookName} WHERE NUM_DOC > 0");
            // COUNT(*) always returns one row; the check only guards the conversion.
            return dt.Rows.Count > 0 ? Convert.ToInt32(dt.Rows[0][0]) : 0;
        }

        private List<ICustomerWithAverage> Select(string condition, params SqlParameter[] parameters)
        {
            DataTable dt = Execute($"SELECT * FROM {BookName} WHERE {condition}", parameters);
            // An empty result gives an empty list, never null.
            return dt.Rows.Cast<DataRow>().Select(GetEntityObject).ToList();
        }

        private DataTable Execute(string sql, params SqlParameter[] parameters)
        {
            try
            {
                return SqlHelper.ExecuteDatatableWithParameters(sql, ConnectionString, parameters);
            }
            catch (SqlException ex)
            {
                throw new ConnectionError(ex.Message);
            }
        }

        private static ICustomerWithAverage GetEntityObject(DataRow row)
        {
            return new CLS_Customer_Info
            {
                Id = Convert.ToInt32(row[CLS_Customer_Info.FieldNames.Id]),
                ProjectId = Convert.ToInt32(row[CLS_Customer_Info.FieldNames.ProjectId]),
                Rfc = Convert.ToString(row[CLS_Customer_Info.FieldNames.Rfc]),
                Nombre = Convert.ToString(row[CLS_Customer_Info.FieldNames.Nombre]),
                PromedioConfiguradoEmitido = GetDouble(row, CLS_Customer_Info.FieldNames.PromedioConfiguradoEmitido),
                PromedioConfiguradoRecibido = GetDouble(row, CLS_Customer_Info.FieldNames.PromedioConfiguradoRecibido),
                PromedioCalculadoEmitido = GetDouble(row, CLS_Customer_Info.FieldNames.PromedioCalculadoEmitido),
                PromedioCalculadoRecibido = GetDouble(row, CLS_Customer_Info.FieldNames.PromedioCalculadoRecibido),
                TipoPromedio = row[CLS_Customer_Info.FieldNames.TipoPromedio] == DBNull.Value ? (int?)null : Convert.ToInt32(row[CLS_Customer_Info.FieldNames.TipoPromedio])
            };
        }

        private static double? GetDouble(DataRow row, string field)
        {
            return row[field] == DBNull.Value ? (double?)null : Convert.ToDouble(row[field]);
        }
    }
}
