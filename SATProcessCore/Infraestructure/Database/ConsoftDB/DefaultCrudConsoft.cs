using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.BusinessLayer.Connections.Consoft;

namespace SATProcessCore.Infraestructure.Database.ConsoftDB
{
    /// <summary>
    /// Reads and writes the documents of an eBook book on a project's eBook database. A document's
    /// key is NUM_DOC; the public properties of the object written are its columns (an Id property
    /// stands for NUM_DOC and is never written).
    /// </summary>
    public abstract class DefaultCrudConsoft
    {
        public const string KeyField = "NUM_DOC";

        protected string BookName { get; }
        protected string ConnectionString { get; }

        protected DefaultCrudConsoft(string bookName, string connectionString = "")
        {
            BookName = bookName;
            ConnectionString = Connections.GetConnectionString(connectionString);
        }

        /// <summary>
        /// The active documents whose field has that value.
        /// </summary>
        public DataTable FindBy(string fieldName, object value)
        {
            string table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrWhiteSpace(table))
            {
                throw new Exception(string.Format("No existe el libro {0}", BookName));
            }
            return SqlHelper.ExecuteDatatableWithParameters(
                string.Format("SELECT * FROM [{0}] WHERE {1} > 0 AND [{2}] = @Value", table.Replace("]", "]]"), KeyField, fieldName.Replace("]", "]]")),
                ConnectionString, new SqlParameter("@Value", value ?? DBNull.Value));
        }

        /// <summary>
        /// Adds the object as a new document; returns its NUM_DOC.
        /// </summary>
        public int Insert(object entity)
        {
            return Functions.InsertinBook(BookName, FieldValues(entity), null, ConnectionString);
        }

        /// <summary>
        /// Writes the object's values on the document with that NUM_DOC; returns the rows changed.
        /// </summary>
        public int Update(int id, object entity)
        {
            return Functions.UpdateinBook(BookName, FieldValues(entity), null, id, ConnectionString);
        }

        private static List<CLS_FieldValues> FieldValues(object entity)
        {
            List<CLS_FieldValues> fields = new List<CLS_FieldValues>();
            foreach (PropertyInfo property in entity.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(x => x.CanRead && x.Name != "Id"))
            {
                object value = property.GetValue(entity);
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (type == typeof(bool))
                    fields.Add(new CLS_FieldValues(property.Name, value == null ? null : ((bool)value ? "1" : "0"), ModEnums.FieldType.Logic));
                else if (type == typeof(DateTime))
                    fields.Add(new CLS_FieldValues(property.Name, value == null ? null : ((DateTime)value).ToString(CultureInfo.CurrentCulture), ModEnums.FieldType.Date));
                else if (type.IsPrimitive || type == typeof(decimal) || type.IsEnum)
                    fields.Add(new CLS_FieldValues(property.Name, value == null ? null : Convert.ToDecimal(value).ToString(CultureInfo.CurrentCulture), ModEnums.FieldType.Number));
                else if (type == typeof(string))
                    fields.Add(new CLS_FieldValues(property.Name, (string)value));
            }
            return fields;
        }
    }
}
