/*
 * Reads and writes the FIEL record kept in the "Aud_FielTemporal" book: certificate path, key
 * path, RFC, private key value and validity dates. Reads go straight to SQL through SqlHelper,
 * take the newest row and map it to a CLS_FielTemporalInfo, decrypting the private key when it
 * looks like base64. Writes build a list of typed field values and pass it to the book engine's
 * InsertinBook or UpdateinBook, but only after CLS_MAESTRA returns a header table name for the
 * book. Each instance keeps its own connection string, fixed at construction.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using static LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using System;
using System.Collections.Generic;
using System.Data;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    public class CLS_FielTemporal_DAL
    {
        #region Atributos y Propiedades
        /// <summary>
        /// Serves both as the book name given to the book functions and as the table name in the
        /// raw SQL queries, so the book and its table must share this name.
        /// </summary>
        public const string BookName = "Aud_FielTemporal";
        public string ConnectionString { get; set; }
        /// <summary>
        /// Set by Insert and Update from GetHeaderTableName and only tested for emptiness to decide
        /// whether the write goes ahead; it keeps the last lookup between calls.
        /// </summary>
        private string TableName = string.Empty;
        #endregion
        #region Constructores

        /// <summary>
        /// A null, empty or whitespace argument falls back to the global system connection string,
        /// so new CLS_FielTemporal_DAL() works against the system database.
        /// </summary>
        public CLS_FielTemporal_DAL(string ConnectionString = "")
        {
            if (string.IsNullOrWhiteSpace(ConnectionString))
            {
                this.ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
            else
            {
                this.ConnectionString = ConnectionString;
            }
        }

        #endregion

        #region Metodos Llamados desde la Capa BLL
        /// <summary>
        /// Returns the row with the highest Num_Doc above zero, or null when the query gives no
        /// table or no rows; with rows numbered 3 and 7 it maps row 7, and rows with Num_Doc 0 or
        /// less are never read.
        /// </summary>
        public CLS_FielTemporalInfo GetFIEL()
        {
            DataTable tabla = SqlHelper.ExecuteDatatable(string.Format("select top 1 * from {1} where {0} > 0 order by {0} desc;", "Num_Doc", BookName), ConnectionString);
            if (tabla != null && tabla.Rows.Count > 0)
            {
                return GetFIELInfo(tabla.Rows[0]);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Maps one row column by column; a missing column throws from the DataRow indexer, and a
        /// null row throws ArgumentNullException instead of returning null.
        /// </summary>
        private CLS_FielTemporalInfo GetFIELInfo(DataRow row)
        {
            if (row != null)
            {
                CLS_FielTemporalInfo Fiel = new CLS_FielTemporalInfo();

                Fiel.Id = Convert.ToInt32(row["Num_Doc"]);
                Fiel.RutaCertificado = row["RutaCertificado"].ToString();
                Fiel.RutaKey = row["RutaKey"].ToString();
                Fiel.ClavePrivada = row["ClavePrivada"].ToString();
                Fiel.RFC = row["RFC"].ToString();
                
                // A database NULL comes back as DBNull, whose ToString is empty, so null dates are
                // skipped and the property keeps its default instead of failing in
                // Convert.ToDateTime.
                if (!string.IsNullOrEmpty(row["ValidoDe"].ToString()))
                {
                    Fiel.ValidoDe = Convert.ToDateTime(row["ValidoDe"].ToString());
                }
                if (!string.IsNullOrEmpty(row["ValidoHasta"].ToString()))
                {
                    Fiel.ValidoHasta = Convert.ToDateTime(row["ValidoHasta"].ToString());
                }
                // Decryption is tried only for non-blank values that pass the base64 check; if
                // AES256_Decrypt throws, the empty catch swallows it and ClavePrivada keeps the
                // text as stored.
                if (!string.IsNullOrWhiteSpace(Fiel.ClavePrivada) && LORVAVEX.PROCNASA.Funciones.IsBase64String(Fiel.ClavePrivada))
                {
                    try
                    {
                        Fiel.ClavePrivada = CLS_Encryption.AES256_Decrypt(Fiel.ClavePrivada);
                    }
                    catch
                    {
                    }
                }

                return Fiel;
            }
            else
            {
                throw new ArgumentNullException("El Valor del registro especificado está vacio.");
            }
        }

        /// <summary>
        /// Returns the value from InsertinBook, or 0 when FielInfo is null or the book has no
        /// header table name; any failure, including one from the book engine, is rethrown as a
        /// plain Exception carrying only the original message.
        /// </summary>
        public Int32 Insert(CLS_FielTemporalInfo FielInfo)
        {
            try
            {
                if (FielInfo != null)
                {
                    List<CLS_FieldValues> lstCamposValor = new List<CLS_FieldValues>();

                    lstCamposValor.Add(new CLS_FieldValues("RutaCertificado", FielInfo.RutaCertificado, FieldType.TEXT));
                    lstCamposValor.Add(new CLS_FieldValues("RutaKey", FielInfo.RutaKey, FieldType.TEXT));
                    lstCamposValor.Add(new CLS_FieldValues("RFC", FielInfo.RFC, FieldType.TEXT));
                    // ClavePrivada alone is tagged FieldType.ENCRYPTION; on the way back,
                    // GetFIELInfo decrypts it only when the stored text reads as base64.
                    lstCamposValor.Add(new CLS_FieldValues("ClavePrivada", FielInfo.ClavePrivada, FieldType.ENCRYPTION));
                    lstCamposValor.Add(new CLS_FieldValues("ValidoDe", FielInfo.ValidoDe.ToString(), FieldType.DATE));
                    lstCamposValor.Add(new CLS_FieldValues("ValidoHasta", FielInfo.ValidoHasta.ToString(), FieldType.DATE));

                    // A new CLS_MAESTRA is built on each call with this instance's connection
                    // string, so the header lookup queries the same database the write then uses.
                    CLS_MAESTRA objMaestra = new CLS_MAESTRA
                    {
                        ConnectionString = this.ConnectionString
                    };

                    TableName = objMaestra.GetHeaderTableName(BookName);
                    
                    if (!string.IsNullOrEmpty(TableName))
                    {
                        return Functions.InsertinBook(BookName, lstCamposValor, null, ConnectionString);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Works like Insert but updates the record numbered FielInfo.Id, which GetFIEL fills from
        /// Num_Doc; it returns UpdateinBook's result, or 0 on null input or when no header table
        /// name is found.
        /// </summary>
        public Int32 Update(CLS_FielTemporalInfo FielInfo)
        {
            try
            {
                if (FielInfo != null)
                {
                    List<CLS_FieldValues> lstCamposValor = new List<CLS_FieldValues>();

                    lstCamposValor.Add(new CLS_FieldValues("RutaCertificado", FielInfo.RutaCertificado, FieldType.TEXT));
                    lstCamposValor.Add(new CLS_FieldValues("RutaKey", FielInfo.RutaKey, FieldType.TEXT));
                    lstCamposValor.Add(new CLS_FieldValues("RFC", FielInfo.RFC, FieldType.TEXT));
                    lstCamposValor.Add(new CLS_FieldValues("ClavePrivada", FielInfo.ClavePrivada, FieldType.ENCRYPTION));
                    lstCamposValor.Add(new CLS_FieldValues("ValidoDe", FielInfo.ValidoDe.ToString(), FieldType.DATE));
                    lstCamposValor.Add(new CLS_FieldValues("ValidoHasta", FielInfo.ValidoHasta.ToString(), FieldType.DATE));

                    CLS_MAESTRA objMaestra = new CLS_MAESTRA
                    {
                        ConnectionString = this.ConnectionString
                    };

                    TableName = objMaestra.GetHeaderTableName(BookName);

                    if (!string.IsNullOrEmpty(TableName))
                    {
                        return Functions.UpdateinBook(BookName, lstCamposValor, null, FielInfo.Id, ConnectionString);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }
        /// <summary>
        /// Returns FHA_ALTA, RFC, both validity dates and NOTIFICAR for every row with Num_Doc
        /// above zero, highest number first; failures are rethrown as a plain Exception with the
        /// original message.
        /// </summary>
        public DataTable GetData()
        {
            try
            {
                return SqlHelper.ExecuteDatatable(string.Format("select FHA_ALTA, RFC,VALIDODE,VALIDOHASTA,NOTIFICAR from {1} where {0} > 0 order by {0} desc;", "Num_Doc", BookName), LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion


    }
}
