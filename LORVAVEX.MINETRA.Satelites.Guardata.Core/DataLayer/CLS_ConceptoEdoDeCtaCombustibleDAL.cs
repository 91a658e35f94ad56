/*
 * Moves records between a database table and CLS_ConceptoEdoDeCtaCombustibleInfo objects: reading
 * them, inserting, updating and soft-deleting. The constructor settles the connection string and
 * the table name from global configuration. Reads and Delete run SQL straight against
 * HeaderTableName through SqlHelper, while Insert and Update hand BookName and a list of column
 * values to the Functions book helpers. A record counts as live only while NUM_DOC is positive:
 * Delete negates it and every read filters on NUM_DOC > 0. Except in Delete, failures are written
 * to the console and rethrown as a new Exception whose message starts with the class and method
 * name.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.VisualBasic;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{

    public class CLS_ConceptoEdoDeCtaCombustibleDAL
    {
        /// <summary>
        /// Used in two roles: it is the starting value of HeaderTableName, and it is the book key
        /// that Insert and Update pass to the Functions helpers.
        /// </summary>
        public const string BookName = "ConceptoEdoCtaCombustible";
        /// <summary>
        /// Placed into SQL text by string formatting in the read and Delete queries. It stays equal
        /// to BookName unless the constructor can replace it through CLS_MAESTRA.
        /// </summary>
        public string HeaderTableName;
        private string m_ConnectionString;

        public string ConnectionString
        {
            get
            {
                return m_ConnectionString;
            }
            set
            {
                m_ConnectionString = value;
            }
        }

        public CLS_ConceptoEdoDeCtaCombustibleDAL()
        {
            HeaderTableName = BookName;
            // If the global configuration is missing or its connection string is empty,
            // ConnectionString stays null and HeaderTableName keeps the BookName value. The caller
            // must then set ConnectionString before any query is run.
            if (((object)PROCNASA.GLOBAL.CONFIG != null) && (!String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)))
            {
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;// La base de datos del sistema donde se escribirán los datos recogidos
                var MyMaestra = new CLS_MAESTRA();
                HeaderTableName = MyMaestra.GetHeaderTableName(BookName);
            }
        }

        /// <summary>
        /// Returns every live row, or null when the query gives no rows. Callers must test for null
        /// and must not expect an empty table.
        /// </summary>
        public DataTable GetEntityObject()
        {
            DataTable functionReturnValue = default;
            try
            {
                DataTable ResultDataTable = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0", HeaderTableName), ConnectionString);
                if (ResultDataTable is object && ResultDataTable.Rows.Count > 0)
                {
                    functionReturnValue = ResultDataTable;
                }
                else
                {
                    functionReturnValue = null;
                }

                return functionReturnValue;
            }
            catch (Exception ex)
            {
                // Only the message is kept. The original exception type and stack trace are lost
                // when the error is rethrown.
                var userError = string.Format("CLS_ConceptoEstadoDeCuentaCombustibleDAL.GetEntityObject: {0}", ex.Message);
                Console.WriteLine(userError);
                throw new Exception(userError);
            }
        }

        /// <summary>
        /// Copies each column into the entity only when the column is not DBNull, so a null column
        /// leaves that property at its default. A null Row throws, and that exception is wrapped by
        /// the catch below with the method prefix. A column that is missing from the row also
        /// throws from the DataRow indexer.
        /// </summary>
        public CLS_ConceptoEdoDeCtaCombustibleInfo GetEntityObject(DataRow Row)
        {
            CLS_ConceptoEdoDeCtaCombustibleInfo functionReturnValue = default;
            try
            {
                if (Row is null)
                {
                    throw new Exception("No recibí los datos para llenar el objeto entidad.");
                }

                var MyConceptoEstadoDeCuentaCombustibleInfo = new CLS_ConceptoEdoDeCtaCombustibleInfo();
                // Always true at this point, because a null Row has already thrown.
                if (Row is object)
                {
                    var withBlock = MyConceptoEstadoDeCuentaCombustibleInfo;
                    // The column name is written as Num_Doc, but the queries use NUM_DOC. The
                    // match still works because DataRow column lookup falls back to a
                    // case-insensitive search.
                    if (!Information.IsDBNull(Row["Num_Doc"]))
                        withBlock.Id = Conversions.ToInteger(Row["Num_Doc"]);
                    if (!Information.IsDBNull(Row["UUID"]))
                        withBlock.UUID = Row["UUID"].ToString();
                    if (!Information.IsDBNull(Row["IdOperacion"]))
                        withBlock.IdOperacion = Conversions.ToInteger(Row["IdOperacion"]);
                    if (!Information.IsDBNull(Row["Identificador"]))
                        withBlock.Identificador = Row["Identificador"].ToString();
                    // The value goes through a string and is parsed again, so the result depends
                    // on the current culture's date format.
                    if (!Information.IsDBNull(Row["Fecha"]))
                        withBlock.Fecha = Convert.ToDateTime(Row["Fecha"].ToString());
                    if (!Information.IsDBNull(Row["RFC"]))
                        withBlock.RFC = Row["RFC"].ToString();
                    if (!Information.IsDBNull(Row["ClaveEstacion"]))
                        withBlock.ClaveEstacion = Row["ClaveEstacion"].ToString();
                    if (!Information.IsDBNull(Row["TAR"]))
                        withBlock.TAR = Row["TAR"].ToString();
                    if (!Information.IsDBNull(Row["Cantidad"]))
                        withBlock.Cantidad = Conversions.ToDouble(Row["Cantidad"]);
                    if (!Information.IsDBNull(Row["TipoCombustible"]))
                        withBlock.TipoCombustible = Row["TipoCombustible"].ToString();
                    if (!Information.IsDBNull(Row["NoIdentificacion"]))
                        withBlock.NoIdentificacion = Row["NoIdentificacion"].ToString();
                    if (!Information.IsDBNull(Row["Unidad"]))
                        withBlock.Unidad = Row["Unidad"].ToString();
                    if (!Information.IsDBNull(Row["NombreCombustible"]))
                        withBlock.NombreCombustible = Row["NombreCombustible"].ToString();
                    if (!Information.IsDBNull(Row["FolioOperacion"]))
                        withBlock.FolioOperacion = Row["FolioOperacion"].ToString();
                    if (!Information.IsDBNull(Row["ValorUnitario"]))
                        withBlock.ValorUnitario = Conversions.ToDouble(Row["ValorUnitario"]);
                    if (!Information.IsDBNull(Row["Importe"]))
                        withBlock.Importe = Conversions.ToDouble(Row["Importe"]);
                }

                functionReturnValue = MyConceptoEstadoDeCuentaCombustibleInfo;
            }
            catch (Exception ex)
            {
                // Because this overload is also called from GetEntityObject(int), an error raised
                // here carries the method prefix twice by the time it leaves that caller.
                var userError = string.Format("CLS_ConceptoEstadoDeCuentaCombustibleDAL.GetEntityObject: {0}", ex.Message);
                Console.WriteLine(userError);
                throw new Exception(userError);
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Unlike the table overload, this one never returns null. When no live row matches, it
        /// returns a new, blank entity. For example, after Delete(5) the stored NUM_DOC is -5, so
        /// GetEntityObject(5) finds no row and returns an object whose Id is still the default.
        /// </summary>
        public CLS_ConceptoEdoDeCtaCombustibleInfo GetEntityObject(int Id)
        {
            CLS_ConceptoEdoDeCtaCombustibleInfo functionReturnValue = default;
            try
            {
                // Id is an int, so formatting it into the SQL text can only insert digits. A zero
                // or negative Id can never match, because of the NUM_DOC > 0 condition.
                DataTable ResultDataTable = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC = {1} AND NUM_DOC > 0", HeaderTableName, Id), ConnectionString);
                var MyConceptoEstadoDeCuentaCombustibleInfo = new CLS_ConceptoEdoDeCtaCombustibleInfo();
                if (ResultDataTable is object && ResultDataTable.Rows.Count > 0)
                {
                    // Only the first row is mapped. Any extra rows that share the same NUM_DOC are
                    // ignored.
                    MyConceptoEstadoDeCuentaCombustibleInfo = GetEntityObject(ResultDataTable.Rows[0]);
                }

                functionReturnValue = MyConceptoEstadoDeCuentaCombustibleInfo;
            }
            catch (Exception ex)
            {
                var userError = string.Format("CLS_ConceptoEstadoDeCuentaCombustibleDAL.GetEntityObject: {0}", ex.Message);
                Console.WriteLine(userError);
                throw new Exception(userError);
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Sends every column except the key to Functions.InsertinBook and returns whatever that
        /// helper returns. Id is not sent, so any value already set in the entity's Id has no
        /// effect here.
        /// </summary>
        public int Insert(CLS_ConceptoEdoDeCtaCombustibleInfo ConceptoEstadoDeCuentaCombustibleInfo)
        {
            int functionReturnValue = default;
            try
            {
                if (ConceptoEstadoDeCuentaCombustibleInfo is object)
                {
                    // Al Main
                    var MyFieldValues = new List<CLS_FieldValues>();
                    var withBlock = ConceptoEstadoDeCuentaCombustibleInfo;
                    MyFieldValues.Add(new CLS_FieldValues("UUID", withBlock.UUID));
                    // Numeric and date properties are turned into text with ToString under the
                    // current culture and tagged with a FieldType. Text properties are passed
                    // without a type. For example, Cantidad 12.5 becomes "12.5" under an English
                    // culture but "12,5" under a culture that uses a decimal comma.
                    MyFieldValues.Add(new CLS_FieldValues("IdOperacion", withBlock.IdOperacion.ToString().Trim(), ModEnums.FieldType.TYPE_NUMERIC));
                    MyFieldValues.Add(new CLS_FieldValues("Identificador", withBlock.Identificador));
                    MyFieldValues.Add(new CLS_FieldValues("Fecha", withBlock.Fecha.ToString().Trim(), ModEnums.FieldType.TYPE_DATE));
                    MyFieldValues.Add(new CLS_FieldValues("RFC", withBlock.RFC));
                    MyFieldValues.Add(new CLS_FieldValues("ClaveEstacion", withBlock.ClaveEstacion));
                    MyFieldValues.Add(new CLS_FieldValues("TAR", withBlock.TAR));
                    MyFieldValues.Add(new CLS_FieldValues("Cantidad", withBlock.Cantidad.ToString().Trim(), ModEnums.FieldType.TYPE_NUMERIC));
                    MyFieldValues.Add(new CLS_FieldValues("TipoCombustible", withBlock.TipoCombustible));
                    MyFieldValues.Add(new CLS_FieldValues("NoIdentificacion", withBlock.NoIdentificacion));
                    MyFieldValues.Add(new CLS_FieldValues("Unidad", withBlock.Unidad));
                    MyFieldValues.Add(new CLS_FieldValues("NombreCombustible", withBlock.NombreCombustible));
                    MyFieldValues.Add(new CLS_FieldValues("FolioOperacion", withBlock.FolioOperacion));
                    MyFieldValues.Add(new CLS_FieldValues("ValorUnitario", withBlock.ValorUnitario.ToString().Trim(), ModEnums.FieldType.TYPE_NUMERIC));
                    MyFieldValues.Add(new CLS_FieldValues("Importe", withBlock.Importe.ToString().Trim(), ModEnums.FieldType.TYPE_NUMERIC));
                    // A graba el Book compuesto
                    functionReturnValue = Functions.InsertinBook(BookName, MyFieldValues, null, ConnectionString);
                }
                else
                {
                    // The error raised for a null argument is caught by the handler below and
                    // rethrown with the "Insert:" prefix.
                    throw new Exception("No recibí el parámetro correcto.");
                }

                return functionReturnValue;
            }
            catch (Exception ex)
            {
                var userError = string.Format("CLS_ConceptoEstadoDeCuentaCombustibleDAL.Insert: {0}", ex.Message);
                Console.WriteLine(userError);
                throw new Exception(userError);
            }
        }

        /// <summary>
        /// Builds the same column list as Insert and passes the record's Id separately to
        /// Functions.UpdateinBook to pick the row to change. Any column added to one method must be
        /// added to the other, or the two will write different sets of columns.
        /// </summary>
        public int Update(CLS_ConceptoEdoDeCtaCombustibleInfo ConceptoEstadoDeCuentaCombustibleInfo)
        {
            int functionReturnValue = default;
            try
            {
                if (ConceptoEstadoDeCuentaCombustibleInfo is object)
                {
                    // Al Main
                    var MyFieldValues = new List<CLS_FieldValues>();
                    var withBlock = ConceptoEstadoDeCuentaCombustibleInfo;
                    MyFieldValues.Add(new CLS_FieldValues("UUID", withBlock.UUID));
                    MyFieldValues.Add(new CLS_FieldValues("IdOperacion", withBlock.IdOperacion.ToString().Trim(), ModEnums.FieldType.TYPE_NUMERIC));
                    MyFieldValues.Add(new CLS_FieldValues("Identificador", withBlock.Identificador));
                    MyFieldValues.Add(new CLS_FieldValues("Fecha", withBlock.Fecha.ToString().Trim(), ModEnums.FieldType.TYPE_DATE));
                    MyFieldValues.Add(new CLS_FieldValues("RFC", withBlock.RFC));
                    MyFieldValues.Add(new CLS_FieldValues("ClaveEstacion", withBlock.ClaveEstacion));
                    MyFieldValues.Add(new CLS_FieldValues("TAR", withBlock.TAR));
                    MyFieldValues.Add(new CLS_FieldValues("Cantidad", withBlock.Cantidad.ToString().Trim(), ModEnums.FieldType.TYPE_NUMERIC));
                    MyFieldValues.Add(new CLS_FieldValues("TipoCombustible", withBlock.TipoCombustible));
                    MyFieldValues.Add(new CLS_FieldValues("NoIdentificacion", withBlock.NoIdentificacion));
                    MyFieldValues.Add(new CLS_FieldValues("Unidad", withBlock.Unidad));
                    MyFieldValues.Add(new CLS_FieldValues("NombreCombustible", withBlock.NombreCombustible));
                    MyFieldValues.Add(new CLS_FieldValues("FolioOperacion", withBlock.FolioOperacion));
                    MyFieldValues.Add(new CLS_FieldValues("ValorUnitario", withBlock.ValorUnitario.ToString().Trim(), ModEnums.FieldType.TYPE_NUMERIC));
                    MyFieldValues.Add(new CLS_FieldValues("Importe", withBlock.Importe.ToString().Trim(), ModEnums.FieldType.TYPE_NUMERIC));
                    // A graba el Book compuesto
                    functionReturnValue = Functions.UpdateinBook(BookName, MyFieldValues, null, ConceptoEstadoDeCuentaCombustibleInfo.Id, ConnectionString);
                }
                else
                {
                    // As in Insert, the null-argument error is wrapped by the catch below, here
                    // with the "Update:" prefix.
                    throw new Exception("No recibí el parámetro correcto.");
                }

                return functionReturnValue;
            }
            catch (Exception ex)
            {
                var userError = string.Format("CLS_ConceptoEstadoDeCuentaCombustibleDAL.Update: {0}", ex.Message);
                Console.WriteLine(userError);
                throw new Exception(userError);
            }
        }

        public int Delete(int Id)
        {
            return Conversions.ToInteger(SqlHelper.ExecuteScalar(string.Format("UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {1}; SELECT @@RowCount ", HeaderTableName, Id), ConnectionString));
        }

    }
}
