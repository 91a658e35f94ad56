/*
 * Builds a CLS_FIEL_Info from the record returned by CLS_FielTemporal_BAL.GetFIELInfo. The
 * password and RFC come from that record. The certificate and key bytes come from the
 * "Aud_FielTemporal" book's attachments, or from ConsoftStorage when neither attachment exists.
 * GetPfx calls GetFiel up to three times, a minute apart, and turns the result into a PFX. The
 * connection string and project id fixed in the constructor are shared by every lookup, and CONFIG
 * from the static import supplies both when the caller passes none.
 */
using static LORVAVEX.PROCNASA.GLOBAL;

using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;

namespace ConnectorSATCore
{
    [SuppressMessage("ReSharper", "StringLiteralTypo")]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class CLS_FIEL_BAL
    {
        /// <summary>
        /// Cadena de conexión 
        /// </summary>
        public string ConnectionString { get; set; }
        private int _idProyecto { get; set; }


        /// <summary>
        /// A null or whitespace connection string falls back to CONFIG.SystemConnectionString. An
        /// idProyecto of 0 falls back to CONFIG.ProjectCode, which must convert to an integer or
        /// the constructor throws.
        /// </summary>
        public CLS_FIEL_BAL(string ConnectionString = "", int idProyecto = 0)
        {
            if(!String.IsNullOrWhiteSpace(ConnectionString))
            {
                this.ConnectionString = ConnectionString;
            }
            else
            {
                this.ConnectionString = CONFIG.SystemConnectionString;
            }
            if (idProyecto != 0)
            {
                this._idProyecto = idProyecto;
            }
            else
            {
                this._idProyecto = Convert.ToInt32(CONFIG.ProjectCode);
            }
        }

        /// <returns>Objeto FIEL</returns>
        public EntityObjects.CLS_FIEL_Info GetFiel()
        {
            try
            {
                LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_FielTemporalInfo fielTemporalInfo = null;
                fielTemporalInfo = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.CLS_FielTemporal_BAL(ConnectionString)
                    .GetFIELInfo();
                // A missing record becomes an exception, which the catch below traces and
                // rethrows, so a normal return always carries a new non-null object.
                if (fielTemporalInfo == null) { throw new Exception("No fué posible obtener la FIEL."); }
                ConnectorSATCore.EntityObjects.CLS_FIEL_Info fiel = new ConnectorSATCore.EntityObjects.CLS_FIEL_Info();
                fiel.Password = fielTemporalInfo.ClavePrivada;
                fiel.RFC = fielTemporalInfo.RFC;

                LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_Book bBOOK = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_Book() { ConnectionString = this.ConnectionString };
                LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_BookInfo book = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_BookInfo();
                book = bBOOK.GetBook("Aud_FielTemporal");

                LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_FileFieldAttachmentBAL _FileFieldAttachmentBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_FileFieldAttachmentBAL() { ConnectionString = this.ConnectionString };
                // Both files are read from section "E" of the book, keyed by the record Id, with
                // RutaCertificado and RutaKey as field names.
                fiel.DataCer = _FileFieldAttachmentBAL.GetFileData(book.Id, "E", fielTemporalInfo.Id, LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_FielTemporalInfo.FieldNames.RutaCertificado);
                fiel.DataKey = _FileFieldAttachmentBAL.GetFileData(book.Id, "E", fielTemporalInfo.Id, LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_FielTemporalInfo.FieldNames.RutaKey);

                // The storage fallback runs only when both attachments are null. If just one is
                // found, the other stays null and CLS_FIEL_Info.GetPfx returns null.
                if (fiel.DataCer == null && fiel.DataKey == null)
                {
                    fiel.DataCer = GetStorageFileData(book.Id, LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_FielTemporalInfo.FieldNames.RutaCertificado, fielTemporalInfo.Id);
                    fiel.DataKey = GetStorageFileData(book.Id, LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_FielTemporalInfo.FieldNames.RutaKey, fielTemporalInfo.Id);
                }

                return fiel;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("GetFiel: " + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// The connection filter narrows storage by book and field. The document filter adds
        /// project, section "E", document id and the field name in lower case.
        /// </summary>
        private byte[] GetStorageFileData(int bookId, string fieldName, int documentId)
        {
            string connection = this.ConnectionString;
            var connectionFilter = new ConsoftStorage.Entities.FilterConnection()
            {
                BookId = bookId,
                FieldName = fieldName
            };
            ConsoftStorage.StorageManager storageManager = new(connection, connectionFilter);
            var document = storageManager
                ?.GetDocument(new ConsoftStorage.Entities.Filter()
                {
                    ProjectId = this._idProyecto,
                    BookId = bookId,
                    FieldName = fieldName.ToLower(),
                    DocumentId = documentId,
                    BookSection = "E"
                });
            // A null document or FileData copies nothing and yields an empty array, not null,
            // which CLS_FIEL_Info.GetPfx also treats as missing data.
            using (MemoryStream MS = new MemoryStream())
            {
                document?.FileData?.CopyTo(MS);
                return MS.ToArray();
            }
        }
        /// <returns>Valor tipo PFX</returns>
        public EntityObjects.CLS_FIEL_Info.PFX GetPfx()
        {
            try
            {
                EntityObjects.CLS_FIEL_Info fiel = null;
                int contador = 0;
                // An exception or a null result counts as one attempt and waits 60 seconds, so
                // three failures block the caller about three minutes before it gets null.
                while (contador < 3)
                {
                    try
                    {
                        fiel = GetFiel();
                        if (fiel != null) { break; }
                        contador++;
                        Thread.Sleep(60000);
                    }
                    catch (Exception)
                    {
                        contador++;
                        Thread.Sleep(60000);
                    }
                }
                // fiel is still null after three failures. Otherwise CLS_FIEL_Info.GetPfx may
                // itself return null on missing data or errors.
                return fiel?.GetPfx();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
