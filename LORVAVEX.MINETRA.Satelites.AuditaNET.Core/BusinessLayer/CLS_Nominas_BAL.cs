/*
 * Passes month/year queries for nómina master records straight to a data-layer object, and builds
 * output file names from each record's master row. A file name comes from a format string in which
 * bracketed column names are replaced by that row's values, with the uuid used when no format is
 * given or anything fails. gMaestraDAL is not set by the constructor and must be assigned before
 * file names are built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    public class CLS_Nominas_BAL
    {
        
        #region VARIABLES
        /// <summary>
        /// Each instance creates its own data-layer object, which handles both month/year queries.
        /// </summary>
        private CLS_Nominas_DAL NominasDAL = new CLS_Nominas_DAL();
        /// <summary>
        /// If this is left null, the call in GetMaestraOutputFileName throws inside the try, and
        /// the uuid is returned.
        /// </summary>
        public CLS_gMaestraEspecialDAL gMaestraDAL { get; set; }
        #endregion

        #region CONSTRUCTORES
        public CLS_Nominas_BAL()
        {
          
        }
        #endregion

        #region FUNCIONES
        /// <summary>
        /// Origen is a quoted, comma-separated list that is passed to the data layer unchanged.
        /// </summary>
        public List<CLS_gMaestraEspecialNominaInfo> GetEntityObjectsbyMesAño(string Mes, int Anio, bool IncludeXML, CLS_gMaestraInfo.FieldNames FieldName, int Status, string Origen = "'Clientes','Proveedores','Recibos de Nómina'")
        {
            try
            {
                return NominasDAL.GetEntityObjectsbyMesAño(Mes, Anio, IncludeXML, FieldName, Status, Origen);
            }
            catch (Exception ex)
            {
                // Only the message survives, so callers always receive a base Exception.
                throw new Exception(ex.Message);
            }
        }
        public string GetMaestraOutputFileName(CLS_gMaestraEspecialNominaInfo gMaestraInfo, string OutputFormat)
        {
            if (string.IsNullOrEmpty(OutputFormat))
            {
                return gMaestraInfo.uuid;
            }
            string OutputFilename = gMaestraInfo.uuid;
            try
            {
                DateTime dtaux;
                DataTable dt = gMaestraDAL.GetDtMaestraById(gMaestraInfo.ID);
                OutputFilename = OutputFormat;
                foreach (DataColumn item in dt.Columns)
                {
                    // The pattern is uppercased before replacing, so tokens must appear uppercase:
                    // column Fecha matches [FECHA] but not [Fecha].
                    string filtro = string.Format("[{0}]", item.ColumnName);
                    // Only the first row is read, so an empty table throws and the uuid is
                    // returned.
                    string cadena = dt.Rows[0][item.ColumnName].ToString();
                    // A value that parses as a date becomes eight digits (yyyyMMdd) with the
                    // separators removed.
                    if (DateTime.TryParse(cadena, out dtaux))
                    {
                        cadena = dtaux.ToString("yyyy/MM/dd");
                        cadena = cadena.Replace("/", "");
                    }
                    OutputFilename = OutputFilename.Replace(filtro.ToString().Trim().ToUpper(), cadena.ToString().Trim());
                }
                return OutputFilename;
            }
            catch (Exception)
            {
                return gMaestraInfo.uuid;
            }
        }
        public List<CLS_gMaestraEspecialNominaInfo> GetEntityTrasladoObjectsbyMesAño(string Mes, int Anio, bool IncludeXML, CLS_gMaestraInfo.FieldNames FieldName, int Status, string Origen = "'Clientes','Proveedores','Recibos de Nómina'")
        {
            try
            {
                return NominasDAL.GetEntityTrasladoObjectsbyMesAño(Mes, Anio, IncludeXML, FieldName, Status, Origen);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        #endregion
    }
}
