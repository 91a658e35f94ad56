/*
 * Reads and writes the rows of the gCFDIRelacionado book, which link a UUID to an operation id.
 * The physical header table is looked up by book name through CLS_MAESTRA before any direct query
 * runs. Reads go through the base class's ExecuteDatatable, and inserts and updates go through
 * Functions.InsertinBook and UpdateinBook with lists of field/value pairs. A row counts as live
 * while its NUM_DOC is positive: GetEntityObjects reads only those rows, and DeleteByOperacionId
 * hides rows by negating NUM_DOC.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Data;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public class CLS_gCFDIRelacionadoDAL : CLS_BaseDataObject
    {
        public const string m_BookName = "gCFDIRelacionado";
        /// <summary>
        /// Held as object and cast back to CLS_gCFDIRelacionadoInfo.FieldNames by the FieldName
        /// property, which supplies the column names used for row mapping and field lists.
        /// </summary>
        private object m_FieldName;

        public CLS_gCFDIRelacionadoDAL()
        {
            m_FieldName = new CLS_gCFDIRelacionadoInfo.FieldNames();
        }

        public virtual string BookName
        {
            get
            {
                return m_BookName;
            }
        }

        public virtual CLS_gCFDIRelacionadoInfo.FieldNames FieldName
        {
            get
            {
                return (CLS_gCFDIRelacionadoInfo.FieldNames)m_FieldName;
            }
        }

        /// <summary>
        /// Returns an empty string when CONFIG is null or the inherited ConnectionString is empty.
        /// Callers treat an empty name as "no table": GetEntityObjects then returns an empty list
        /// and DeleteByOperacionId returns 0.
        /// </summary>
        private string GetHeaderTableName(string book)
        {
            string result = string.Empty;
            if (LORVAVEX.PROCNASA.GLOBAL.CONFIG != null && !string.IsNullOrEmpty(ConnectionString))
            {
                result = new CLS_MAESTRA().GetHeaderTableName(book);
            }
            return result;
        }

        /// <summary>
        /// Returns every live row of the given operation, in the order the query yields them. The
        /// result is never null; it is an empty list when nothing matches or the header table is
        /// unknown.
        /// </summary>
        public List<CLS_gCFDIRelacionadoInfo> GetEntityObjects(int OperacionId)
        {
            List<CLS_gCFDIRelacionadoInfo> result;
            try
            {
                var dt = new DataTable();
                List<CLS_gCFDIRelacionadoInfo> listaPartidasOrden = new List<CLS_gCFDIRelacionadoInfo>();
                string strSQL;
                string nombreCabecero = GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(nombreCabecero))
                {
                    // The num_doc > 0 filter skips rows that DeleteByOperacionId has soft-deleted
                    // by making NUM_DOC negative.
                    strSQL = string.Format("select * from {0} where num_doc > 0 and OperacionId={1}", nombreCabecero, OperacionId);
                    dt = base.ExecuteDatatable(strSQL, null, null);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            listaPartidasOrden.Add(GetEntityObjectByRow(row));
                        }
                    }
                }
                result = listaPartidasOrden;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        // Method used to return a specific EntityObject
        private CLS_gCFDIRelacionadoInfo GetEntityObjectByRow(DataRow row)
        {
            // A null row maps to a null entity, which GetEntityObjects would add to its list as
            // is.
            CLS_gCFDIRelacionadoInfo result = null;
            if (row != null)
            {
                result = new CLS_gCFDIRelacionadoInfo();
                result.Id = Conversions.ToInteger(row[FieldName.Id]);
                result.UUID = Conversions.ToString(row[FieldName.UUID]);
                result.OperacionId = Conversions.ToInteger(row[FieldName.OperacionId]);
            }
            return result;
        }

        /// <summary>
        /// Sends only OperacionId and UUID, so Id is not part of the insert. The method returns
        /// whatever InsertinBook reports.
        /// </summary>
        public int Insert(CLS_gCFDIRelacionadoInfo gCFDIRelacionado)
        {
            int result;
            try
            {
                var FieldsValues = new List<CLS_FieldValues>();
                CLS_gCFDIRelacionadoInfo gCFDIRelacionadoInfo = gCFDIRelacionado;
                // NumberType marks the operation id as a numeric field, while the UUID is added
                // without a type argument.
                FieldsValues.Add(new CLS_FieldValues(FieldName.OperacionId, Conversions.ToString(gCFDIRelacionadoInfo.OperacionId), ModEnums.FieldType.NumberType));
                FieldsValues.Add(new CLS_FieldValues(FieldName.UUID, gCFDIRelacionadoInfo.UUID));
                gCFDIRelacionadoInfo = null;

                result = Functions.InsertinBook(BookName, FieldsValues, null, ConnectionString);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        public int Update(CLS_gCFDIRelacionadoInfo gCFDIRelacionado)
        {
            int result;
            try
            {
                var FieldsValues = new List<CLS_FieldValues>();
                CLS_gCFDIRelacionadoInfo gCFDIRelacionadoInfo = gCFDIRelacionado;
                FieldsValues.Add(new CLS_FieldValues(FieldName.Id, Conversions.ToString(gCFDIRelacionadoInfo.Id), ModEnums.FieldType.NumberType));
                FieldsValues.Add(new CLS_FieldValues(FieldName.OperacionId, Conversions.ToString(gCFDIRelacionadoInfo.OperacionId), ModEnums.FieldType.NumberType));
                FieldsValues.Add(new CLS_FieldValues(FieldName.UUID, gCFDIRelacionadoInfo.UUID));
                gCFDIRelacionadoInfo = null;

                // Returns the entity's own Id when UpdateinBook reports more than 0, and 0
                // otherwise. For example, updating Id 7 successfully returns 7.
                result = Conversions.ToInteger(Interaction.IIf(Functions.UpdateinBook(BookName, FieldsValues, null, gCFDIRelacionado.Id, ConnectionString) > 0, gCFDIRelacionado.Id, 0));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// Soft-deletes every live row of the operation by negating NUM_DOC, which hides it from
        /// GetEntityObjects, and returns the rows affected. Rows already deleted are left as they
        /// are. Returns 0 when the header table is unknown.
        /// </summary>
        public int DeleteByOperacionId(int Id)
        {
            try
            {
                string header = GetHeaderTableName(BookName);
                // The trailing SELECT @@RowCount makes ExecuteScalar return the UPDATE's
                // affected-row count. For example, NUM_DOC 15 becomes -15, which no longer passes
                // NUM_DOC > 0.
                if (!string.IsNullOrEmpty(header))
                    return Conversions.ToInteger(SqlHelper.ExecuteScalar(string.Format("UPDATE {0} SET NUM_DOC = (NUM_DOC * -1) WHERE OPERACIONID = {1} AND NUM_DOC > 0; SELECT @@RowCount ", header, Id), ConnectionString, 0));

            }
            catch (Exception ex)
            {
                // Rewraps the failure as a plain Exception carrying only the original message.
                throw new Exception(ex.Message);
            }
            return 0;
        }
    }
}
