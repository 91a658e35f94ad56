/*
 * Writes an operation's voucher link, meaning its CfdId and CfdBookId, into the record in the book
 * data set given by its BookId. Returns the operation Id when Functions.UpdateinBook reports more
 * than zero affected rows, and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public partial class CLS_OperacionDAO : CLS_BaseDataObject
    {
        const string m_BookNamePrefix = "eFact_Doc";

        public virtual int UpdateOperacionComprobante(CLS_OperacionInfo OperacionInfo)
        {
            try
            {
                int rv;

                string BookName;
                BookName = m_BookNamePrefix + OperacionInfo.TipoComprobante.TipoCfd; 
                BookName = BookName + OperacionInfo.FechaFactura.Year.ToString("yy") + OperacionInfo.FechaFactura.Month.ToString("MM");

                int DataSetId;
                // The operation's own BookId chooses the data set to update, and OperacionInfo.Id
                // chooses the record within it.
                DataSetId = OperacionInfo.BookId;

                // Both values are sent as integer-typed fields, so CfdId and CfdBookId are turned
                // into strings.
                List<CLS_FieldValues> fvsRecord = new List<CLS_FieldValues>();
                fvsRecord.Add(new CLS_FieldValues("ComprobanteID", OperacionInfo.CfdId.ToString(), ModEnums.FieldType.NumeroEntero));
                fvsRecord.Add(new CLS_FieldValues("ComprobanteBookID", OperacionInfo.CfdBookId.ToString(), ModEnums.FieldType.NumeroEntero));

                rv = Functions.UpdateinBook(DataSetId,
                                            fvsRecord,
                                            null,
                                            OperacionInfo.Id,
                                            ConnectionString);

                // With rv = 1 and Id = 42 this returns 42; with rv = 0 it returns 0.
                return (rv > 0) ? OperacionInfo.Id : 0;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }  
         
    }                              
}
