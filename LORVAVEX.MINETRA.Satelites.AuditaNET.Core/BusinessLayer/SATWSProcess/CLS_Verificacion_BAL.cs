/*
 * Describes a SAT process verification book and saves verification requests keyed by IdSolicitud.
 * GetBookStructure and GetTemplateFields build the header and detail template for the book, while
 * Save and SaveVerificacionInfo look up any stored row for the same request, then insert or update
 * it. An update is written only when CanUpdateDueChanges finds a relevant change. After any
 * successful save, GetNumDoc stamps a document number on the header row and copies it to one
 * detail row per package. A single data-access object, created in the constructor, is shared by
 * every method.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataAccessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using System;
using System.Data;
using System.Linq;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// Plain data holder with an identifier, an initial and final date and a total count; nothing
    /// in the class checks that Inicial comes before Final.
    /// </summary>
    public class Rango
    {
        public int Id { get; set; }
        public DateTime Inicial { get; set; }
        public DateTime Final { get; set; }
        public int TotalComprobantes { get; set; }
    }

    public class CLS_Verificacion_BAL
    {
        /// <summary>
        /// Stamped as the version of the template that GetBookStructure builds.
        /// </summary>
        public const string TemplateVersion = "1.0.0.6";
        /// <summary>
        /// Used as the book name, its description, its header table name and the table name that
        /// GetNumDoc passes when numbering, so changing it moves all of these together.
        /// </summary>
        public const string BookName = "SATProcessVerification";
        /// <summary>
        /// Created once in the constructor and used by every method.
        /// </summary>
        private CLS_Verificacion_DAL VerificacionDAL;
        /// <summary>
        /// The constructor's parameter of the same name is passed straight to the data-access
        /// object and never assigned to this property.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// A null, empty or whitespace-only argument (for example "   ") reaches the data-access
        /// object as an empty string; any other value is passed unchanged.
        /// </summary>
        public CLS_Verificacion_BAL(string ConnectionString = "")
        {
            if (!string.IsNullOrWhiteSpace(ConnectionString))
            {
                this.VerificacionDAL = new CLS_Verificacion_DAL(ConnectionString);
            }
            else
            {
                this.VerificacionDAL = new CLS_Verificacion_DAL("");
            }
        }

        /// <summary>
        /// Any failure is rethrown as a plain Exception that carries only the inner message,
        /// prefixed with the method name.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                CLS_BookInfo vBookInfo = new CLS_BookInfo();
                vBookInfo.Name = BookName;
                vBookInfo.Description = BookName;
                vBookInfo.HeaderTableName = BookName;
                vBookInfo.DetailTableName = "SATProcessVerificationDET";
                vBookInfo.Status = CLS_BookInfo.eStatus.Clean;

                CLS_Template vBookTemplate = new CLS_Template();
                vBookTemplate.Version = TemplateVersion;
                vBookTemplate.Description = BookName;
                vBookTemplate.Fields = GetTemplateFields();
                return new CLS_BookStructure(AssemblyName, vBookInfo, BookName, vBookTemplate);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetBookStructure: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Returns nine header fields ('E') followed by three detail fields ('D'); Coord_Y grows by
        /// 21 per field (5, 26 … 236) and TabIndex by 4 (0 … 44), so a thirteenth field would
        /// continue at Y 257 and tab index 48.
        /// </summary>
        public CLS_Template_Field_Collection GetTemplateFields()
        {
            CLS_Template_Field_Collection templateFields = new CLS_Template_Field_Collection();

            CLS_Template_Fields TemplateField = new CLS_Template_Fields();
            TemplateField.SectionType = char.Parse("E");
            TemplateField.FieldType = "TEXTO";
            TemplateField.FieldName = "IdSolicitud";
            TemplateField.Description = "Id Solicitud";
            TemplateField.Coord_X = 5;
            TemplateField.Coord_Y = 5;
            TemplateField.Width = 112;
            TemplateField.TabIndex = 0;
            templateFields.Add(TemplateField);

            TemplateField = new CLS_Template_Fields();
            TemplateField.SectionType = char.Parse("E");
            TemplateField.FieldType = "TEXTO";
            TemplateField.FieldName = "RFCSolicitante";
            TemplateField.Description = "RFC Solicitante";
            TemplateField.Coord_X = 5;
            TemplateField.Coord_Y = 26;
            TemplateField.Width = 112;
            TemplateField.TabIndex = 4;
            templateFields.Add(TemplateField);

            TemplateField = new CLS_Template_Fields();
            TemplateField.SectionType = char.Parse("E");
            TemplateField.FieldType = "TEXTO";
            TemplateField.FieldName = "IdsPaquete";
            TemplateField.Description = "Id Paquete";
            // Given a length of 4000, far above the other header fields, as it is the field that
            // SaveVerificacionInfo copies whole from the incoming object.
            TemplateField.Length = 4000;
            TemplateField.Width = 250;
            TemplateField.Coord_X = 5;
            TemplateField.Coord_Y = 47;
            TemplateField.Width = 112;
            TemplateField.TabIndex = 8;
            templateFields.Add(TemplateField);

            TemplateField = new CLS_Template_Fields();
            TemplateField.SectionType = char.Parse("E");
            TemplateField.FieldType = "NUMERO";
            TemplateField.FieldName = "NumeroCFDIs";
            TemplateField.Description = "Numero CFDI";
            TemplateField.Coord_X = 5;
            TemplateField.Coord_Y = 68;
            TemplateField.Width = 112;
            TemplateField.TabIndex = 12;
            templateFields.Add(TemplateField);

            TemplateField = new CLS_Template_Fields();
            TemplateField.SectionType = char.Parse("E");
            TemplateField.FieldType = "TEXTO";
            TemplateField.FieldName = "EstadoSolicitud";
            TemplateField.Description = "Estado Solicitud";
            TemplateField.Coord_X = 5;
            TemplateField.Coord_Y = 89;
            TemplateField.Width = 250;
            TemplateField.TabIndex = 16;
            templateFields.Add(TemplateField);

            TemplateField = new CLS_Template_Fields();
            TemplateField.SectionType = char.Parse("E");
            TemplateField.FieldType = "TEXTO";
            TemplateField.FieldName = "CodigoEstadoSolicitud";
            TemplateField.Description = "Codigo Estado Solicitud";
            TemplateField.Coord_X = 5;
            TemplateField.Coord_Y = 110;
            TemplateField.Width = 112;
            TemplateField.TabIndex = 20;
            templateFields.Add(TemplateField);

            TemplateField = new CLS_Template_Fields();
            TemplateField.SectionType = char.Parse("E");
            TemplateField.FieldType = "TEXTO";
            TemplateField.FieldName = "CodEstatus";
            TemplateField.Description = "Codigo Estatus";
            TemplateField.Coord_X = 5;
            TemplateField.Coord_Y = 131;
            TemplateField.Width = 112;
            TemplateField.TabIndex = 24;
            templateFields.Add(TemplateField);

            TemplateField = new CLS_Template_Fields();
            TemplateField.SectionType = char.Parse("E");
            TemplateField.FieldType = "TEXTO";
            TemplateField.FieldName = "Mensaje";
            TemplateField.Description = "Mensaje";
            // Sized to 1000, the same length as the detail Message field.
            TemplateField.Length = 1000;
            TemplateField.Coord_X = 5;
            TemplateField.Coord_Y = 152;
            TemplateField.Width = 250;
            TemplateField.TabIndex = 28;
            templateFields.Add(TemplateField);

            TemplateField = new CLS_Template_Fields();
            TemplateField.SectionType = char.Parse("E");
            TemplateField.FieldType = "NUMERO";
            TemplateField.FieldName = "EstatusAuditaNET";
            TemplateField.Description = "Estatus AuditaNET";
            TemplateField.Coord_X = 5;
            TemplateField.Coord_Y = 173;
            TemplateField.Width = 112;
            TemplateField.TabIndex = 32;
            templateFields.Add(TemplateField);

            /* SATProcessVerificationDET */

            TemplateField = new CLS_Template_Fields();
            // Detail fields describe one row per package, and GetNumDoc later finds these rows by
            // their IdPaquete value.
            TemplateField.SectionType = char.Parse("D");
            TemplateField.FieldType = "TEXTO";
            TemplateField.FieldName = "IdPaquete";
            TemplateField.Description = "ID Paquete";
            TemplateField.Coord_X = 5;
            TemplateField.Coord_Y = 194;
            TemplateField.Width = 112;
            TemplateField.TabIndex = 36;
            TemplateField.Length = 400;
            templateFields.Add(TemplateField);

            TemplateField = new CLS_Template_Fields();
            TemplateField.SectionType = char.Parse("D");
            // The only field of type SINO in the template.
            TemplateField.FieldType = "SINO";
            TemplateField.FieldName = "Downloaded";
            TemplateField.Description = "Download Status";
            TemplateField.Coord_X = 5;
            TemplateField.Coord_Y = 215;
            TemplateField.Width = 112;
            TemplateField.TabIndex = 40;
            templateFields.Add(TemplateField);

            TemplateField = new CLS_Template_Fields();
            TemplateField.SectionType = char.Parse("D");
            TemplateField.FieldType = "TEXTO";
            TemplateField.FieldName = "Message";
            TemplateField.Description = "Download Message";
            TemplateField.Coord_X = 5;
            TemplateField.Coord_Y = 236;
            TemplateField.Width = 112;
            TemplateField.TabIndex = 44;
            TemplateField.Length = 1000;
            templateFields.Add(TemplateField);

            return templateFields;
        }

        /// <summary>
        /// Upserts by IdSolicitud: a stored row with a positive Id makes this an update of the
        /// incoming object, otherwise it is inserted. The return value is the document number from
        /// GetNumDoc, or 0 when the write did not succeed. A null argument is rejected and, like
        /// any other failure, resurfaces with a "Save: " prefix.
        /// </summary>
        public int Save(CLS_VerificacionInfo VerificacionInfo)
        {
            try
            {
                if (VerificacionInfo == null)
                {
                    throw new Exception("No recibí el parámetro correcto para guardar los datos.");
                }

                // The request id is escaped before being placed inside the quoted filter literal.
                CLS_VerificacionInfo storedVerificacionInfo = VerificacionDAL.GetEntityObjectByFilter($"IdSolicitud = '{EscapeSqlLiteral(VerificacionInfo.IdSolicitud)}'");

                if (storedVerificacionInfo != null && storedVerificacionInfo.Id > 0)
                {
                    // Copying the stored Id makes the branch below update the existing row instead
                    // of inserting a duplicate.
                    VerificacionInfo.Id = storedVerificacionInfo.Id;
                }

                # region Guardar en tabla de Control de Solicitudes
                int Result = 0;

                if (VerificacionInfo.Id == 0)
                {
                    // The insert's return value is handed to GetNumDoc as the row id, so a value
                    // of 0 or below skips numbering and makes Save return 0.
                    Result = this.VerificacionDAL.Insert(VerificacionInfo);
                }
                else
                {
                    int updResult = 0;

                    // When nothing relevant changed, the write is skipped but still counts as
                    // success, so numbering runs again for the existing row.
                    if (CanUpdateDueChanges(storedVerificacionInfo, VerificacionInfo))
                    {
                        updResult = this.VerificacionDAL.Update(VerificacionInfo);
                    }
                    else
                    {
                        updResult = 1;
                    }

                    // Example: Id 57 with an update that returns 1 gives Result 57; if the update
                    // returns 0, Result is 0 and GetNumDoc returns 0 without touching any numbers.
                    Result = updResult > 0 ? VerificacionInfo.Id : 0;
                }

                return GetNumDoc(Result, VerificacionInfo);

                #endregion Guardar en tabla de Control de Solicitudes
            }
            catch (Exception ex)
            {
                throw new Exception("Save: " + ex.Message);
            }
        }

        /// <summary>
        /// Unlike Save, merges package data from the incoming object into the stored one and writes
        /// the stored object back. Only IdsPaquete and Paquetes are merged; the stored row's other
        /// fields are written back exactly as they were read.
        /// </summary>
        public int SaveVerificacionInfo(CLS_VerificacionInfo VerificacionInfo)
        {
            try
            {
                CLS_VerificacionInfo storedVerificationInfo = VerificacionDAL.GetEntityObjectByFilter($"IdSolicitud = '{EscapeSqlLiteral(VerificacionInfo.IdSolicitud)}'");

                if (storedVerificationInfo != null)
                {
                    /* Packages */

                    if (string.IsNullOrWhiteSpace(storedVerificationInfo.IdsPaquete)
                           && !string.IsNullOrWhiteSpace(VerificacionInfo.IdsPaquete))
                    {
                        // A stored IdsPaquete is filled only while it is blank; later changes to
                        // it happen solely in the larger-list case below.
                        storedVerificationInfo.IdsPaquete = VerificacionInfo.IdsPaquete;
                    }

                    // This runs before CanUpdateDueChanges normalises nulls, so null Paquetes
                    // lists are replaced with empty ones here first.
                    if (storedVerificationInfo.Paquetes == null)
                    {
                        storedVerificationInfo.Paquetes = new System.Collections.Generic.List<ConnectorSATCore.EntityObjects.Interfaces.IPaquete>();
                    }

                    if (VerificacionInfo.Paquetes == null)
                    {
                        VerificacionInfo.Paquetes = new System.Collections.Generic.List<ConnectorSATCore.EntityObjects.Interfaces.IPaquete>();
                    }

                    // An empty stored list takes the incoming list as it is.
                    if (!storedVerificationInfo.Paquetes.Any() && VerificacionInfo.Paquetes.Any())
                    {
                        storedVerificationInfo.Paquetes = VerificacionInfo.Paquetes;
                    }

                    // A longer incoming list replaces both the stored ids and the stored list.
                    // Example: 2 stored against 3 incoming are replaced; 3 stored against 1
                    // incoming, or two equal counts with different ids, keep the stored list.
                    if (storedVerificationInfo.Paquetes.Any() && VerificacionInfo.Paquetes.Any()
                           && (storedVerificationInfo.Paquetes.Count < VerificacionInfo.Paquetes.Count))
                    {
                        storedVerificationInfo.IdsPaquete = VerificacionInfo.IdsPaquete;
                        storedVerificationInfo.Paquetes = VerificacionInfo.Paquetes;
                    }
                }

                # region Save in table for Solicitudes Control

                int Result = 0;

                if (storedVerificationInfo == null)
                {
                    // With no stored row, the incoming object is inserted unchanged.
                    Result = this.VerificacionDAL.Insert(VerificacionInfo);
                }
                else
                {
                    int updResult = 0;

                    // The merged stored object is compared against the incoming one, so a package
                    // list just copied across no longer counts as a difference here.
                    if (CanUpdateDueChanges(storedVerificationInfo, VerificacionInfo))
                    {
                        // Writes the merged stored object, not the incoming one.
                        updResult = this.VerificacionDAL.Update(storedVerificationInfo);
                    }
                    else
                    {
                        updResult = 1;
                    }

                    // On success the stored row's Id is the one passed on for numbering.
                    Result = updResult > 0 ? storedVerificationInfo.Id : 0;
                }

                // Detail rows are renumbered using the merged stored list when a stored row
                // exists, otherwise the incoming object's packages.
                return GetNumDoc(Result, storedVerificationInfo ?? VerificacionInfo);

                #endregion Save in table for Solicitudes Control
            }
            catch (Exception ex)
            {
                throw new Exception("SaveVerificacionInfo: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns 0 without any database call when id is 0 or less. Otherwise it numbers the
        /// header row of the request and reuses that number for each of its package detail rows.
        /// </summary>
        private int GetNumDoc(int id, CLS_VerificacionInfo verification)
        {
            if (id <= 0)
            {
                return 0;
            }

            string Filter = $"IdSolicitud = '{EscapeSqlLiteral(verification.IdSolicitud)}'";

            // Its return value is taken as this request's document number and reused for every
            // detail row below.
            int NumDoc = this.VerificacionDAL.SQLFunctions.UpdateNumDocByTableName(BookName, Filter);

            if (verification.Paquetes != null && verification.Paquetes.Any())
            {
                // Each element of Paquetes, typed as IPaquete, is explicitly cast to
                // CLS_PaqueteInfo by the foreach, so any other implementation throws
                // InvalidCastException.
                foreach (CLS_PaqueteInfo cfdi in verification.Paquetes)
                {
                    Filter = $"IdPaquete = '{EscapeSqlLiteral(cfdi.IdPaquete)}'";
                    // The detail filter matches on IdPaquete alone, without IdSolicitud.
                    this.VerificacionDAL.SQLFunctions.UpdateDetailNumDoc("SATProcessVerificationDet", $"{Filter}", NumDoc);
                }
            }

            return NumDoc;
        }

        /// <summary>
        /// Doubles single quotes so the value fits inside a quoted SQL literal, for example O'Neil
        /// becomes O''Neil; null becomes an empty string, so the filter then matches an empty
        /// IdSolicitud.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns true when any of five checks finds a change. It mutates both arguments first,
        /// replacing null IdsPaquete, Mensaje and Paquetes with empty values, and callers see those
        /// replacements afterwards.
        /// </summary>
        private bool CanUpdateDueChanges(CLS_VerificacionInfo originalVerification, CLS_VerificacionInfo modifiedVerification)
        {
            #region Some timers the API Values are null,

            // and we don't want to throw an exception while comparing them.

            if (originalVerification.IdsPaquete == null)
            {
                originalVerification.IdsPaquete = string.Empty;
            }

            if (originalVerification.Mensaje == null)
            {
                originalVerification.Mensaje = string.Empty;
            }

            if (originalVerification.Paquetes == null)
            {
                originalVerification.Paquetes = new System.Collections.Generic.List<ConnectorSATCore.EntityObjects.Interfaces.IPaquete>();
            }

            if (modifiedVerification.IdsPaquete == null)
            {
                modifiedVerification.IdsPaquete = string.Empty;
            }

            if (modifiedVerification.Mensaje == null)
            {
                modifiedVerification.Mensaje = string.Empty;
            }

            if (modifiedVerification.Paquetes == null)
            {
                modifiedVerification.Paquetes = new System.Collections.Generic.List<ConnectorSATCore.EntityObjects.Interfaces.IPaquete>();
            }

            #endregion Some timers the API Values are null,

            # region State check

            // CodEstatus is compared ignoring case and is not among the normalised fields, so the
            // stored value must be non-null here.
            bool isNonCleanSolicitude = !originalVerification.CodEstatus.Equals(modifiedVerification.CodEstatus, StringComparison.OrdinalIgnoreCase);

            # endregion State Check

            # region IdsPaquete check

            // Counts only as a change when the id string differs and also grows. Example: "A" to
            // "A,B" is true; "A,B" to "A", or two different strings of equal length, are false.
            bool hasNewPackageIds = !originalVerification.IdsPaquete.Equals(modifiedVerification.IdsPaquete, StringComparison.OrdinalIgnoreCase)
                                    && (originalVerification.IdsPaquete.Length < modifiedVerification.IdsPaquete.Length);

            # endregion IdsPaquete check

            # region Packages check

            // Except yields the stored ids absent from the incoming list. Example: stored {P1, P2}
            // against incoming {P1, P3} leaves P2, so this is true; ids present only in the
            // incoming list are not counted here.
            bool hasDiffInIds = originalVerification.Paquetes
                                .Select(x => x.IdPaquete)
                                .Except(modifiedVerification
                                .Paquetes.Select(x => x.IdPaquete))
                                .Any();

            // Growth in the package count is caught here even when every stored id is still
            // present.
            bool hasNewPackages = (originalVerification.Paquetes.Count < modifiedVerification.Paquetes.Count) || hasDiffInIds;

            # endregion Package check

            # region Message check

            // Messages that differ only in letter case do not count as a change.
            bool hasNewMessage = !originalVerification.Mensaje.Equals(modifiedVerification.Mensaje, StringComparison.OrdinalIgnoreCase);

            # endregion Message check

            # region CFDIs Check

            // Case of different number of Cfdi, known bug in SAT API.
            bool wrongCFDINumber = originalVerification.NumeroCFDIs != modifiedVerification.NumeroCFDIs;

            # endregion CFDIs Check

            // A single true check is enough to trigger the write.
            return isNonCleanSolicitude || hasNewPackageIds || hasNewPackages || hasNewMessage || wrongCFDINumber;
        }

        /// <summary>
        /// Like the other wrappers below, rethrows with the method name prefixed and only the inner
        /// message kept.
        /// </summary>
        public CLS_VerificacionInfo GetEntityObject(long Id)
        {
            try
            {
                return VerificacionDAL.GetEntityObject(Id);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObject: {0}", ex.Message));
            }
        }

        public CLS_VerificacionInfo GetEntityObject(DataRow Row)
        {
            try
            {
                return VerificacionDAL.GetEntityObject(Row);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObject: {0}", ex.Message));
            }
        }

        public CLS_VerificacionInfo GetEntityObjectByFilter(string filter)
        {
            try
            {
                return VerificacionDAL.GetEntityObjectByFilter(filter);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObjectByFilter: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Passes straight through without wrapping, so exceptions from the data-access layer reach
        /// the caller unchanged.
        /// </summary>
        public CLS_VerificacionInfo GetVerificacionbyIdSolicitudSAT(string IdSolicitud)
        {
            return VerificacionDAL.GetVerificacionbyIdSolicitudSAT(IdSolicitud);
        }

        /// <summary>
        /// Delegates entirely to the data-access object, with no wrapping.
        /// </summary>
        public void AlterFieldsBySQL()
        {
            VerificacionDAL.AlterFieldsBySQL();
        }

        /// <summary>
        /// Returns whatever the data-access Purge returns for this request id, with no wrapping of
        /// its errors.
        /// </summary>
        public int Purge(string requestId)
        {
            return this.VerificacionDAL.Purge(requestId);
        }
    }
}
